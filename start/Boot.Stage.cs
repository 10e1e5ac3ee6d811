using UnityEngine;

public static partial class Boot
{
	/// <summary>The stage map prefab holds StageManager (its table of stages) inside its scroll panel and
	/// keeps its tutorial shade hidden; the tutorial's panels start hidden and the lobby holds the
	/// cross-promotion frame, as the assets have them.</summary>
	static partial void WireStage(ObjectManager om)
	{
		var map = ((GameObject)Resources.Load(NJUtil.GetPrefab_Path(PrefabName.StageMap))).GetComponent<StageMap>();
		var table = Child(map.ScrollPanel.transform, "StageManager");
		table.AddComponent<UITable>();
		table.AddComponent<StageManager>();
		map.tuto_Gray.SetActive(false);
		// Each stage prefab holds its spot grid (SpotManager on a UIGrid) as its third child.
		var stage = ((GameObject)Resources.Load("Prefabs/Stage")).GetComponent<Grid_Stage>().transform;
		var spots = Child(stage, "SpotManager");
		spots.AddComponent<UIGrid>();
		spots.AddComponent<SpotManager>();
		spots.transform.SetSiblingIndex(2);
		// The map's offers open the important-call popup, whose watch button holds its ad icon first.
		var watch = ((GameObject)Resources.Load(NJUtil.GetPrefab_Path(PrefabName.InGame_Popup_ImportCall))).GetComponent<InGame_Popup_ImportCall>().Button_Watch.transform;
		if (watch.childCount == 0) Child(watch, "Icon_AD");
		var t = TutorialManager2.Instance;
		foreach (var ui in new[] { t.uiLobby, t.uiPlayTouch1, t.uiPlayTouch2, t.uiPlayTouch3, t.uiPlayThree, t.uiPlayContinue, t.uiPlayFishing, t.uiGiftTap, t.uiLobbyCheese,
			t.uiResultCoin, t.uiLobbyBattery, t.uiNewBranch, t.uiMoveBranch, t.uiMission, t.uiMissionRew, t.uiOfficeDeco, t.uiGetDress, t.uiTutoFinger, t.uiTutoPanelGray })
			ui.SetActive(false);
		Make<Frame_AD>("Frame_AD", om.Lobby.transform).gameObject.SetActive(true);
	}
}
