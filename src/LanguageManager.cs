/*
 * Fills its own object with one language button per entry in a fixed list of twelve languages,
 * rebuilding them on enable and on every ChangeLanguage event so their text follows the current
 * language.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageManager : GameEventHandler
{
	List<GameObject> LanguageList = new List<GameObject>();
	List<SystemLanguage> LanguageData = new List<SystemLanguage>();

	private void Awake()
	{
		RegisterGameEvent(GameEventType.ChangeLanguage);
		// Awake fills this list before OnEnable first calls SetUI; the order here is the button
		// order in the grid.
		LanguageData.Add(SystemLanguage.English);
		LanguageData.Add(SystemLanguage.Korean);
		LanguageData.Add(SystemLanguage.Portuguese);
		LanguageData.Add(SystemLanguage.Spanish);
		LanguageData.Add(SystemLanguage.German);
		LanguageData.Add(SystemLanguage.French);
		LanguageData.Add(SystemLanguage.Russian);
		LanguageData.Add(SystemLanguage.ChineseSimplified);
		LanguageData.Add(SystemLanguage.ChineseTraditional);
		LanguageData.Add(SystemLanguage.Indonesian);
		LanguageData.Add(SystemLanguage.Vietnamese);
		LanguageData.Add(SystemLanguage.Thai);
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
			case GameEventType.ChangeLanguage:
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
	void SetUI()
	{
		LanguageList.Clear();
		// Existing buttons are destroyed first so a rebuild never leaves duplicates, and
		// Reposition then lays out the new children.
		NGUITools.DestroyChildren(gameObject.transform);
		for (int i = 0; i < LanguageData.Count; i++)
		{
			LanguageList.Add(NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Button_Language") as GameObject));
			LanguageList[LanguageList.Count - 1].GetComponent<Grid_Language>().SetInfo(LanguageData[i]);
			LanguageList[LanguageList.Count - 1].GetComponent<Grid_Language>().SetUI();
		}
		GetComponent<UIGrid>().Reposition();
	}
}
