/*
 * Handles lobby animation events and, each frame, replays an eating sound at a fixed interval
 * while UI_Lobby's shared state asks for it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Neon;

public class Lobby_UI : MonoBehaviour {

    public Animator aniLobby;
    public Updater goldSound;

    public void AnimationEnd_Eat() { // 먹는거 후^^^
        // A zero fade time switches layer 1 to the idle bubble at once.
        aniLobby.CrossFadeInFixedTime("lobby_Speechbubble_eat_idle", 0f, 1);
    }

    public void AnimationEnd_Start() {
        NJUtil.SendGameEvent(GameEventType.InGameReady, null);
    }

    #region Mono

    void Update() {
        UI_Lobby uiLobby = UI_Lobby.inst;
        // Resetting timeFoodSound on each play spaces sounds at least timeFoodSoundDelay apart.
        if (uiLobby.loopFoodSound && !UI_Lobby.inst.IsIncome10Time &&  Time.time - uiLobby.timeFoodSound > uiLobby.timeFoodSoundDelay) { // 이펙트
            uiLobby.timeFoodSound = Time.time;
            // Types 2 or lower use eatingsound02; higher types use eatingsound03.
            string strSound = (uiLobby.loopFoodSoundType <= 2) ? "eatingsound02" : "eatingsound03";
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, strSound);
        }
    }

    #endregion
}
