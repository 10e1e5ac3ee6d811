using UnityEngine;

/// <summary>Options, language, quit and rate popups, leaderboard, and the map tool's scene.</summary>
public static partial class Boot
{
	/// <summary>The map tool's scene: no scene name is named in its code, so "MapScene".</summary>
	static partial void RegisterMore() { Engine.RegisterScene("MapScene", MapScene); }

	static void MapScene()
	{
		Make<MapUI>("MapUI").gameObject.SetActive(true);
		Make<MapPlayerData>("MapPlayer").gameObject.SetActive(true);
		var map = new GameObject("Map").transform;
		var tiles = new[] { ResourceName.Ingame_tile_03, ResourceName.Ingame_tile_04, ResourceName.Ingame_tile_05 };
		for (int i = 0; i < tiles.Length; i++)
		{
			var tile = Make<TileAction>(tiles[i].ToString(), map);
			tile.m_ToolType = ToolType.Tool_Tile;
			tile.m_TileName = tiles[i];
			tile.transform.localPosition = new Vector3(100 * i, 0, 0);
			Child(tile.transform, "Sprite");
			tile.gameObject.SetActive(true);
		}
	}

	static partial void WireOptions(ObjectManager om)
	{
		// The language popup holds the language grid and its static title, as the prefab does.
		var language = (GameObject)Resources.Load(NJUtil.GetPrefab_Path(PrefabName.Lobby_Popup_Language));
		if (language.transform.Find("Grid_Language") == null)
		{
			var grid = Child(language.transform, "Grid_Language");
			grid.AddComponent<UIGrid>();
			grid.AddComponent<LanguageManager>();
			var title = Child(language.transform, "Label_Title");
			title.AddComponent<UILabel>();
			title.AddComponent<UILabelLocal>().textID = "cp_language_select";
			((GameObject)Resources.Load("Prefabs/Button_Language")).GetComponent<Grid_Language>().img_Select.SetActive(false);
		}
		// The lobby's trophy button; tier bounds as its header gives them.
		var trophy = Make<UI_Trophy>("UI_Trophy", om.Lobby.transform);
		trophy.trophyRangeMin = new[] { 1, 10, 100, 1000 };
		trophy.gameObject.SetActive(true);
	}
}
