/*
 * Popup flags and the open UI objects: View_UI loads Prefabs/<PrefabName> once, puts the copy (named as it) under
 * the given parent and shows it; later calls show the same copy; Close_UI hides it (popups set
 * themselves up in OnEnable and tidy up in OnDisable). ObjectManager drives it from the events.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UIController
{
    public static bool isUnityAds, isResultBox, isLevelUp, isCurrentLostPoop, isLanguage, isOption;

    static readonly Dictionary<PrefabName, GameObject> uiObjects = new Dictionary<PrefabName, GameObject>();

    public static GameObject GetUIObject(PrefabName _name)
    {
        GameObject ui;
        return uiObjects.TryGetValue(_name, out ui) && ui != null ? ui : null;
    }

    public static GameObject View_UI(PrefabName _name, Transform _parent)
    {
        GameObject ui = GetUIObject(_name);
        if (ui == null)
        {
            ui = Object.Instantiate(MonoSingleton<AssetBundleManager>.Instance.Load_Prefab(_name), _parent);
            ui.name = _name.ToString();
            uiObjects[_name] = ui;
        }
        ui.SetActive(true);
        return ui;
    }

    public static void Close_UI(PrefabName _name)
    {
        GameObject ui = GetUIObject(_name);
        if (ui != null)
            ui.SetActive(false);
    }
}
