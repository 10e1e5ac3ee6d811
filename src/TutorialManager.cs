/*
 * Drives the scripted tutorials through one shared pointer panel plus two lobby panels. Each
 * Set...Tutorial method is a small state machine: its counter picks the step, and each call shows
 * or hides the touch blocker, moves the panel, points one arrow and loads a caption through
 * TableManager before advancing the counter. The closing lobby steps and a won in-game tutorial
 * clear matching flags in DataManager's commonInfo.
 */
using UnityEngine;
using System;

public class TutorialManager : MonoSingleton<TutorialManager>
{
    public GameObject Lobby_Left;
    public GameObject Lobby_Right;


    public GameObject Tutorial_Object;
    public GameObject Arrow_LEFT;
    public GameObject Arrow_RIGHT;
    public GameObject Arrow_UP;
    public GameObject Arrow_DOWN;
    public GameObject TouchArea;
    public UILabel Label_Left;
    public UILabel Label_Right;

    public UILabel Label_Tutorial;

    public UILabel Label_EXP;

    /// <summary>
    /// Step counters, one per tutorial; each starts at 0, and in this class only its own method
    /// advances it, apart from ResetInGame.
    /// </summary>
    private int LobbyTutorial = 0;
    private int LobbyTutorial2 = 0;

    public int InGameTutorial = 0;
    public int StageTutorial = 0;
    public int SkinTutorial = 0;

    /// <summary>
    /// Hides every tutorial panel and fills the two lobby labels, so TableManager must already have
    /// captions loaded when this object wakes.
    /// </summary>
    void Awake()
    {
        Lobby_Left.SetActive(false);
        Lobby_Right.SetActive(false);
        Tutorial_Object.SetActive(false);

        Label_Left.text = TableManager.Instance.GetCaption("cp_tuto_ingame_005");
        Label_Right.text = TableManager.Instance.GetCaption("cp_tuto_ingame_006");
    }



    /// <summary>
    /// Four steps: the right panel, then the pointer at the right with caption 007, then the left
    /// panel with the happy-point count, then all hidden. Step 3 does not advance, so later calls
    /// repeat it.
    /// </summary>
    public void SetLobbyTutorial()  // 로비 2가지 튜토리얼
    {
        if (LobbyTutorial == 0)
        {
            TouchArea.SetActive(true);
            Lobby_Right.SetActive(true);

            LobbyTutorial = 1;
        }
        else if (LobbyTutorial == 1)
        {
            Lobby_Right.SetActive(false);
            Tutorial_Object.SetActive(true);
            SetTutorialPos(new Vector3(250f, 38f, 0f));
            SetArrowDirection(Arrow_Direction.RIGHT);
            SetTutorialLabel("cp_tuto_ingame_007");
            LobbyTutorial = 2;
        }
        else if (LobbyTutorial == 2)
        {
            Tutorial_Object.SetActive(false);
            Lobby_Left.SetActive(true);
            // Shows current over maximum, so 30 and 100 give "30/100".
            Label_EXP.text = String.Format("{0}/{1}", DataManager.GetData.commonInfo.curHappyPoint, DataManager.GetData.commonInfo.Get_PlayerHappPointMax());
            LobbyTutorial = 3;
        }
        else if (LobbyTutorial == 3)
        {
            Lobby_Left.SetActive(false);
            DataManager.GetData.commonInfo.isLobbyTutorial = false;
            TouchArea.SetActive(false);
        }

    }

    /// <summary>
    /// Two steps: point right at the lower position with caption 010, then hide and clear
    /// isLobby2Tutorial; later calls repeat the second step.
    /// </summary>
    public void SetLobbyTutorial2()
    {
        if (LobbyTutorial2 == 0)
        {
            TouchArea.SetActive(true);
            Tutorial_Object.SetActive(true);
            SetTutorialPos(new Vector3(250f, -118f, 0f));
            SetArrowDirection(Arrow_Direction.RIGHT);
            SetTutorialLabel("cp_tuto_ingame_010");
            LobbyTutorial2 = 1;
        }
        else if (LobbyTutorial2 == 1)
        {
            Tutorial_Object.SetActive(false);
            TouchArea.SetActive(false);
            DataManager.GetData.commonInfo.isLobby2Tutorial = false;
        }
    }



