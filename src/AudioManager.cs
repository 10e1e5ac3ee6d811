/*
 * Plays sounds described by the sound table through a fixed pool of AudioSource components on one
 * persistent object. Index 0 is reserved for background music and the rest serve effects. Init
 * reads every table row, loads its clips through AssetBundleManager and stores them by first file
 * name. Sounds are then started and stopped by name, either directly or through the game events
 * handled in HandleGameEvent. A music track replaces whatever is on channel 0. An effect takes the
 * first channel whose IsReady is true, and it is dropped when none is free. The music and effect
 * on/off flags live in PlayerPrefs and are read at play time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs one sound table row with its loaded clips; the optional second clip gives GetClip a second
/// clip to choose from.
/// </summary>
public class BasicSoundInfo
{
    public TableContext_Sound.Node mSoundData;
    public AudioClip mAudioClip;
    public AudioClip mAdditionalAudioClip1;

    /// <summary>
    /// With a second clip, Random.Range(0, 2) returns 0 or 1 because the int upper bound is
    /// exclusive, so each clip has an even chance; without one, the main clip is returned.
    /// </summary>
    public AudioClip GetClip()
    {
        AudioClip result_audio = null;
        if(mAdditionalAudioClip1 != null)
        {
            int rand_index = UnityEngine.Random.Range(0, 2);
            if(rand_index == 0)
            {
                result_audio = mAudioClip;
            }
            else if(rand_index == 1)
            {
                result_audio = mAdditionalAudioClip1;
            }
        }
        else if(mAdditionalAudioClip1 == null)
        {
            result_audio = mAudioClip;
        }
        else
        {
            result_audio = mAudioClip;
        }
        return result_audio;
    }
    
    /// <summary>
    /// Uses an exact, case-sensitive match on the category bgm; a sound with no table row counts as
    /// an effect.
    /// </summary>
    public bool IsBGM()
    {
        if (mSoundData != null) 
        {
            return mSoundData.category.Equals ("bgm");
        }
        return false;
    }
}

public class AudioManager : EventSingleton<AudioManager>
{
    /// <summary>
    /// One pooled channel, holding the source, the sound last assigned to it and, for looping
    /// effects, the coroutine that replays it.
    /// </summary>
    public class AudioSourceInfo
    {
        public Coroutine mCoroutine;                //루핑사운드인경우 게임오브젝트에 부여된 코루틴
        public BasicSoundInfo mBasicSoundInfo;      //현재 AudioSource에 할당된 사운드정보 데이터입니다.
        public AudioSource mAudioSource;            //사운드를 재생하는 컴포넌트


		public AudioSourceInfo(AudioSource _as)
        {
            mAudioSource = _as;
            // Turned off so that a freshly added source stays silent until PlaySound starts it.
            mAudioSource.playOnAwake = false;
        }

        /// <summary>
        /// A channel is free when it has no clip. It is also free when it is not playing and either
        /// has never been given a sound or has no loop coroutine. A looping effect therefore counts
        /// as busy while its coroutine is set, even at moments when the source is stopped.
        /// </summary>
        public bool IsReady()
        {
            //클립이 null이거나 재생중이 아닌경우는 사용가능한경우입니다.
            if (mAudioSource.clip == null)
            {
                return true;
            }
            else
            {
                if (mAudioSource.isPlaying)
                {
                    return false;
                }
                else
                {
                    if(mBasicSoundInfo == null)
                    {
                        return true;
                    }
                    else
                    {
                        if (mCoroutine != null)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
        }
    }

    //30개중의 1개는 BGM전용이며 나머지는 사운드를 출력하기위해 쓰입니다.
    private const int MAX_AUDIO_SOURCE_COUNT = 30;

    /// <summary>
    /// Keyed by each row's filename1, which is also the name that SetSound and StopSound take.
    /// </summary>
    Dictionary<string, BasicSoundInfo> soundDict = new Dictionary<string, BasicSoundInfo>();
    List<AudioSourceInfo> instanceAudioSource = new List<AudioSourceInfo>();  

    /// <summary>
    /// The last music track that was recorded; it is replayed when music is switched back on.
    /// </summary>
    string currentBGMName = string.Empty;

	public bool IsPlayingBGM
	{
		set 
		{
			// The flag is saved before SetSound runs because PlaySound reads IsPlayingBGM from
			// PlayerPrefs; with the old value still stored, turning music on would play nothing.
			// When nothing has been saved, the getter defaults to on.
			bool bgm_status = value;
			NJUtil.PlayerPrefs_Set (PlayerPrefsKey.BGM_Status, bgm_status);

			if (bgm_status) 
			{
				if (!string.IsNullOrEmpty (currentBGMName)) 
				{
					SetSound (currentBGMName);
				}
			} 
			else 
			{
				StopSound_BGM ();
			}
		}
		get
		{
			return NJUtil.PlayerPrefs_Get (PlayerPrefsKey.BGM_Status, true);
		}
	}

	public bool IsPlayingSFX
	{
		set 
		{
			NJUtil.PlayerPrefs_Set (PlayerPrefsKey.SFX_Status, value);
		}
		get
		{
			// When no effect setting has been saved, the music setting is the default, so turning
			// music off also starts effects off until they are set on their own.
			return NJUtil.PlayerPrefs_Get (PlayerPrefsKey.SFX_Status, IsPlayingBGM);
		}
	}

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        RegisterGameEvent(GameEventType.EndofZoomout);
        RegisterGameEvent(GameEventType.Next_Stage);
        RegisterGameEvent(GameEventType.Dead_Character);
        RegisterGameEvent(GameEventType.HittheHomingCoin);

        RegisterGameEvent(GameEventType.PlaySound);
        RegisterGameEvent(GameEventType.StopSound);
        RegisterGameEvent(GameEventType.StopSound_BGM);
        RegisterGameEvent(GameEventType.StopSound_SFX);
        RegisterGameEvent(GameEventType.StopSound_ALL);
        RegisterGameEvent(GameEventType.OnChangeSFX);
        RegisterGameEvent(GameEventType.OnChangeBGM);
        // MAX_AUDIO_SOURCE_COUNT + 1 creates 31 sources: channel 0 for music plus 30 for effects.
        for (int i = 0; i < MAX_AUDIO_SOURCE_COUNT + 1; i++)
        {
            instanceAudioSource.Add(new AudioSourceInfo(gameObject.AddComponent<AudioSource>()));
        }
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent(null);
        base.OnDestroy();

        soundDict.Clear();
        soundDict = null;

        instanceAudioSource.Clear();
        instanceAudioSource = null;
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.EndofZoomout:
                // The end of the zoom-out starts BGM_1 and records it as the current track.
                this.currentBGMName = "BGM_1";
                SetSound(currentBGMName);
                break;

            case GameEventType.Next_Stage:
                int stageNum = ge.ReadInt();
                // Switches from BGM_1 to BGM_2 once, when the stage number passes 5. Stage 6
                // changes the track; later stages leave BGM_2 alone because the name no longer
                // matches.
                if (this.currentBGMName == "BGM_1" && stageNum > 5)
                {
                    this.currentBGMName = "BGM_2";
                    SetSound(currentBGMName);
                }
                break;

            case GameEventType.Dead_Character:
                break;

            case GameEventType.HittheHomingCoin:
                SetSound("SFX_32");
                break;

            case GameEventType.PlaySound:
                string mHandle = ge.ReadString();

                // Only these two handles are recorded as the current music. Any other name plays
                // without being recorded, so the IsPlayingBGM setter does not restart it.
                if (mHandle == "bgm_lobby")
                {
                    currentBGMName = mHandle;
                }
                else if (mHandle == "bgm_ingame")
                {
                    currentBGMName = mHandle;
                }

                if (!string.IsNullOrEmpty(mHandle))
                {
                    SetSound(mHandle);
                }                
                break;

            case GameEventType.StopSound:
                string soundName = ge.ReadString();
                if (!string.IsNullOrEmpty(soundName))
                {
                    StopSound(soundName);
                }
                break;

            case GameEventType.StopSound_BGM:
                StopSound_BGM();
                break;
                
            case GameEventType.StopSound_SFX:
                StopSound_SFX();
                break;

            case GameEventType.StopSound_ALL:
                this.StopSound_ALL();
                break;

            case GameEventType.OnChangeSFX:

                break;

            case GameEventType.OnChangeBGM:
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// Reads every row from TableManager, so the sound table must already be loaded; calling it
    /// again rebuilds soundDict from nothing.
    /// </summary>
    public void Init()
    {
        SetSoundSourcesList();
    }

    private void SetSoundSourcesList()
    {
        soundDict.Clear();
        List<TableContext_Sound.Node> mAudioList = TableManager.Instance.GetAllSoundData();
        for (int i = 0; i < mAudioList.Count; i++)
        {
            // Rows with no first file name, or marked "-", have nothing to load and get no entry.
            if (string.IsNullOrEmpty(mAudioList[i].filename1) || mAudioList[i].filename1.Equals("-"))
            {
                continue;
            }

            SetSoundSourcesList_SUB(mAudioList[i]);
        }
    }

    private void SetSoundSourcesList_SUB(TableContext_Sound.Node _soundListTable)
    {
        BasicSoundInfo mSound = new BasicSoundInfo();
        mSound.mSoundData = _soundListTable;
        bool mConvert = AssetBundleManager.Instance.Load_Audio(_soundListTable, ref mSound);

        // A row is stored only if its main clip loaded; when two rows share a filename1, the first
        // one wins.
        if (mSound.mAudioClip != null && mConvert)
        {
            string mKey = _soundListTable.filename1;

            if (!soundDict.ContainsKey(mKey))
            {
                soundDict.Add(mKey, mSound);
            }
        }
        mSound = null;
    }

    private void SetSound(string sound_name)
    {
        // Unknown names are ignored without error. Music always goes to channel 0 and restarts
        // even when the same track is already playing; effects search the channels from 1 upward.
        if (string.IsNullOrEmpty(sound_name) || sound_name.Equals("-"))
        {
            return;
        }

        if (soundDict.ContainsKey(sound_name))
        {
            //bgm은 특정 인덱싱 채널을 쓰고
            if (soundDict[sound_name].IsBGM())
            {
                //0번 채널인 BGM 채널에 할당시켜줍니다.
                instanceAudioSource[0].mBasicSoundInfo = soundDict[sound_name];
                this.PlaySound(0);
            }
            //sfx사운드는 나머지 채널을 이용해서 플레이해 줍니다.
            else
            {
                bool hasEmptyChannel = false;
                for (int i = 1; i < instanceAudioSource.Count; i++)
                {
                    //비어있거나 혹은 재생이 끝도 된 slot에 다시 할당;
                    if (instanceAudioSource[i].IsReady())
                    {
                        hasEmptyChannel = true;
                        instanceAudioSource[i].mBasicSoundInfo = soundDict[sound_name];
                        this.PlaySound(i);
                        break;
                    }
                }
            }
        }
    }

    
    /// <summary>
    /// Stops the channel, picks a clip, and applies the row's volume and loop flag before deciding
    /// whether to play. Channel 0 loops whatever roop says and plays only while music is on. An
    /// effect with roop 1 also gets a LoopSound coroutine, which keeps the channel marked busy for
    /// IsReady. While the matching flag is off, the clip is assigned but nothing plays.
    /// </summary>
    public void PlaySound(int index)
    {
        AudioSourceInfo mInfo = instanceAudioSource[index];
        
        mInfo.mAudioSource.Stop();
        //한개의 ID에 대해 여러개의 사운드 파일중 하나를 결정해 줍니다.
        mInfo.mAudioSource.clip = mInfo.mBasicSoundInfo.GetClip();
        mInfo.mAudioSource.volume = mInfo.mBasicSoundInfo.mSoundData.volume;
        
        //BGM인경우 무조껀 루핑
        if(index == 0 || mInfo.mBasicSoundInfo.mSoundData.roop == 1)
        {
            mInfo.mAudioSource.loop = true;
        }
        else
        {
            mInfo.mAudioSource.loop = false;
        }
        
        if (index == 0)
        {
            if (IsPlayingBGM)
            {
                mInfo.mCoroutine = null;
                mInfo.mAudioSource.Play();
            }
        }
        else
        {
			if (IsPlayingSFX) 
			{
				if(mInfo.mBasicSoundInfo.mSoundData.roop == 1)
				{
					mInfo.mCoroutine = StartCoroutine (LoopSound (index));
				}
				else
				{
					mInfo.mCoroutine = null;
					mInfo.mAudioSource.Play();
				}               
			}
        }
    }

    /// <summary>
    /// Waits in real time, so a changed Time.timeScale does not stretch it; a 2.5-second clip
    /// restarts every 2.5 seconds. Each pass starts a new copy of itself and stores it in
    /// mCoroutine, so StopCoroutine there stops the repeat that is currently running.
    /// </summary>
    private IEnumerator LoopSound(int sourceListIndex)
    {
        AudioSourceInfo _info = instanceAudioSource[sourceListIndex];

        float delay = _info.mAudioSource.clip.length;
        _info.mAudioSource.Play();
        yield return new WaitForSecondsRealtime(delay);
        _info.mAudioSource.Stop();

        instanceAudioSource[sourceListIndex].mCoroutine = StartCoroutine(LoopSound(sourceListIndex));
    }

    /// <summary>
    /// Stops only the first busy channel whose row has this filename1; other channels playing the
    /// same sound keep going, and channels already counted as ready are skipped.
    /// </summary>
    private void StopSound(string sound_name)
    {
        for (int i = 0; i < instanceAudioSource.Count; i++)
        {
            //mBasicSoundInfo가 null인것은 사용한적이 없댜는 것
            if (instanceAudioSource[i].mBasicSoundInfo == null)
            {
                continue;
            }
            if (instanceAudioSource[i].mBasicSoundInfo.mSoundData.filename1.Equals(sound_name))
            {
                if (!instanceAudioSource[i].IsReady())
                {
                    if (instanceAudioSource[i].mAudioSource.isPlaying)
                    {
                        instanceAudioSource[i].mAudioSource.Stop();
                        instanceAudioSource[i].mAudioSource.clip = null;
                        instanceAudioSource[i].mAudioSource.loop = false;
                    }
                    if (instanceAudioSource[i].mCoroutine != null)
                    {
                        StopCoroutine(instanceAudioSource[i].mCoroutine);
                        instanceAudioSource[i].mCoroutine = null;
                    }
                    break;
                }
            }
        }
    }

    private void StopSound_BGM()
    {
        // Stops channel 0 but keeps its clip and sound info in place.
        if (instanceAudioSource[0].mAudioSource.isPlaying)
        {
            instanceAudioSource[0].mAudioSource.Stop();
        }
    }

    /// <summary>
    /// For each effect channel that has been used, stops the source, clears clip and loop, and
    /// stops any loop coroutine. mBasicSoundInfo is kept, and with the clip or coroutine cleared,
    /// IsReady reports the channel free again.
    /// </summary>
    private void StopSound_SFX()
    {
        for (int i = 1; i < instanceAudioSource.Count; i++)
        {
            if (instanceAudioSource[i].mBasicSoundInfo == null)
            {
                continue;
            }
            if (instanceAudioSource[i].mAudioSource.isPlaying && instanceAudioSource[i].mCoroutine != null)
            {
                StopCoroutine(instanceAudioSource[i].mCoroutine);
                instanceAudioSource[i].mAudioSource.Stop();
                instanceAudioSource[i].mAudioSource.clip = null;
                instanceAudioSource[i].mAudioSource.loop = false;
                instanceAudioSource[i].mCoroutine = null;
            }
            else if (instanceAudioSource[i].mAudioSource.isPlaying)
            {
                instanceAudioSource[i].mAudioSource.Stop();
                instanceAudioSource[i].mAudioSource.clip = null;
                instanceAudioSource[i].mAudioSource.loop = false;
            }
            else if(instanceAudioSource[i].mCoroutine != null)
            {
                StopCoroutine(instanceAudioSource[i].mCoroutine);
                instanceAudioSource[i].mCoroutine = null;
            }
        }
    }

    private void StopSound_ALL()
    {
        // Music first, then every effect channel; neither call changes currentBGMName, so turning
        // music back on can restart the last track.
        this.StopSound_BGM();
        this.StopSound_SFX();
    }
}
