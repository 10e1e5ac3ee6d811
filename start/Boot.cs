using System;
using UnityEngine;

/// <summary>The start program's scenes: each builder makes the root objects that the game expects
/// a scene to hold (what the scene asset would), and nothing that the game makes itself.</summary>
public static class Boot
{
	/// <summary>Registers the scene builders and the prefab names whose class differs.</summary>
	public static void RegisterScenes()
	{
		Engine.PrefabClasses["Lobby_Popup_Btn_1"] = "Lobby_Popup_One_Button";
		Engine.PrefabClasses["Lobby_Popup_Btn_2"] = "Lobby_Popup_Two_Button";
		Engine.RegisterScene("TitleScene", TitleScene);
		Engine.RegisterScene("MainScene", MainScene);
	}

	/// <summary>A fresh player: registers the scenes and opens the given one (TitleScene by default).</summary>
	public static void Start(string scene = "TitleScene")
	{
		Engine.Reset();
		RegisterScenes();
		Engine.LoadScene(scene);
	}

	/// <summary>Starts the game and runs the frame loop until the lobby is up.</summary>
	public static void ToLobby()
	{
		Start();
		if (!Engine.RunUntil(() => Engine.ActiveScene == "MainScene" && UI_Lobby.inst != null && UI_Lobby.inst.gameObject.activeInHierarchy, 60 * 60))
			throw new Exception("the lobby did not open");
		Engine.RunFrames(30);
	}

	/// <summary>A scene object made inactive, so its fields can be set before Awake, as a scene's are.</summary>
	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	static GameObject Child(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static void UIRoot()
	{
		var cam = Make<UICamera>("UI Root");
		cam.gameObject.SetActive(true);
	}

	static void TitleScene()
	{
		UIRoot();
		var gm = Make<GameManager>("GameManager");
		gm.isAssetBundle = false;
		gm.gameObject.SetActive(true);
		Make<TitleManager>("TitleManager").gameObject.SetActive(true);
	}

	static void MainScene()
	{
		UIRoot();
		Make<BackProcess>("BackProcess").gameObject.SetActive(true);
		Make<ADManager2>("ADManager2").gameObject.SetActive(true);
		Make<TutorialManager2>("TutorialManager2").gameObject.SetActive(true);
		var om = Make<ObjectManager>("ObjectManager");
		var inGame = om.InGame_Panel;
		Child(inGame, "Lobby");
		Child(inGame, "InGame");
		om.UI_Panel = Make<Panel_UI>("UI_Panel", om.transform).transform;
		om.Lobby = Make<UI_Lobby>("Lobby", om.transform).gameObject;
		om.gameObject.SetActive(true);
	}
}
