/*
 * Holds the player's UserData in one static field, loaded lazily from PlayerPrefs and saved back
 * as JSON passed through NJUtil's encrypt and decrypt, keyed by the device identifier. When
 * nothing is stored or reading fails, loading falls back to a fresh UserData built from table
 * data, then applies the GameManager setup flags. The same encrypted string can be returned whole,
 * split into 1000-character chunks for cloud storage, or taken back from the cloud under this
 * device's key or a given one.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;


/// <summary>
/// One cloud storage entry: a chunk key and its piece of the encrypted save string.
/// </summary>
public struct st_CloudData
{
    public st_CloudData(string _key, string _data)
    {
        key = _key;
        data = _data;
    }
    public string key;
    public string data;
}

public static class DataManager
{
    static UserData gameData = null;

    /// <summary>
    /// Chunks produced by SettingCloudData. It stays null until that method runs with data loaded.
    /// </summary>
    public static st_CloudData[] st_data = null;

    public static int cloudMax = 0;//명시적 초기화



    #region GET DATA

    /// <summary>
    /// The first read triggers a full load, including the GameManager flag handling, so that load
    /// happens on whichever caller reaches it first.
    /// </summary>
    public static UserData GetData {
        get {
            if (gameData == null)
            {
                GetUserData();
            }
            return gameData;
        }
    }

    public static bool IsNull { get { return gameData == null; } }
    #endregion

    #region GET/SET BASE DATA

    /// <summary>
    /// The device identifier serves as the encryption key, so a save written here decrypts with
    /// this method only on the same device.
    /// </summary>
    public static string GetPW() {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// User Data를 설정하고 있음.
    /// </summary>
    public static void GetUserData()
    {   // 기존 데이터 불러오기
        // A failed decrypt or parse is swallowed. On a first load that leaves gameData null, and
        // the check below then creates fresh data.
        string _strData = NJUtil.PlayerPrefs_Get(PlayerPrefsKey.UserData, string.Empty);
        if (!string.IsNullOrEmpty(_strData))
        {   // 암호키 만들기
            string uuid = GetPW();
            try
            {   // 암호화된 데이터를 푼다.
                string json = NJUtil.DecryptString(_strData, uuid);
                // json string to class
                gameData = Newtonsoft.Json.JsonConvert.DeserializeObject<UserData>(json);
            }
            catch (Exception)
            {
            }
            if (gameData == null)
            {
                gameData = new UserData(MonoSingleton<TableManager>.Instance.GetData());
            }
        }
        else
        {
            gameData = new UserData(MonoSingleton<TableManager>.Instance.GetData());
        }

        // From here on gameData is non-null, so the GetData calls below do not start another load.
        // These flags run on every call, including the reload from SetUserDataString with a key.
        if(EventSingleton<GameManager>.Instance.PlayTutorial)
        {
            // The tutorial flag discards the loaded save and starts from fresh table data.
            gameData = new UserData(MonoSingleton<TableManager>.Instance.GetData());
            TutorialManager2.Instance.StartTutorial();
        }

        if (EventSingleton<GameManager>.Instance.startTuto != 0)
        {
            TutorialManager2.Instance.nowStep.value = EventSingleton<GameManager>.Instance.startTuto;
        }
 
        if (EventSingleton<GameManager>.Instance.resetTutoState)
        {
            TutorialManager2.Instance.ResetState();
        }

        if(EventSingleton<GameManager>.Instance.resetGaugeTuto)
        {
            TutorialManager2.Instance.tapPlayThree.value = false;
            TutorialManager2.Instance.tapPlayContinue.value = false;
            TutorialManager2.Instance.tapPlayFishing.value = false;
        }

        if (EventSingleton<GameManager>.Instance.addHappyPoint != 0)
        {
            int point = GetData.commonInfo.curHappyPoint + EventSingleton<GameManager>.Instance.addHappyPoint;
            DataManager.GetData.commonInfo.UpdatePlayerHappyPoint(point);
        }

        if (EventSingleton<GameManager>.Instance.addStartItem)
        {
            //블랜더
            var blender = MonoSingleton<TableManager>.Instance.mission_table.reward_list.Find(item => item.type == InteriorType.DeskObject && item.name == 1);
            DataManager.GetData.commonInfo.haveInteriorList.Add(blender);
            //모자
            DataManager.GetData.commonInfo.Take_Cloth(MonoSingleton<TableManager>.Instance.cloth_table.cloth_list[ 3 ] );
            //돈
            DataManager.GetData.commonInfo.coin += 100000000f;
        }


        if (EventSingleton<GameManager>.Instance.succMission)
        {
            // The mission value is copied one second later through a delay attached to the
            // BackProcess object, not immediately.
            Neon.MDelay.Begin(BackProcess.inst.gameObject, 1.0f, () => {

                DataManager.GetData.commonInfo.curMissionValue = DataManager.GetData.commonInfo.clearMissionValue;

            });
        }

        if (EventSingleton<GameManager>.Instance.getAllItemCity)
        {
            SetupAll_ItemAndCity();
        }

        if (EventSingleton<GameManager>.Instance.setNoADS)
        {
            MonoSingleton<PaymentManager>.Instance.SetNoAds();
        }

        if(!EventSingleton<GameManager>.Instance.Use_Subscription)
        {
            MonoSingleton<PaymentManager>.Instance.SubscriptionCancel();
        }

    }


    /// <summary>
    /// Sets coins, unlocks every city and skin, and after a one-second delay marks the mission
    /// value as cleared. It then adds each mission reward whose image is not yet owned, so calling
    /// it again adds no duplicates.
    /// </summary>
    public static void SetupAll_ItemAndCity() {

        GetData.commonInfo.coin = 200000000.0f;

        Neon.MDelay.Begin(BackProcess.inst.gameObject, 1.0f, () => {

            GetData.commonInfo.curMissionValue = GetData.commonInfo.clearMissionValue;

        });

        DataManager.GetData.commonInfo.GET_ALLCIty();
        DataManager.GetData.commonInfo.GET_ALLSKIN();

        foreach (TableContext_Mission.Reward_Node node in MonoSingleton<TableManager>.Instance.mission_table.reward_list) 
        {
            var owned = GetData.commonInfo.haveInteriorList.Find(
                item => (item.image == node.image));

        

            if((owned == null) || (owned.image != node.image)) {

                GetData.commonInfo.haveInteriorList.Add(node);
            }
          
        }

    }

    /// <summary>
    /// Serialize, encrypt with this device's key, and store under the UserData PlayerPrefs key. It
    /// does nothing when no data is loaded.
    /// </summary>
    public static void SetUserData()
    {
        if(gameData != null)
        {
            // 암호키 만들기
            string uuid = GetPW();
            // class to json string
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(gameData);
            // json 문자열 암호화 
            string enString = NJUtil.EncryptString(json, uuid);
            // 데이터 저장
            NJUtil.PlayerPrefs_Set(PlayerPrefsKey.UserData, enString);
        }
    }


    /// <summary>
    /// Splits the encrypted save into 1000-character chunks keyed CloudData1, CloudData2 and so on.
    /// Example: length 2500 gives 2500 / 1000 + 1 = 3 chunks of 1000, 1000 and 500. Length 2000
    /// also gives 3, and the last chunk is Substring(2000), an empty string.
    /// </summary>
    public static void SettingCloudData()
    {
        if (gameData != null)
        {
            // 암호키 만들기
            string uuid = GetPW();
            // class to json string
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(gameData);
            // json 문자열 암호화 
            string enString = NJUtil.EncryptString(json, uuid);

            int len = enString.Length;
            cloudMax = (len / 1000) + 1;

            st_data = new st_CloudData[cloudMax];

            for (int i = 0; i < cloudMax; i++)
            {
                st_data[i].key = string.Format("CloudData{0}", i + 1);

                if (i < (cloudMax - 1))
                {
                    st_data[i].data = enString.Substring(i * 1000, 1000);
                }
                else
                {
                    st_data[i].data = enString.Substring(i * 1000);
                }

            }
        }
    }

    public static string GetUserDataString()
    {
        if (gameData != null)
        {
            // 암호키 만들기
            string uuid = GetPW();
            // class to json string
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(gameData);
            // json 문자열 암호화 
            return NJUtil.EncryptString(json, uuid);
        }

        return null;
    }

    /// <summary>
    /// Needs SettingCloudData to have run and an index below cloudMax. A chunk missing its key or
    /// data comes back as a pair of nulls.
    /// </summary>
    public static st_CloudData GetUserDataString(int _index)
    {
        if (st_data[_index].key == null || st_data[_index].data == null)
        {
            return new st_CloudData(null, null);
        }


        return st_data[_index];
    }

    /// <summary>
    /// Restores a cloud save encrypted with this device's key, stores it locally, and shows an
    /// alert caption. If decryption or parsing throws, the current data stays. An empty string
    /// resets to fresh table data.
    /// </summary>
    public static void SetUserDataString(string cloudData)
    {
        string _strData = cloudData;
        if (!string.IsNullOrEmpty(_strData))
        {   // 암호키 만들기
            string uuid = GetPW();
            try
            {   // 암호화된 데이터를 푼다.
                // If an exception is thrown here, the save and alert below are skipped.
                string json = NJUtil.DecryptString(_strData, uuid);
                // json string to class
                gameData = Newtonsoft.Json.JsonConvert.DeserializeObject<UserData>(json);
                SetUserData();
                NJUtil.SendGameEvent(GameEventType.ShowAlertMessage, null, MonoSingleton<TableManager>.Instance.GetCaption("warning_0016"));
            }
            catch (Exception)
            {
            }
            if (gameData == null)
            {
                gameData = new UserData(MonoSingleton<TableManager>.Instance.GetData());
            }
        }
        else
        {
            gameData = new UserData(MonoSingleton<TableManager>.Instance.GetData());
        }
    }

    /// <summary>
    /// Restores a save encrypted with a supplied key. SetUserData writes it back under this
    /// device's key, and GetUserData then reloads it from PlayerPrefs, which also reapplies the
    /// GameManager flags.
    /// </summary>
    public static void SetUserDataString(string uuid, string cloudData)
    {
        string _strData = cloudData;
        if (!string.IsNullOrEmpty(_strData))
        {
            try
            {   // 암호화된 데이터를 푼다.
                string json = NJUtil.DecryptString(_strData, uuid);
                // json string to class
                gameData = Newtonsoft.Json.JsonConvert.DeserializeObject<UserData>(json);
                SetUserData();
                GetUserData();

                NJUtil.SendGameEvent(GameEventType.ShowAlertMessage, null, MonoSingleton<TableManager>.Instance.GetCaption("warning_0016"));
            }
            catch (Exception)
            {
            }
            if (gameData == null)
            {
                gameData = new UserData(MonoSingleton<TableManager>.Instance.GetData());
            }
        }
        else
        {
            gameData = new UserData(MonoSingleton<TableManager>.Instance.GetData());
        }
    }


    #endregion
}
