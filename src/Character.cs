/*
 * Drives one NPC in a run. It waits in Ready while drifting with the background, gets struck when
 * the player's trigger touches it, and then flies off under physics while spinning. It pays out
 * coins, and finally hides itself and asks CharacterManager for the next NPC. State and prevState
 * change only through SetState and decide which movement Update applies and whether a hit counts.
 * Dead_Character and Reset_Character events freeze the NPC at game end or rebuild it through
 * OnEnable. Spine animations go through ChangeSpineAni, which needs _SpineAni set by ChangeChara
 * first.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Character : GameEventHandler
{
    public GaugeState m_GaugeState;

    public CharaState prevState, State;
    public GaugeSpeedType m_GaugeSpeed;
    public NPCType m_npcType;
    

    //회전 방향
    public SpinState m_SpinType;

    public int charaType;
    public UISprite bodySprite;
    public GameObject Gold;
    public GameObject SpineObject;
    private SkeletonAnimation _SpineAni;
    private float deleteTime = 2f;

    //게이지 
    public UIProgressBar touchGauge;
    public Animator _ani;
    public Camera SlowCamera;
    public Transform Label_Bad, Label_Good, Label_GREAT, Label_Perfect, Label_Insane;
    public Transform UI_Character;
    public Transform Parent_Character;
    public Transform FX_Hit;
    public BoxCollider CheckBox;

    private void Awake()
    {
        RegisterGameEvent(GameEventType.Dead_Character);
        RegisterGameEvent(GameEventType.Reset_Character);
        RegisterGameEvent(GameEventType.Touched);
        State = CharaState.Idle;
        m_GaugeState = GaugeState.NONE;
    }

    public virtual void OnEnable()
    {
        _ani = GetComponent<Animator>();
        StopAllCoroutines();
        // Kinematic with no gravity keeps the NPC where its parent puts it until OnTouchChara
        // turns physics on for the knock-back.
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().useGravity = false;
        CheckBox = GetComponent<BoxCollider>();

        // SetCharacter also sets State to Ready, the only state OnTriggerEnter reacts to.
        SetCharacter();

        touchGauge.Set(0, true);

        touchGauge.gameObject.SetActive(false);

        Gold.gameObject.SetActive(false);

        ChangeSpineAni("move", true);
    }
    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    private void Update()
    {
        //클래시 cara 이동
        if (State == CharaState.Clash)
        {
            // During Clash the NPC moves left at the full background speed.
            Parent_Character.transform.Translate((-EventSingleton<BGManager>.Instance.speed) * Time.deltaTime, 0, 0);
        }//ready는 속도 차감해서 이동
        else if (State == CharaState.Ready)
        {
            // In Ready the drift is scaled by speed/6, capped at 1. Speed 3 gives a rate of 0.5
            // and 1.5 units per second, while speed 12 gives a rate of 1 and 12 units per second,
            // so slow runs barely move the NPC.
            float speedRate = EventSingleton<BGManager>.Instance.speed / 6;
            if (speedRate > 1f)
                speedRate = 1f;
           Parent_Character.transform.Translate((-EventSingleton<BGManager>.Instance.speed) * Time.deltaTime * speedRate, 0, 0);
        }
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.Touched:
                break;
            case GameEventType.Dead_Character:
                SetState(CharaState.GameEnd);
                GameEnd();
                break;
            case GameEventType.Reset_Character:
                SetState(CharaState.Idle);
                GameReset();
                break;
            default:
                break;
        }
    }
    public void SetCharacter()
    {
        SetState(CharaState.Ready);

        // Restores the scale, position and rotation that the spin and knock-back change, so a
        // reused NPC starts upright at its parent's origin.
        transform.localScale = new Vector3(2.1f, 2.1f, 1f);

        transform.localPosition = new Vector3(0, 0, 0);
        transform.localRotation = Quaternion.identity;


        UI_Character.localScale = new Vector3(1, 1, 1);
        UI_Character.localPosition = new Vector3(0, 0, 0);
        UI_Character.localRotation = Quaternion.identity;

        transform.GetChild(0).transform.localPosition = new Vector3(0, -110f, 0);
        transform.GetChild(0).transform.localRotation = Quaternion.identity;

        transform.GetChild(1).localPosition = new Vector3(0, -115, 0);
        transform.GetChild(1).localRotation = Quaternion.identity;

        UI_Character.GetChild(0).GetChild(0).gameObject.SetActive(true);
        UI_Character.GetChild(0).GetChild(1).gameObject.SetActive(true);
    }

    public void ChangeChara()
    {
        // For example, charaType 2 loads "Prefabs/npc2" from Resources and adds it as a child of
        // SpineObject.
        string _path = "Prefabs/npc" + charaType;
        // 각 케릭터에 스프라이트 다르게...
        NGUITools.AddChild(SpineObject, Resources.Load(_path) as GameObject);
        // The SkeletonAnimation is read from SpineObject's first child; ChangeSpineAni depends on
        // this field being set.
        _SpineAni = SpineObject.transform.GetChild(0).GetComponent<SkeletonAnimation>();
    }
    public void SettingCheckBox()
    {

        switch (m_GaugeSpeed)
        {
            case GaugeSpeedType.FAST:
                CheckBox.size = new Vector3(300 * (1 / CommonInfo.FastValue), 200, 1);
                break;
            case GaugeSpeedType.NORMAL:
                CheckBox.size = new Vector3(300 * (1 / CommonInfo.NormalValue), 200, 1);
                break;
            case GaugeSpeedType.SLOW:
                CheckBox.size = new Vector3(300 * (1 / CommonInfo.SlowValue), 200, 1);
                break;
        }
        CheckBox.size = new Vector3(200, 200, 1);
    }
    private void SetState(CharaState _state)
    {
        // Keeps the previous state before replacing it; every state change in this class goes
        // through here.
        prevState = State;
        State = _state;
    }
    private System.Collections.IEnumerator SpinStart()
    {
        float spinSpeed = 0;
        if (m_SpinType == SpinState.RIGHT)
        {
            spinSpeed = -1000;
        }
        else
        {
            spinSpeed = 1000;
        }

        spinSpeed = -1000;

        // Spins the NPC a little each frame until it passes x = -1280 or drops to y = -360. Only
        // the drop below -360 hides it and loads the next NPC, so leaving sideways first ends the
        // coroutine without either step.
        while (transform.localPosition.x > -1280)
        {
            yield return new WaitForEndOfFrame();
            this.transform.Rotate(new Vector3(0, 0, transform.localRotation.z + spinSpeed * Time.deltaTime), Space.Self);

            if (transform.localPosition.y <= -360)
            {
                CharaDestroy();
                EventSingleton<CharacterManager>.Instance.NextNpcLoad();
                break;
            }
        }
    }
    private System.Collections.IEnumerator CameraControll()
    {
        // While in Clash, shrinks the main camera's orthographic size by 1/60 per frame, held
        // between 0.75 and 1; from 1 it reaches 0.75 after 15 frames.
        float CameraSpeed = 1.0f / 60;

        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (State == CharaState.Clash)
            {
                Camera.main.orthographicSize = Camera.main.orthographicSize - CameraSpeed;
            }

            if (Camera.main.orthographicSize < 0.75f)
                Camera.main.orthographicSize = 0.75f;

            if (Camera.main.orthographicSize > 1f)
                Camera.main.orthographicSize = 1f;
        }
    }
    private System.Collections.IEnumerator GaugeFalse()
    {
        // Hides the whole character UI 0.3 seconds after the coroutine starts.
        yield return new WaitForSeconds(0.3f);
        UI_Character.gameObject.SetActive(false);

    }

    public void OnTouchChara()
    {
        // Only an NPC in Clash can be struck; moving to NotClash at once makes a second call do
        // nothing, so coins are paid once per hit NPC.
        if (State != CharaState.Clash)
        {
            return;
        }
        SetState(CharaState.NotClash);

        FX_Hit.gameObject.SetActive(false);
        // Turning the hit effect off before turning it on restarts it even if it is still active
        // from the last hit.
        FX_Hit.gameObject.SetActive(true);
        FX_Hit.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - 30, gameObject.transform.localPosition.y - 100, 0);

        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().useGravity = true;

        // The player's speed picks the range of the random knock-back force. VERYFAST pushes x
        // between -360 and -240 and y between 120 and 180, while SLOW is the only case that pushes
        // toward positive x.
        SpeedType _type = EventSingleton<Player>.Instance.m_SpeedState;

        float _Xfrom = 0, _Xto = 0;
        float _Yfrom = 0, _Yto = 0;

        switch (_type)
        {
            case SpeedType.SLOW:
                m_SpinType = SpinState.RIGHT; _Xfrom = 120; _Xto = 180; _Yfrom = 0; _Yto = 60;
                break;
            case SpeedType.NORMAL:
                m_SpinType = SpinState.RIGHT; _Xfrom = -180; _Xto = -120; _Yfrom = 0; _Yto = 60;
                break;
            case SpeedType.FAST:
                m_SpinType = SpinState.RIGHT; _Xfrom = -180; _Xto = -120; _Yfrom = 180; _Yto = 240;
                break;
            case SpeedType.VERYFAST:
                m_SpinType = SpinState.RIGHT; _Xfrom = -360; _Xto = -240; _Yfrom = 120; _Yto = 180;
                break;
        }
        
        ChangeSpineAni("die", false);
        GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(_Xfrom, _Xto), Random.Range(_Yfrom, _Yto), 0));
        // Freezes the Animator while physics and SpinStart move the body.
        _ani.speed = 0;

        StartCoroutine(SpinStart());

        Gold.gameObject.SetActive(true);
        Gold.GetComponent<Animator>().CrossFadeInFixedTime("ingame_npc_gold_get",0);


        // The cast applies to npc_gold alone, so it is truncated before the multiply: npc_gold 2.7
        // with gold_boost 3 pays 2 * 3 = 6 coins.
        DataManager.GetData.commonInfo.InGameAddCoin((int)DataManager.GetData.commonInfo.GetCurrCityTable().npc_gold * DataManager.GetData.commonInfo.GetCurrCityTable().gold_boost);
        //업적
        DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.KILL, 1);

        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "coins");
        
    }
    private void CharaDestroy()
    {
        // Back to Idle, so a reused NPC only reacts again after SetCharacter sets Ready.
        SetState(CharaState.Idle);
        transform.gameObject.SetActive(false);
        UI_Character.gameObject.SetActive(false);
        Gold.gameObject.SetActive(false);
    }
    private void GameEnd()
    {
        // Stops SpinStart, so a flying NPC is no longer spun or handed off to the next NPC once
        // the game ends.
        StopAllCoroutines();
        UI_Character.GetChild(0).gameObject.SetActive(false);
        transform.localRotation = new Quaternion(0, 180, 0, 0);

        // The shutter sound plays only for charaType 1 when the parent's x lies between -1600 and
        // 100, both ends included.
        if(charaType == 1)
        {
            if(gameObject.transform.parent.transform.localPosition.x >= -1600)
            {
                if (gameObject.transform.parent.transform.localPosition.x <= 100)
                {
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "camera_shutter");
                }
            }
        }
    }
    public void GameReset()
    {
        // OnEnable calls SetCharacter, so after this call the state is Ready with prevState Idle.
        // The looping move animation set there is then replaced by a non-looping one.
        SetState(CharaState.Idle);
        OnEnable();

        ChangeSpineAni("move", false);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            if (State == CharaState.Ready)
            {
                if (EventSingleton<GameController>.Instance.m_currentState != GameController.InGameState.GameOver)
                {
                    // Random.Range with ints excludes the upper bound, so _num is 0 to 3 and each
                    // of the four hit sounds is equally likely.
                    int _num = Random.Range(0, 4);

                    if (_num == 0)
                        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_001");
                    else if (_num == 1)
                        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_002");
                    else if (_num == 2)
                        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_003");
                    else
                        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_004");
                    
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_gold");

                    // Clash is set so that OnTouchChara accepts the hit; that call moves on to
                    // NotClash in the same frame.
                    SetState(CharaState.Clash);
                    OnTouchChara();
                }
            }
        }
    }

    private void ChangeSpineAni(string _path, bool _loop)
    {
        // Any exception here, such as _SpineAni not yet being set by ChangeChara, is caught and
        // ignored, so the call then changes nothing.
        try
        {
            _SpineAni.state.SetAnimation(0, _path, _loop);
            _SpineAni.skeleton.SetToSetupPose();
            _SpineAni.gameObject.SetActive(true);
            // Removing before adding keeps a single OnComplete handler however many times the
            // animation is changed.
            _SpineAni.state.Complete -= OnComplete;
            _SpineAni.state.Complete += OnComplete;
        }catch
        {
            
        }
        
    }
    void OnComplete(Spine.AnimationState _state, int _trackindex, int loopcount)
    {
        // Puts the skeleton back into its setup pose each time an animation finishes.
        _SpineAni.skeleton.SetToSetupPose();
    }
}
