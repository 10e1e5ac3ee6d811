/*
 * Gathers the game's data tables as TextAssets keyed by DataTableList, and caches fonts, sound
 * clips and prefabs loaded from Resources. StartDownload builds the expected file names from the
 * enum. It then fills assetBundleTableDict depending on GameManager.isAssetBundle: either from a
 * remote asset bundle found through a JSON manifest, or from Resources/DataTables. Each path ends
 * in one call to OnCompleteAssetBundle with a success flag, and GetTextAsset only finds tables
 * after that point. GetFont, Load_Audio and Load_Prefab fill their dictionaries on the first
 * request and return the cached object after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 기존 데이터 테이블을 가져오는 방식
/// 1. Resources/DataTables/*.xlsx
/// 2. DataTables/SheetList -> DataTables/Name.xlsx 
/// </summary>
public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
    public const string DOMAIN_DEV          = "assets.example:8000";
    public const string DOMAIN_REAL         = "assets.example:8000";
    /// <summary>
    /// The slots are filled with domain, application version, platform folder and file name, in
    /// that order. For example, version 1.0 on Android gives a manifest path ending in
    /// /1.0/android/AssetFileList.json.
    /// </summary>
    public const string ROOT_ASSETBUNDLE_PATH = "http://{0}/ninjaboy/{1}/{2}/{3}";
    public const string MAIN_JSONFILE       = "AssetFileList.json";    

    /// <summary>
    /// The file names that are expected, one per DataTableList member; each StartDownload rebuilds
    /// the list.
    /// </summary>
    public List<string> dataTableNameList = new List<string>();
    /// <summary>
    /// A key is only ever added once, so if two assets map to the same member, the first one stays.
    /// </summary>
    public Dictionary<DataTableList, TextAsset> assetBundleTableDict = new Dictionary<DataTableList, TextAsset>();

    public Dictionary<string, AudioClip> soundDict = new Dictionary<string, AudioClip>();
    public Dictionary<PrefabName, UnityEngine.Object> prefabDict = new Dictionary<PrefabName,UnityEngine.Object>();
    public Dictionary<SystemLanguage, Font> fontDict = new Dictionary<SystemLanguage, Font>();

    /// <summary>
    /// Starts as an empty delegate, so it is not null unless someone assigns null; listeners attach
    /// with +=.
    /// </summary>
    public static Action<bool> OnCompleteAssetBundle = delegate (bool isSuccess) { };
    string currentDomain = string.Empty;
    string currentPlatform = string.Empty;

    void Awake()
    {
        // Kept across scene loads, so the loaded tables and caches survive scene changes.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 에셋번들 테이블 이름 저장.
    /// </summary>
    void CreateTableNames()
    {
        string[] sheet_names = System.Enum.GetNames(typeof(DataTableList));        
        dataTableNameList.Clear();

        for (int i = 0; i < sheet_names.Length; i++)
        {
            // Enum member names cannot contain a dot, so each member spells the extension as
            // _xlsx; a member Stage_xlsx becomes the file name Stage.xlsx. Both loaders reverse
            // this with Replace and Enum.Parse.
            string mConvertFileName = sheet_names[i].Replace("_xlsx", ".xlsx");
            dataTableNameList.Add(mConvertFileName);
        }
    }

    public void StartDownload()
    {
        CreateTableNames();
        // Cleared before either path runs, so a repeated call starts from an empty table set.
        assetBundleTableDict.Clear();
        //에셋번들 사용할때
        if (EventSingleton<GameManager>.Instance.isAssetBundle)
        {
            string url = string.Empty;

            // All three branches pick the android folder. Real uses DOMAIN_REAL, and Dev or any
            // other type uses DOMAIN_DEV.
            if (EventSingleton<GameManager>.Instance.projectType == ProjectType.Dev)
            {
                currentDomain = DOMAIN_DEV;
                currentPlatform = "android";
            }
            else if (EventSingleton<GameManager>.Instance.projectType == ProjectType.Real)
            {
                currentDomain = DOMAIN_REAL;
                currentPlatform = "android";
            }
            else
            {
                currentDomain = DOMAIN_DEV;
                currentPlatform = "android";
            }

            url = String.Format(ROOT_ASSETBUNDLE_PATH, currentDomain, UnityEngine.Application.version, currentPlatform, MAIN_JSONFILE);
            StartCoroutine(DownLoadAssetBundle(url));
        }
        //에셋번들 사용안할때
        else
        {
            bool is_Success = true;

            //리소스 테이블 파일들이 존재하는지 확인
            UnityEngine.Object[] mAssets = Resources.LoadAll("DataTables");
            // The folder must hold exactly one asset per enum member. Any mismatch in the count
            // fails the whole load before a single asset is read.
            if (mAssets != null && mAssets.Length == dataTableNameList.Count)
            {
                for (int i = 0; i < mAssets.Length; i++)
                {
                    TextAsset mTextAsset = mAssets[i] as TextAsset;

                    // An asset that is not a TextAsset, or whose name is not an expected file
                    // name, ends the loop as a failure; tables added before it stay in the
                    // dictionary.
                    if (mTextAsset != null && dataTableNameList.Contains(mTextAsset.name))
                    {
                        string mConvertString = mTextAsset.name.Replace(".xlsx", "_xlsx");
                        DataTableList mConvertType = (DataTableList)System.Enum.Parse(typeof(DataTableList), mConvertString);

                        if (!assetBundleTableDict.ContainsKey(mConvertType))
                        {
                            assetBundleTableDict.Add(mConvertType, mTextAsset);
                        }
                    }
                    else
                    {
                        is_Success = false;
                        break;
                    }
                }
            }
            else
            {
                is_Success = false;
            }

            Invoke_Complete(is_Success);
        }
    }

    /// <summary>
    /// Runs as a coroutine in two stages. First it fetches the JSON manifest, then it downloads the
    /// bundle named by the first datatable entry and pulls each expected table out of it. The
    /// result is reported once through Invoke_Complete, either at the early exit or at the end.
    /// </summary>
    IEnumerator DownLoadAssetBundle(string url)
    {
        bool is_Success = true;
        AssetFileListContext context = null;

        //json 파일 다운로드
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.Send();

            if (www.isNetworkError || www.isHttpError)
            {
                is_Success = false;
            }
            else
            {
                context = JsonConvert.DeserializeObject<AssetFileListContext>(www.downloadHandler.text);
            }
        }

        // Stops here when the manifest request failed or its text parsed to null, and reports
        // is_Success as it stands.
        if (!(is_Success && context != null))
        {
            Invoke_Complete(is_Success);
            yield break;
        }

        // The bundle request below passes a version number, which makes it go through Unity's
        // cache, so the cache has to be ready first.
        while (!Caching.ready)
        {
            yield return null;
        }

        // Only the first datatable entry is used; its uri fills the last slot of the same path
        // pattern as the manifest.
        url = String.Format(ROOT_ASSETBUNDLE_PATH, currentDomain, UnityEngine.Application.version, currentPlatform, context.datatable[0].uri);

        //datatable.asset을 다운로드
        using (UnityWebRequest www = UnityWebRequestAssetBundle.GetAssetBundle(url, context.datatable[0].version, 0))
        {
            // Passing the manifest version lets Unity reuse a cached bundle of that version
            // instead of downloading it again; a CRC of 0 skips the checksum test.
            yield return www.Send();

            if (www.isNetworkError)
            {
                is_Success = false;
            }
            else
            {
                AssetBundle mAssetBundle = ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;

                if (mAssetBundle != null)
                {
                    for (int i = 0; i < dataTableNameList.Count; i++)
                    {
                        // Bundle asset names are lowercase paths, so both sides are lowered and
                        // matched with Contains; the first path that contains the file name wins.
                        string[] mTableArr = mAssetBundle.GetAllAssetNames();
                        string mTablePath = string.Empty;

                        for (int j = 0; j < mTableArr.Length; j++)
                        {
                            if (mTableArr[j].ToLower().Contains(dataTableNameList[i].ToLower()))
                            {
                                mTablePath = mTableArr[j];
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(mTablePath))
                        {
                            // The asset is loaded by its file name, not by the matched path, and a
                            // null result ends the loop as a failure.
                            TextAsset mTextAsset = (TextAsset)mAssetBundle.LoadAssetAsync(dataTableNameList[i]).asset;
                            if (mTextAsset != null)
                            {
                                string mConvertString = dataTableNameList[i].Replace(".xlsx", "_xlsx");
                                DataTableList mConvertType = (DataTableList)System.Enum.Parse(typeof(DataTableList), mConvertString);

                                if (!assetBundleTableDict.ContainsKey(mConvertType))
                                {
                                    assetBundleTableDict.Add(mConvertType, mTextAsset);
                                }
                            }
                            else
                            {
                                is_Success = false;
                                break;
                            }
                        }
                        else
                        {
                            // A table missing from the bundle stops the loop; tables found before
                            // it stay in the dictionary.
                            is_Success = false;
                            break;
                        }
                    }
                }
                else
                {
                    is_Success = false;
                }
            }
        }

        Invoke_Complete(is_Success);
    }

    void Invoke_Complete(bool isSuccess)
    {
        if (OnCompleteAssetBundle != null)
        {
            OnCompleteAssetBundle(isSuccess);
        }
    }

	/// <summary>
	/// Returns null for any table that has not been loaded, which means every table until
	/// OnCompleteAssetBundle has fired with success.
	/// </summary>
	public TextAsset GetTextAsset(DataTableList _type)
    {
		if (assetBundleTableDict.ContainsKey (_type)) 
		{
			return assetBundleTableDict [_type];
		}
        return null;
    }

    /// <summary>
    /// Korean and the three Chinese variants get their own title fonts; every other language falls
    /// back to the English one. The result is cached per language even when Resources.Load returns
    /// null, so a missing font is not looked up again.
    /// </summary>
    public Font GetFont(SystemLanguage language)
    {
        if (fontDict.ContainsKey(language))
        {
            return fontDict[language];
        }

        string font_path = string.Empty;

        switch (language)
        {
            case SystemLanguage.Korean:
                font_path = "Font/KR/Title";
                break;

            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                font_path = "Font/CN/Title";
                break;

            default:
                font_path = "Font/EN/Title";
                break;
        }

        Font mFont =  Resources.Load<Font>(font_path);
        fontDict.Add(language, mFont);

        return fontDict[language];
    }

    /// <summary>
    /// Loads up to two clips from Resources/Sound and caches them by file name. It then fills
    /// mAudioClip from filename1 and, when filename2 is neither "-" nor empty,
    /// mAdditionalAudioClip1 from filename2. A missing first file is cached as null, so this
    /// returns false for that row on every call.
    /// </summary>
    public bool Load_Audio(TableContext_Sound.Node tableInfo, ref BasicSoundInfo sound_source)
    {
		string full_path = string.Format ("{0}{1}", "Sound/", tableInfo.filename1);

		if (!soundDict.ContainsKey (tableInfo.filename1)) 
		{
			soundDict.Add(tableInfo.filename1, Resources.Load<AudioClip>(full_path));
		}

		if (!tableInfo.filename2.Equals ("-") && !string.IsNullOrEmpty (tableInfo.filename2) && !soundDict.ContainsKey (tableInfo.filename2)) 
		{
			full_path = string.Format ("{0}{1}", "Sound/", tableInfo.filename2);
			soundDict.Add (tableInfo.filename2, Resources.Load<AudioClip>(full_path));
		}
		sound_source.mAudioClip = soundDict [tableInfo.filename1];

		if (soundDict.ContainsKey (tableInfo.filename2)) 
		{
			sound_source.mAdditionalAudioClip1 = soundDict [tableInfo.filename2];
		}

        return (sound_source.mAudioClip != null);
    }

    /// <summary>
    /// Caches by PrefabName and casts with as, so a wrong path or an asset that is not a GameObject
    /// returns null, and that null stays cached.
    /// </summary>
    public GameObject Load_Prefab(PrefabName prefabName)
    {
        if (prefabDict.ContainsKey(prefabName))
        {
            return prefabDict[prefabName] as GameObject;
        }

        prefabDict.Add(prefabName, Resources.Load(NJUtil.GetPrefab_Path(prefabName)));
        return prefabDict[prefabName] as GameObject;
    }

    /// <summary>
    /// Drops the cache entry, then asks Unity to unload assets that nothing references. The next
    /// Load_Prefab loads the prefab again from Resources.
    /// </summary>
    public void RemovePrefab(PrefabName prefabName)
    {
        prefabDict.Remove(prefabName);
        Resources.UnloadUnusedAssets();
    }
}
