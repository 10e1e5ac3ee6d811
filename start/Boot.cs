using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>The start program's scenes: each builder makes the root objects that the game expects
/// a scene to hold (what the scene asset would), and nothing that the game makes itself.</summary>
public static partial class Boot
{
	// Each area of the game wires the scene objects its jobs pass through in a file of its own.
	static partial void RegisterMore();
	static partial void WireRound(ObjectManager om);
	static partial void WireLobby(ObjectManager om);
	static partial void WireShop(ObjectManager om);
	static partial void WireCloset(ObjectManager om);
	static partial void WireStage(ObjectManager om);
	static partial void WireOptions(ObjectManager om);
	static partial void WireServices(ObjectManager om);

	/// <summary>Registers the scene builders and the prefab names whose class differs.</summary>
	public static void RegisterScenes()
	{
		Engine.PrefabClasses["Lobby_Popup_Btn_1"] = "Lobby_Popup_One_Button";
		Engine.PrefabClasses["Lobby_Popup_Btn_2"] = "Lobby_Popup_Two_Button";
		Engine.RegisterScene("TitleScene", TitleScene);
		Engine.RegisterScene("MainScene", MainScene);
		RegisterMore();
	}

	/// <summary>A fresh player: registers the scenes and opens the given one (TitleScene by default).</summary>
	public static void Start(string scene = "TitleScene")
	{
		Engine.Reset();
		RegisterScenes();
		Engine.LoadScene(scene);
	}

	/// <summary>Starts the game and runs the frame loop until the lobby is up, tapping through the
	/// first launch's intro as a player would.</summary>
	public static void ToLobby()
	{
		Start();
		ThroughIntro();
	}

	/// <summary>Runs the loop until the lobby is up, tapping through the intro where it plays.</summary>
	public static void ThroughIntro()
	{
		Func<bool> lobby = () => Engine.ActiveScene == "MainScene" && UI_Lobby.inst != null && UI_Lobby.inst.gameObject.activeInHierarchy && ObjectManager.inst.hasIntro;
		for (int taps = 0; !lobby() && taps < 10; taps++)
		{
			Engine.RunUntil(() => lobby() || (ObjectManager.inst != null && ObjectManager.inst.introMgr.gameObject.activeInHierarchy), 60 * 30);
			if (!lobby() && ObjectManager.inst != null && ObjectManager.inst.introMgr.gameObject.activeInHierarchy) { ObjectManager.inst.introMgr.OnClickBackground(); Engine.RunFrames(30); }
		}
		if (!lobby()) throw new Exception("the lobby did not open");
		Engine.RunFrames(30);
	}

	/// <summary>A scene object made inactive, so its fields can be set before Awake, as a scene's are.</summary>
	internal static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	/// <summary>Fills an array or list field with n blank scene objects (children named after it), as the scene's would be.</summary>
	internal static void Items(Component owner, string field, int n)
	{
		var f = owner.GetType().GetField(field);
		var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
		var list = (System.Collections.IList)(f.FieldType.IsArray ? Array.CreateInstance(type, n) : Activator.CreateInstance(f.FieldType));
		for (int i = 0; i < n; i++)
		{
			var go = Child(owner.transform, field + i);
			object item = type == typeof(GameObject) ? (object)go : type == typeof(Transform) ? go.transform : go.AddComponent(type);
			if (f.FieldType.IsArray) list[i] = item; else list.Add(item);
		}
		f.SetValue(owner, list);
	}

	internal static GameObject Child(Transform parent, string name)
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
		Make<ADManager2>("ADManager2").gameObject.SetActive(true);
		var gm = Make<GameManager>("GameManager");
		gm.isAssetBundle = false;
		gm.gameObject.SetActive(true);
		Make<TitleManager>("TitleManager").gameObject.SetActive(true);
		Make<FaceBookManager>("FaceBookManager").gameObject.SetActive(true);
	}

	static void MainScene()
	{
		UIRoot();
		Make<BackProcess>("BackProcess").gameObject.SetActive(true);
		Make<ADManager2>("ADManager2").gameObject.SetActive(true);
		Make<TutorialManager2>("TutorialManager2").gameObject.SetActive(true);
		Make<GameController>("GameController").gameObject.SetActive(true);
		Make<TouchController>("TouchController").gameObject.SetActive(true);
		var om = Make<ObjectManager>("ObjectManager");
		Child(om.InGame_Panel, "Lobby");
		Child(om.InGame_Panel, "InGame");
		var panel = om.UI_Panel.gameObject.AddComponent<Panel_UI>();
		foreach (var f in new[] { "GaugeList", "FX_GaugeList", "GaugeFGList", "CntGaugeObjects", "CntGaugeSprites" }) Items(panel, f, CommonInfo.MAX_COLON_NUM);
		panel.Tutorial_Intro.SetActive(false);   // shown by the intro's end only
		var lobby = om.Lobby.AddComponent<UI_Lobby>();
		Items(lobby, "Sprite_Colons", CommonInfo.MAX_COLON_NUM + 1);
		Items(lobby, "FX_Colons", CommonInfo.MAX_COLON_NUM + 1);
		Items(lobby, "missionIcon", (int)InteriorType.NONE + 1);   // 0 money, then one per interior type
		Object.DestroyImmediate(om.introMgr.gameObject);
		var intro = om.introMgr = Make<IntroManager>("Intro");
		Items(intro, "animator", 3);
		Items(intro, "uiDesc", 4);
		intro.blindSet = new[] { 600, 400, 200, 0 };
		intro.blindSpeed = 400;
		intro.scrollSpeed = 800;
		WireRound(om);
		WireLobby(om);
		WireShop(om);
		WireCloset(om);
		WireStage(om);
		WireOptions(om);
		WireServices(om);
		om.gameObject.SetActive(true);
	}
}
