/// <summary>
/// Declares the game's shared enumerations. GameEventType names the messages passed between game
/// systems. GameState tracks the play loop from Init through Ready, the idle and jumping play
/// states, and GameOver. The other enums label gauge grades, shop and ad reward kinds, interior
/// slots, prefabs, resources, tags and tool categories. None of them hold logic or state; other
/// code switches on them or uses them as keys. A member without an explicit value takes the
/// previous value plus one, so inserting or reordering members renumbers every member after it.
/// </summary>
public enum GameEventType
{
    /// <summary>
    /// PlaySound is 0, so default(GameEventType) is PlaySound. An uninitialised field of this type
    /// reads as a play-sound event, not as "no event".
    /// </summary>
    PlaySound,
    StopSound,
    StopSound_BGM,
    StopSound_SFX,
    StopSound_ALL,
    OnChangeSFX,
    OnChangeBGM,
    SetResultGray,
    
    Screen_Interior_End,
    Screen_Interior,
    InteriorEffect,
    
    ClearMission,
    Select_InteriorSlot,
    Select_InteriorMenu,
    Load_Lobby,
    Load_Interior,
    
    BuffObjectControll,     //버프 아이템이나 버프 컨트롤러가 실행되거나 종료될때의 조건 
    
    SendGold,               //딧불 보냈을때 
    BigGold,
    
    Send_SkinTutorial,      //skin 튜토리얼 표시
    
    Open_RewardBox,
    
    Tutorial_StopEnd,       //스킵을 완료 하여 게임을 진행할때 
    Tutorial_Stop,          //튜토리얼 멈춤을 요청 

    Gold_Effect_End,
    Gold_Effect,
    Sub_Gold_Effect,        //게임중 재화 다음차례 연출 
    CoinRain_End,           //코인 비 연출 끝 

    AD_Reward_Refresh,      //광고보상 갱신
    AD_Reward_End,
    AD_Reward_Start,

    SmallTooltip,
    BigTooltip,
    Update_Food,

    InGameResume,
    InGamePause,
    
    MapToolTestStart,
    MapToolTestEnd,
    SetToolItem,
    Touched,

    ClashStart,
    ClashEnd,

    StartGame,
    Close_PopUp,

    GameClearEffect,


    GameClear,


    GameReady,
    GameStart,
    GameEnd,
    GameFail,

    TouchGaugeEvent,
    DummyAttack,
    ViewGauge,

    RushEnd,
    RushStart,

    GameEndAfter,

    InGameStart,

    LobbyActive,
    InGameActive,
    InGameReady,
    LobbyToIngame,

    ChangeCity,

    Combo,
    ComboEnd,

    Eat_FOOD,

    ChangePOPUP,

    ChangeAlarmPopup,

    Unlock_Category,
    Unlock_City,

    View_UnityAd,

    View_Rate,

    ChangeLanguage,

    View_Welcome,

    InGame_Result,


    Open_Skin,
    Close_Skin,
    Change_Skin,

    Change_Player,
    StageLoadingEnd,
    Create_CharacterItem,
    IntoDeadZone_Foothold,
    EndofZoomout,
    Set_FootHold_InitComplete,      // 발판 시작에 필요한 정보 모두 부여 완료
    Set_FootHold_ReuseComplete,     // 발판 재사용시에 필요한 정보  모두 부여 완료
    ChangeState,                    // GameState가 바뀜을 알림 
    OnGroundedCharacter,            // 캐릭터가 땅에 착지함
    OnClickButton_GameStart,        // 게임 시작버튼 눌림  
    InRangedItemCheck_Complete,     // 아이템 획득 범위가 끝남  
    JumpStart,                      // 첫 점프 시작 
    ReachedJumpHighPoint,           // 플레이어 캐릭터가 최대 높이에 도달함 -> 그래비티 스케일업 관련
    Dead_Character,                 // 플레이어 캐릭터가 죽음 
    Reset_Character,                // 캐릭터 초기화 완료 -> 캐릭터, 카메라 초기화 처리
    Next_Stage,                     // 다음 스테이지로 이동
    View_UI,                        // UI 보이기
    Close_UI,                       // UI 닫기
    Centered_CharacterList,
    Quest_SkipComplete,             // 퀘스트 넘기기 연출 끝
    Quest_RewarComplete,            // 퀘스트 리워드 획득
    Update_Coin,
    Update_Item,
    Update_InGame_Score,
    Update_CharacterIndex,
    Purchased_Character,
    Watch_Ads_Character_Complete,
    Update_Character_Move_Url,
    Watch_Ads_Currency_Complete,
    HittheHomingCoin,
    DeathScene_Start,
    DeathScene_End,
    ChangeBackGround,
    CloseNextRound,
    Auto_Jump,
    Request_GameOver,
    Resurrection_Character,
    ShowAlertMessage,
    Enable_JetPack,
    Enable_Magnetic,
    Start_HomingCoin,
    CheckNextItem,
    InGame_Pause,
    OnView_Main,
    Intro_Escape,
    Revive_Character_SetComplete,        // 종합적으로 캐릭터를 생성함
    Complete_Tutorial,                   // 튜토리얼 하나 종료 
    Sticky_Jumped,
    Complete_CheckedReviveFoothold,
    Centered_Item,
    Choose_Revive,
    GameOver_MainAnimation_Start,
    Close_GameOverUI,
    UI_View_Complete,
    UI_Hide,
    GetItem_Foothold,
    InAppPurchased_Start,
    InAppPurchased_Fail,
    InAppPurchased_Success,
    Fever_Start,
    Fever_End,
    Fail_Change,
    /// <summary>
    /// Upgrade_Energy is the last member, so appending new events after it leaves every earlier
    /// numeric value unchanged.
    /// </summary>
    Upgrade_Energy
}

