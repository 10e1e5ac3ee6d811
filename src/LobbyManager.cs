/*
 * Drives the lobby view as a game-event listener. It subscribes to five event types in Awake and
 * drops them in OnDestroy. It resets its own position when the lobby becomes active, when the
 * stage map popup closes and when the object is enabled. On InGameReady it starts a coroutine that
 * slides the lobby left each physics step at the background manager's normal speed. It also hides
 * the ad object once play begins, and the ad button plays a click sound and opens a store page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LobbyManager : GameEventHandler
{
    public GameObject PlugObject;
    public GameObject AD_Object;
    /// <summary>
    /// Holds every lobby prefab spawned by CreateLobby; OnDisable deactivates each entry, so
    /// spawned lobbies are hidden whenever this object is disabled.
    /// </summary>
    private List<GameObject> ObjectList = new List<GameObject >();
    private List<GameObject> OfficeList = new List<GameObject >();
    /// <summary>
    /// Office names already spawned, so each distinct office prefab is created once even when
    /// several city categories share it.
    /// </summary>
    List<string> LobbyList = new List<string>();

    void Awake()
    {
        RegisterGameEvent(GameEventType.Upgrade_Energy);
        RegisterGameEvent(GameEventType.LobbyToIngame);
        RegisterGameEvent(GameEventType.InGameReady);
        RegisterGameEvent(GameEventType.LobbyActive);
        RegisterGameEvent(GameEventType.Close_UI);
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.LobbyActive:
                SetUI();
                break;
            case GameEventType.Upgrade_Energy:
                break;
            case GameEventType.LobbyToIngame:
                AD_Object.SetActive(false);
                break;
            case GameEventType.InGameReady:
                // Stopping by name before starting keeps a single MoveLobby running if InGameReady
                // arrives again; StopCoroutine with a string only stops coroutines that were
                // started with a string.
                StopCoroutine("MoveLobby");
                StartCoroutine("MoveLobby");
                break;
            case GameEventType.Close_UI:
                // The payload names the popup that closed, and only closing the stage map resets
                // the lobby position.
                PrefabName closedPopup = ge.ReadEnum<PrefabName>();
                if (closedPopup == PrefabName.StageMap)
                    SetUI();
                break;
            default:
                break;
        }
    }

    void OnEnable()
    {
        SetUI();
    }

    void OnDisable()
    {
        for (int j = 0; j < ObjectList.Count; j++)
        {
            ObjectList[j].SetActive(false);
        }
    }

    void CreateLobby()
    {
        for (int j = 0; j < MonoSingleton<TableManager>.Instance.city_category_table.city_category.Count; j++)
        {
            // For categories with offices A, A and B, this adds two children, loaded from
            // "Prefabs/A" and "Prefabs/B".
            if (!LobbyList.Contains(MonoSingleton<TableManager>.Instance.city_category_table.city_category[j].office))
            {
                LobbyList.Add(MonoSingleton<TableManager>.Instance.city_category_table.city_category[j].office);
                GameObject newLobby = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/" + MonoSingleton<TableManager>.Instance.city_category_table.city_category[j].office) as GameObject);

                ObjectList.Add(newLobby);
            }
        }
    }

    /// <summary>
    /// Returns the lobby to its parent's origin, which undoes any leftward offset that MoveLobby
    /// has built up.
    /// </summary>
    private void SetUI()
    {
        transform.Translate(0, 0, 0);
        transform.localPosition = new Vector3(0, 0, 0);
    }

    public void OnClickButton_AD()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
    }

    IEnumerator MoveLobby()
    {
        while (true)
        {
            // Each pass waits for a physics step and then moves left by speed times
            // fixedDeltaTime: at speed 5 with 0.02 s steps, that is 0.1 units per step, or 5 units
            // per second, until the coroutine is stopped or the object is deactivated.
            yield return new WaitForFixedUpdate();
            gameObject.transform.Translate(-EventSingleton<BGManager>.Instance.normalSpeed * Time.fixedDeltaTime, 0, 0);
        }
    }

    void OnComplete(Spine.AnimationState _state, int _trackindex, int loopcount)
    {
    }
}