    /// <summary>
    /// Steps 0 and 1 show captions 001 and 002 without an arrow; step 2 hides the panel, resumes
    /// the player and background and sends Tutorial_StopEnd; step 3 shows caption 003. Step 4 only
    /// advances the counter. Step 6 never advances, so every later call touches the player again.
    /// </summary>
    public void SetInGameTutorial()
    {
        if (InGameTutorial == 0)
        {
            TouchArea.SetActive(true);
            Tutorial_Object.SetActive(true);
            SetTutorialLabel("cp_tuto_ingame_001");
            SetTutorialPos(new Vector3(-160f, 98f, 0f));
            SetArrowDirection(Arrow_Direction.NONE);
            InGameTutorial = 1;
        }
        else if (InGameTutorial == 1)
        {
            SetTutorialLabel("cp_tuto_ingame_002");
            InGameTutorial = 2;
        }
        else if (InGameTutorial == 2)
        {
            Tutorial_Object.SetActive(false);
            Player.Instance.SetPlayerAni(1.0f);
            EventSingleton<BGManager>.Instance.SetDefaultSpeed();
            Player.Instance.StartRunFx();
            Player.Instance.OnTouchPlayer();
            NJUtil.SendGameEvent(GameEventType.Tutorial_StopEnd, null);
            InGameTutorial = 3;
        }
        else if (InGameTutorial == 3)
        {
            Tutorial_Object.SetActive(true);
            SetTutorialLabel("cp_tuto_ingame_003");
            SetTutorialPos(new Vector3(-140f, 98f, 0f));
            InGameTutorial = 4;
        }
        else if (InGameTutorial == 4)
        {
            InGameTutorial = 5;
        }
        else if (InGameTutorial == 5)
        {
            InGameTutorial = 6;
            Player.Instance.OnTouchPlayer();
            Tutorial_Object.SetActive(false);
        }
        else if (InGameTutorial == 6)
        {
            TouchArea.SetActive(false);
            Player.Instance.OnTouchPlayer();
        }
    }

    /// <summary>
    /// Caption 004 with a down arrow, then hide; at 2 further calls do nothing.
    /// </summary>
    public void SetSkinTutorial()
    {
        if (SkinTutorial == 0)
        {
            Tutorial_Object.SetActive(true);
            SetTutorialLabel("cp_tuto_ingame_004");
            SetTutorialPos(new Vector3(460f, 38f, 0f));
            SetArrowDirection(Arrow_Direction.DOWN);
            SkinTutorial = 1;
        }
        else if (SkinTutorial == 1)
        {
            Tutorial_Object.SetActive(false);
            SkinTutorial = 2;
        }


    }

    /// <summary>
    /// Clears isInGameTutorial only when the run was won, so after a loss the flag stays set.
    /// </summary>
    public void InGameTutorialEnd()
    {
        if(DataManager.GetData.commonInfo.isVictory)
        {
            DataManager.GetData.commonInfo.isInGameTutorial = false;
        }
    }

    /// <summary>
    /// Caption 008 with a left arrow near the top left, then hide; the counter stops at 2.
    /// </summary>
    public void SetStageTutorial()
    {
        if (StageTutorial == 0)
        {
            StageTutorial = 1;
            TouchArea.SetActive(true);
            Tutorial_Object.SetActive(true);
            Label_Tutorial.text = TableManager.Instance.GetCaption("cp_tuto_ingame_008");
            SetTutorialPos(new Vector3(-270f, 180f, 0f));
            SetArrowDirection(Arrow_Direction.LEFT);
        }
  
        else if (StageTutorial == 1)
        {
            TouchArea.SetActive(false);
            Tutorial_Object.SetActive(false);
            StageTutorial = 2;
        }
    }

 


    public void SetTutorialPos(Vector3 _pos)
    {
        // The position is local to the panel's parent.
        Tutorial_Object.transform.localPosition = _pos;
    }

    public void SetTutorialLabel(string _id)
    {
        Label_Tutorial.text = TableManager.Instance.GetCaption(_id);
    }

    /// <summary>
    /// All four arrows are hidden first, so at most one shows; NONE, or any other value, leaves
    /// them all hidden.
    /// </summary>
    public void SetArrowDirection(Arrow_Direction _Type)
    {
        Arrow_UP.SetActive(false);
        Arrow_DOWN.SetActive(false);
        Arrow_LEFT.SetActive(false);
        Arrow_RIGHT.SetActive(false);

        if (_Type == Arrow_Direction.UP)
        {
            Arrow_UP.SetActive(true);
        }
        else if (_Type == Arrow_Direction.DOWN)
        {
            Arrow_DOWN.SetActive(true);
        }
        else if (_Type == Arrow_Direction.LEFT)
        {
            Arrow_LEFT.SetActive(true);
        }
        else if (_Type == Arrow_Direction.RIGHT)
        {
            Arrow_RIGHT.SetActive(true);
        }
    }

    /// <summary>
    /// Restarts the in-game sequence from step 0 and removes the blocker; the pointer panel is left
    /// as it is.
    /// </summary>
    public void ResetInGame()
    {
        InGameTutorial = 0;
        TouchArea.SetActive(false);
    }



}