/// <summary>
/// Invalid is 0, so a GameState field that was never set reads as not running. Both InPlay members
/// lie between Ready and GameOver. A range check such as state &gt;= InPlay_Idle &amp;&amp; state
/// &lt;= InPlay_Jumping covers both play states only while this order is kept.
/// </summary>
public enum GameState
{
    Invalid,    // 게임이 도는 중 아님.
    Init,       // 게임 초기 Loading을 불러옴. 
    Ready,      // 게임 루프가 Pool, Load 등을 다 우선 실행한 후 Ready로 실행. 
    InPlay_Idle, // 플레이 중..
    InPlay_Jumping, // 게임중, 점프 상태 
    GameOver,    // 게임 끝. 
}


/// <summary>
/// NONE is 0 and is the default. The speeds are not in rising numeric order, because SLOW comes
/// after NORMAL, so compare members by name and not by numeric size.
/// </summary>
public enum GaugeSpeedType
{
    NONE,
    NORMAL,
    SLOW,
    FAST

}

/// <summary>
/// Grades run from NONE = 0 through BAD = 1 up to INSANE = 5 in the order listed. A numeric test
/// such as grade &gt;= GREAT therefore selects GREAT, PERFECT and INSANE, and a new grade must be
/// inserted in order.
/// </summary>
public enum GaugeState
{
    NONE,
    BAD,
    GOOD,
    GREAT,
    PERFECT,
    INSANE

}

public enum ImportantCallType
{
    INCOME2,    //2배
    INCOME5,    //5배
    DOUBLE_REWARD,
    GOLD_UP,

    BUY_SKIN,
    BUY_SKIN_END,

    BUY_DRESS,
    BUY_DRESS_END,

    LEVEL_UP
}


/// <summary>
/// NONE is last, with value 8, so it is not the default: an unset InteriorType reads as Background
/// (0).
/// </summary>
public enum InteriorType
{
    Background,
    Desk,
    Pc,
    Cup,
    DeskObject,
    Stand,
    Drawer,
    Book,
    NONE
}

public enum LeaderboardType{
	HighScore,
	HappyPoint,
}

/// <summary>
/// Both values are set explicitly, so reordering the members does not change the index each one
/// carries.
/// </summary>
internal enum Lobby_AnimatorLayer
{
    BaseLayer = 0,
    Speechbubble = 1
}

public enum MapType
{
    TWO_LINE,
    THREE_LINE
}
public enum NPCPositionType
{
    POS_TOP,
    POS_CENTER,
    POS_BOTTOM
}

public enum NPCType
{
    NPC,
    Dummy
}

public enum PlayerAniState{
    run,
    attack,
    eat_start,
    eat_idle,
    eat_end,
}


public enum PlayerMoveType{
    TOP,
    CENTER,
    BOTTOM,
}

public enum PlayerPrefsKey
{
    BGM_Status,
    SFX_Status,
    UserData,
    AppRate,
    Language
}

public enum PlayerSkinType{
    DRESS,
    HAIR,
    GLASS,
    MUSTACHE,
    HAT,
}

public enum PopupType1
{
    POSITION_UP,
}

public enum PopupType2
{
    RATE_APP,
    EXIT_APP,
}

/// <summary>
/// Members fall into numeric blocks. In-game prefabs run from Item_Character = 0 to
/// InGameUI_ViewAds = 9, and lobby UI from UI_Main = 100 to StageMap = 116. The first popup block
/// runs from 1000 to InGame_Popup_LostPoop = 1002, the second from InGame_Popup_ImportCall = 4000
/// to Popup_AD = 4010, and UI_Title is 5000. C# allows duplicate enum values, so a block that grows
/// past the next block's base would share numbers with it without any error.
/// </summary>
public enum PrefabName
{   
    // InGame
        // Item
        Item_Character,
        Item_Foothold,
        Item_CharacterList,
        // Gimmick
        InGameEffect_Homing_Coin,

        InGameUI_NextRound,
        InGameUI_DeathScene,
        InGameUI_Pause,
        InGameUI_Main,
        InGameUI_Tutorial,
        InGameUI_ViewAds,
    
