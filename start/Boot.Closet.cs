using System.Linq;
using Spine.Unity;
using UnityEngine;

/// <summary>Closet, missions and interiors: the skin popup's SkinManager, the lobby's dressed
/// character and equip icon, the mission popup's reward icons, the office room and the interior screen.</summary>
public static partial class Boot
{
	static partial void WireCloset(ObjectManager om)
	{
		var lobby = om.Lobby.GetComponent<UI_Lobby>();
		// The skin popup: two grids in a scroll view that holds no SpringPanel until one is begun.
		var skins = Make<SkinManager>("SkinManager", lobby.SkinPopup.transform);
		Object.DestroyImmediate(skins.ScrollView);
		skins.ScrollView = Child(skins.transform, "ScrollView");
		skins.HeadObject.AddComponent<UIGrid>();
		skins.CostumeObject.AddComponent<UIGrid>();
		skins.gameObject.SetActive(true);
		var spine = Make<SpinePlayer>("SpinePlayer", om.Lobby.transform);
		Make<Icon_Equip>("Icon_Equip", om.Lobby.transform).gameObject.SetActive(true);
		// The toilet scene a round ends on (BGManager adds Prefabs/BGObject) holds Toilet.
		Engine.PrefabClasses["BGObject"] = "Toilet";
		var toilet = ((GameObject)Resources.Load("Prefabs/BGObject")).GetComponent<Toilet>();
		// ... with the reward box a round ends on: a tappable button (its collider) and its sprite.
		var box = Child(toilet.transform, "Button_Box");
		box.AddComponent<BoxCollider>();
		box.AddComponent<UISprite>();
		// Each character rig the player sees, in the lobby, the round and the toilet, wears the skin: PlayerSkin on its SkeletonAnimation.
		var player = Object.FindObjectOfType<Player>();
		foreach (var rig in new[] { spine.Player1, spine.Player2, player.PlayerSpine1, player.PlayerSpine2, toilet.Player1, toilet.Player2 })
		{
			rig.AddComponent<SkeletonAnimation>();
			rig.AddComponent<PlayerSkin>();
		}
		// PaymentManager (kept from the title) clears the hair of the lobby's two rigs.
		var payment = MonoSingleton<PaymentManager>.Instance;
		Object.DestroyImmediate(payment.playerSkin1.gameObject);
		Object.DestroyImmediate(payment.playerSkin2.gameObject);
		payment.playerSkin1 = spine.Player1.GetComponent<PlayerSkin>();
		payment.playerSkin2 = spine.Player2.GetComponent<PlayerSkin>();
		spine.gameObject.SetActive(true);

		// Mission popup: one reward icon per interior type, indexed by the type.
		var mission = (GameObject)Resources.Load(NJUtil.GetPrefab_Path(PrefabName.Lobby_Popup_Mission));
		Items(mission.GetComponent<Lobby_Popup_Mission>(), "RewardList", (int)InteriorType.NONE);

		// The office room: one item (and unlock effect) per reward of each type, by its number.
		var room = Make<UI_LobbyUI>("LobbyUI", om.Lobby.transform);
		var rewards = MonoSingleton<TableManager>.Instance.mission_table.reward_list;
		for (var t = InteriorType.Background; t < InteriorType.NONE; t++)
		{
			var type = t;
			int n = rewards.Where(r => r.type == type).Max(r => r.name);
			Items(room, t + "List", n);
			if (t != InteriorType.Background) Items(room, "Fx_" + t + "List", n);
		}
		room.gameObject.SetActive(true);
		om.Window.AddComponent<Window>();

		// The interior screen: InteriorManager and a menu button per interior type.
		om.Interior.AddComponent<InteriorManager>();
		for (var t = InteriorType.Background; t < InteriorType.NONE; t++)
		{
			var menu = Make<Grid_InteriorMenu>("Menu_" + t, om.Interior.transform);
			menu.m_Type = t;
			menu.gameObject.SetActive(true);
		}
	}
}
