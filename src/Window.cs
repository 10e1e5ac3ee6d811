/*
 * Shows one background prefab for each distinct background name in the city category table, and
 * activates only the one the player's saved data selects. CreateWindow runs once in Awake and
 * fills BGNameList and ObjectList in step, so index i in one list always matches index i in the
 * other, and SetUI relies on that pairing. SetUI runs again on enable, when the StageMap UI closes
 * and when the Background interior slot is selected. It tints the active sprite by the chosen
 * interior, then queues deferred work that lifts that background's Container to the height of a
 * Container_Position found under the front scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Window : GameEventHandler
{
    /// <summary>
    /// Set by SetUI to the name of the active background. If no name matches the saved one, it
    /// keeps its previous value.
    /// </summary>
    public string MapName;

    /// <summary>
    /// ObjectList[i] is the instance created for BGNameList[i], and SetUI indexes both lists with
    /// the same i.
    /// </summary>
    private List<GameObject> ObjectList = new List<GameObject>();
    private List<string> BGNameList = new List<string>();
    // Use this for initialization
    void Awake()
    {
        // These events reach HandleGameEvent, and OnDestroy unregisters them before the base
        // cleanup runs.
        RegisterGameEvent(GameEventType.Close_UI);
        RegisterGameEvent(GameEventType.View_UI);
        RegisterGameEvent(GameEventType.Select_InteriorSlot);

        CreateWindow();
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
            case GameEventType.Close_UI:
                PrefabName ToCloseUI = ge.ReadEnum<PrefabName>();
                // Only the StageMap closing triggers a refresh. Closing any other prefab is
                // ignored.
                if(ToCloseUI == PrefabName.StageMap)
                {
                    SetUI();
                }
                break;
            case GameEventType.View_UI:
                PrefabName toViewUI = ge.ReadEnum<PrefabName>();
                if (toViewUI == PrefabName.StageMap)
                {
                }
                break;
            case GameEventType.Select_InteriorSlot:
                InteriorType SelectedInterior = ge.ReadEnum<InteriorType>();
                // Only a change to the Background slot needs a retint. Other interior slots do not
                // affect this screen.
                if(SelectedInterior == InteriorType.Background)
                {
                    SetUI();
                }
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
        
    }

    private void CreateWindow()
    {
        for(int i = 0; i < MonoSingleton<TableManager>.Instance.city_category_table.city_category.Count; i++)
        {
            // Several categories can share one background, and this check loads each prefab only
            // once. For example, backgrounds A, B, A create two children.
            if(!BGNameList.Contains(MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].background))
            {
                BGNameList.Add(MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].background);
                // The prefab is loaded from Resources under "Prefabs/" plus the name, and it
                // becomes a child of this object.
                var contained_object = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/" + MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].background) as GameObject);
                ObjectList.Add(contained_object);
            }
        }
    }

    private void SetUI()
    {
        for (int i=0; i < BGNameList.Count; i++)
        {
            // Every background is reset to its local origin, whether it ends up active or not.
            ObjectList[i].transform.localPosition = new Vector3(0, 0, 0);
            UserData Data = DataManager.GetData;
            // Names in BGNameList are unique, so at most one entry matches the saved background.
            if (BGNameList[i] == Data.commonInfo.GET_BackgroundObject())
            {
                MapName = BGNameList[i];
                ObjectList[i].SetActive(true);
                // The tint is chosen by the interior's name value from 1 to 6. Any other value
                // leaves the sprite's current color in place, so a tint set by an earlier call
                // stays.
                if (Data.commonInfo.Get_InteriorInfo(InteriorType.Background).name == 1)
                {
                    ObjectList[i].GetComponent<UISprite>().color = new Color(0.5647059f, 0.8117647f, 0.6901961f);
                }
                else if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name == 2)
                {
                    ObjectList[i].GetComponent<UISprite>().color = new Color(0.5372549f, 0.74509805f, 0.7058824f);
                }
                else if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name == 3)
                {
                    ObjectList[i].GetComponent<UISprite>().color = new Color(0.5921569f, 0.6392157f, 0.79607844f);
                }
                else if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name == 4)
                {
                    ObjectList[i].GetComponent<UISprite>().color = new Color(0.60784316f, 0.83137256f, 0.7647059f);
                }
                else if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name == 5)
                {
                    ObjectList[i].GetComponent<UISprite>().color = new Color(0.5803922f, 0.7529412f, 0.8039216f);
                }
                else if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name == 6)
                {
                    ObjectList[i].GetComponent<UISprite>().color = new Color(0.5529412f, 0.68235296f, 0.7490196f);
                }

                // The transform is captured for the deferred lambda, because the loop variable i
                // is not used inside it.
                Transform thisTrs = ObjectList[i].transform;

                // The alignment runs later through BackProcess instead of during SetUI. Only the y
                // coordinate is copied, and x and z stay as they were.
                BackProcess.AddProc(() =>
                {
                    Vector3 pos;
                    bool found = this.GetContainerPosition(EventSingleton<BGManager>.Instance.Front, out pos);
                    if (found)
                    {
                        var container = thisTrs.Find("Container");
                        Vector3 op = container.position;
                        container.position = new Vector3(op.x, pos.y, op.z);
                    }
                });
            }
            else
            {
                ObjectList[i].SetActive(false);
            }
        }
    }

    bool GetContainerPosition(GameObject obj, out Vector3 pos)
    {
        // If nothing is found, pos stays zero and the method returns false, which makes the caller
        // skip the move.
        pos = Vector3.zero;

        // 表のParentに身を隠してるかも知れない。
        Transform containerPositionTr = FindChildName(obj.transform, "Container_Position");
        if (containerPositionTr != null)
        {
            pos = containerPositionTr.position;
            return true;
        }
        return false;
    }

    Transform FindChildName(Transform trs, string name)
    {
        // The direct children are checked first, then the search recurses depth-first into each
        // child in order. It returns the first match it finds, or null.
        var found = trs.Find(name);
        if (found != null)
        {
            return found;
        }

        for (int i=0; i < trs.childCount; ++i)
        {
            found = FindChildName(trs.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