    // Lobby
    UI_Main = 100,
    UI_Config,
    UI_Shop,
    UI_GameQuit,
    UI_Quest,
    UI_Currency,
    UI_RemoveAds,
    UI_RateAPP,
    UI_GameOver,
    UI_ChestOdds,     
    UI_AlertMessage,
    UI_Credit,
    UI_Cloud,
    UI_Intro,
    UI_Lobby,
    InGame_Result,
    StageMap,

//Popup
    //Lobby
    Lobby_Popup_Language = 1000,
    Lobby_Popup_Add_Poop,
    InGame_Popup_LostPoop,
    //InGame
    InGame_Popup_ImportCall = 4000,
    Lobby_Popup_AD_Reward ,
    Lobby_Popup_Promoted,
    Lobby_Popup_Btn_1, 
    Lobby_Popup_Btn_2,
    Lobby_Popup_Option,
    Lobby_Popup_Mission,
    Lobby_Popup_Shop,
    Lobby_Popup_Welcome,
    Lobby_Popup_Rate, 

    // 팝업 
    Popup_AD,
                              
    /// <summary>
    /// UI_Title is pinned at 5000, so the popup block above can grow up to 4999 before any values
    /// collide.
    /// </summary>
    UI_Title= 5000,
}

public enum ProjectType
{
    Dev,
    Real
}
public enum ResolutionType
{
    resolution_16v9,
    resolution_4v3,
    resolution_16v10,
    resolution_18_5v9,
    resolution_18v9,
    resolution_19_5v9
}
public enum ResourceName
{
    //IngameTile
    Ingame_tile_01,
    Ingame_tile_02,
    Ingame_tile_03,
    Ingame_tile_04,
    Ingame_tile_05,

    //IngameHurdle
    Ingame_hurdle_01,
    Ingame_hurdle_02,
    Ingame_hurdle_03,
    Ingame_hurdle_04,
    Ingame_hurdle_05,

    //IngameItem
    Ingame_item_01,
    Ingame_item_02,
    Ingame_item_03,
    //IngameNPC
    Ingame_enemy_01,
    Ingame_enemy_02,
    Ingame_enemy_03,
    Ingame_enemy_04,
    Ingame_enemy_05,
    Ingame_enemy_06
}
public enum RewardAdsName
{
    tentimes,
    doublereward
}
public enum RewardSpotName
{
    doublepills_onetime
}
public enum SkinAtlasName
{
    Icon_Shop_00,
    Icon_Shop_01,
    Icon_Shop_02,
    Icon_Shop_03
}
public enum SkinType
{
    CLOTH,
    HAT,
    ALL
}

public enum SpeedType
{
    SLOW,       // 슬로우
    NORMAL,     // 노멀
    FAST,       // 패스트
    VERYFAST,    // 해당 스테이지에서 최고 빠름 (ex slow Stage : FAST, FAST Stage : VERYFAST)
}

public enum SpinState
{
    LEFT,
    RIGHT
}

public enum TagNames
{
    GameManager,
    DeadZone,
    NextRoundTrigger,
    Character,
    Foothold,
    Magnet_Collider
}

public enum ToolType
{
    Tool_Item,
    Tool_Gimmick,
    Tool_Tile,
    Tool_NPC,
}

public enum TouchPosition
{
    Left,
    Center,
    Right
}

public enum UnityAdsType
{
    SAVEPOOP,
    ADDPOOP,
    INCOME2,
    INCOME5,
    DOUBLE_REWARD,
    BUYSKIN,
    BUYDRESS,
    DoubleFill,
    AddFill,
    DroneAddFill,
    FreeFill,
    Deadly,
    Costume,
    HalfCake,
    DOUBLE_FOOD
}

public enum UserActionType
{
    GSCORE,
    GCOIN,
    ASCORE,
    ACOIN,
    STAGE,
    CHAR,
    PLAY,
    BOOST,
    REVIVE,
    SNS
}

public enum AchievementType
{
    MAXBOOST,
    MAXPOOP,
    COMBO,
    KILL,
    HAPPYPOINT,
    LASTCOMBO,
    DEADLY,
    FAIL,
    MADPOOPER,
    CEO,
    OFFICE,
    SKIN
}

public enum AlarmAdsName
{
    costume,
    doublepills,
    freepills,
    tapmaster
}

public enum Arrow_Direction
{
    UP,
    DOWN,
    LEFT,
    RIGHT,
    NONE
}

public enum AtlasName
{
}

public enum CharaState
{
    Idle,
    Ready,
    Clash,
    NotClash,
    GameEnd
}

public enum DataTableList
{
    DT_Achievement_xlsx,
    DT_Ads_Alarm_xlsx,
    DT_Ads_Drone_xlsx,
    DT_Ads_Reward_xlsx,
    DT_Ads_Spot_xlsx,
    DT_Caption_xlsx,
    DT_City_xlsx,
    DT_City_Category_xlsx,
    DT_Cloth_xlsx,
    DT_Games_xlsx,
    DT_Item_xlsx,
    DT_Mission_xlsx,
    DT_NB_Datas_xlsx,
    DT_Position_xlsx,
    DT_Shop_xlsx,
    DT_Sound_xlsx,
    DT_Timing_xlsx
}

public enum DeadType
{
    NoTouch,
    TimeOut
}

public enum DroneAdsName
{
    addpills,
    halfcakebundle
}
