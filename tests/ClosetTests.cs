/*
 * Drives the lobby's closet, mission and interior screens end to end inside Sandbox.Run: each test
 * boots to the lobby, gives items through the player's common info, calls the same button handlers
 * a tap would, then steps the engine with Engine.RunFrames or RunSeconds so popups open and
 * effects finish. The helpers at the top reach shared state: the common info, the mission table
 * and scene objects found by type. Each test ends by asserting Engine.Errors is empty, so any
 * Debug.LogError or LogException during the run fails it. The last test runs two sandboxes on one
 * data folder to check that owned and equipped items survive a quit and a fresh boot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Missions, the closet and the interiors, booted through the start's builders.</summary>
public class ClosetTests
{
	static UserData.CommonInfo Info { get { return DataManager.GetData.commonInfo; } }
	static TableContext_Mission Missions { get { return MonoSingleton<TableManager>.Instance.mission_table; } }
	/// <summary>
	/// Single throws when FindObjectsOfType returns none or more than one, so a missing or
	/// duplicated screen fails the test at this call.
	/// </summary>
	static T One<T>() where T : Object { return Object.FindObjectsOfType<T>().Single(); }

	[Fact]
	public void ClosetListsOwnedFirstEquipsAnOwnedOneHintsALockedOneAndCloses()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var tables = MonoSingleton<TableManager>.Instance;
			// Owning cloth_list[2] and this hat makes them the owned entries that must be listed
			// first; the asserts below expect the dress icon "Icon_Shop_Closet_003" and the hat at
			// index 0.
			Info.Take_Cloth(tables.cloth_table.cloth_list[2]);
			Info.Take_Skin(tables.item_table.item_list.Find(i => i.icon_name == "Icon_Shop_Hat_001"));
			// A round has ended once: its toilet scene is there, as BGManager adds it.
			NGUITools.AddChild(new GameObject("Toilet"), Resources.Load("Prefabs/BGObject") as GameObject);
			UI_Lobby.inst.OnClickButton_Hat();
			// Five frames let the popup open and its grids fill before their children are counted.
			Engine.RunFrames(5);
			var skins = SkinManager.Instance;
			Assert.True(UI_Lobby.inst.SkinPopup.activeInHierarchy);
			Assert.False(Panel_UI.inst.Label_Start.gameObject.activeSelf);
			var dresses = skins.CostumeObject.GetComponentsInChildren<Grid_SkinItem>();
			var heads = skins.HeadObject.GetComponentsInChildren<Grid_SkinItem>();
			// One grid entry per table row, owned or not; only the lock overlay tells them apart.
			Assert.Equal(tables.cloth_table.cloth_list.Count, dresses.Length);
			Assert.Equal(tables.item_table.item_list.Count, heads.Length);
			Assert.Equal("Icon_Shop_Closet_003", dresses[0].SpriteName);
			Assert.Equal("Icon_Shop_Hat_001", heads[0].SpriteName);
			Assert.False(dresses[0].imgLock.activeSelf);
			Assert.True(dresses.Last().imgLock.activeSelf);

			dresses[0].OnClick_Button();
			Assert.Equal("Icon_Shop_Closet_003", Info.ApplyDress);
			Assert.True(dresses[0].useItem.activeSelf);
			Assert.True(EventSingleton<Player>.Instance.PlayerSpine2.activeSelf);
			Assert.True(One<SpinePlayer>().Player2.activeSelf);
			Assert.True(One<Toilet>().Player2.activeSelf);
			// The equipped dress must reach all three rigs: the lobby SpinePlayer, the Player
			// singleton and the Toilet copy added above.
			var rigs = new[] { One<SpinePlayer>().Player2, EventSingleton<Player>.Instance.PlayerSpine2, One<Toilet>().Player2 }.Select(r => r.GetComponent<PlayerSkin>()).ToArray();
			Assert.All(rigs, s => Assert.Equal(tables.cloth_table.cloth_list[2].skin_name, s.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.Skin.Name));
			heads[0].OnClick_Button();
			Assert.Equal("Icon_Shop_Hat_001", Info.ApplyEtc);
			Assert.True(One<Icon_Equip>().img_Hat.gameObject.activeSelf);
			Assert.All(rigs, s => Assert.True(s.img_HatSkin.enabled && s.img_HatSkin.spriteName == "Icon_Shop_Hat_001"));

			// The last hat is expected to be locked: tapping it opens the need and box panels and
			// leaves the equipped hat as it was.
			heads.Last().OnClick_Button();
			Assert.True(UI_Lobby.inst.uiSkinNeed.activeSelf);
			Assert.True(UI_Lobby.inst.uiSkinBox.activeSelf);
			Assert.Equal("Icon_Shop_Hat_001", Info.ApplyEtc);

			skins.OnClickButton_Close();
			Assert.False(UI_Lobby.inst.SkinPopup.activeSelf);
			Assert.True(Panel_UI.inst.Label_Start.gameObject.activeSelf);
			Assert.Empty(Engine.Errors);
		});
	}
	/// <summary>
	/// Two frames pass before the popup exists for One to find.
	/// </summary>
	static Lobby_Popup_Mission OpenMissions()
	{
		UI_Lobby.inst.OnClickButton_Mission();
		Engine.RunFrames(2);
		return One<Lobby_Popup_Mission>();
	}

	/// <summary>
	/// Reflection picks the UI_LobbyUI field named after the reward type plus "List" and indexes it
	/// by the reward's 1-based name, so a Cup reward with name 2 gives CupList[1].
	/// </summary>
	static GameObject RoomItem(TableContext_Mission.Reward_Node r)
	{
		var list = (System.Collections.Generic.List<GameObject>)typeof(UI_LobbyUI).GetField(r.type + "List").GetValue(One<UI_LobbyUI>());
		return list[r.name - 1];
	}

	/// <summary>
	/// Opens the interior screen, then the menu tab of the given type, two frames each, and returns
	/// that tab's slots in grid order.
	/// </summary>
	static Grid_InteriorSlot[] OpenInteriorMenu(InteriorType type)
	{
		UI_Lobby.inst.OnClickButton_Interior();
		Engine.RunFrames(2);
		Object.FindObjectsOfType<Grid_InteriorMenu>().Single(m => m.m_Type == type).OnClickButton_Menu();
		Engine.RunFrames(2);
		return One<InteriorManager>().GridObject.GetComponentsInChildren<Grid_InteriorSlot>();
	}

	/// <summary>
	/// The first reward with that image, or null when none has it.
	/// </summary>
	static TableContext_Mission.Reward_Node Reward(string image) { return Missions.reward_list.Find(r => r.image == image); }

	[Fact]
	public void AClearedMissionPaysAndEquipsItsInteriorAndSetsTheNext()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var first = Info.tmpMission;
			var reward = Info.missionRewardItem;
			// Only one mission icon shows: the one at the reward type's index plus one.
			Assert.Single(UI_Lobby.inst.missionIcon, i => i.gameObject.activeSelf);
			Assert.True(UI_Lobby.inst.missionIcon[(int)reward.type + 1].gameObject.activeSelf);
			var popup = OpenMissions();
			// "0/1" is no progress towards a goal of one.
			Assert.Equal("0/1", popup.Label_Num.text);
			Assert.NotEmpty(popup.Label_Description.text);
			Assert.True(popup.RewardList[(int)reward.type].gameObject.activeSelf);
			// A round ends, as InGame_Result reports it.
			Info.UpdateMission(TableContext_Mission.Mission_Node.MissionType.gameplay, 1);
			popup.OnClickButton_OK();
			Engine.RunFrames(2);
			Assert.Contains(Info.haveInteriorList, r => r.image == reward.image);
			Assert.Equal(reward.image, Info.Get_InteriorInfo(reward.type).image);
			Assert.True(RoomItem(reward).activeSelf);
			Assert.NotEmpty(Object.FindObjectsOfType<InteriorEffect>());
			// The interior effect is gone within one second.
			Engine.RunSeconds(1);
			Assert.Empty(Object.FindObjectsOfType<InteriorEffect>());
			// Clearing picks a new mission and reward and sets progress back to 0.
			Assert.NotSame(first, Info.tmpMission);
			Assert.Equal(0, Info.curMissionValue);
			Assert.NotSame(reward, Info.missionRewardItem);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void InteriorsListOwnedFirstEquipAnOwnedSlotAndGoHomeAndShare()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var cup = Reward("Icon_interior_04Cup_002");
			// Only this cup is owned, so slot 0 is unlocked and slot 1 locked.
			Info.haveInteriorList.Add(cup);
			var slots = OpenInteriorMenu(InteriorType.Cup);
			Assert.True(ObjectManager.inst.Interior.activeSelf);
			Assert.Equal(new[] { false, true }, slots.Select(s => s.LockObject.activeSelf));
			// The locked Cup 1 shares its number with the owned Background 1: it stays locked.
			slots[1].OnClickButton_Slot();
			Assert.Null(Info.Get_InteriorInfo(InteriorType.Cup));
			slots[0].OnClickButton_Slot();
			Assert.Equal(cup.image, Info.Get_InteriorInfo(InteriorType.Cup).image);
			// A 3.0% bonus on 100 added points makes lastScore 103.
			Assert.Equal("3.0%", One<InteriorManager>().Label_Bonus_num.text);
			Assert.True(slots[0].SelectObject.activeSelf);
			Assert.True(RoomItem(cup).activeSelf);
			Info.InGameAddScore(100);
			Assert.Equal(103, Info.lastScore);

			One<InteriorManager>().OnClickButton_Share();
			// Three seconds cover the capture and the share; the share's third entry is the
			// screenshot path.
			Engine.RunSeconds(3);
			Assert.EndsWith("ScreenShot.png", SocialConnector.SocialConnector.Shares.Single()[2]);
			Assert.True(ObjectManager.inst.Interior.activeSelf);
			One<InteriorManager>().OnClickButton_Home();
			Assert.False(ObjectManager.inst.Interior.activeSelf);
			Assert.Empty(Engine.Errors);
		});
	}
	[Fact]
	public void MissionProgressCountsPerTypeAndTheRewardIsAnUnownedInteriorElseMoney()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Assert.DoesNotContain(Info.haveInteriorList, r => r.image == Info.missionRewardItem.image);
			// Sets the mission by idx, restarts it with SettingMissionEnd(true), feeds each value
			// as that mission's type, sends int.MaxValue as score and returns CheckMission's
			// verdict.
			System.Func<int, int[], bool> play = (idx, data) =>
			{
				Info.tmpMission = Missions.mission_list.Find(m => m.idx == idx);
				Info.SettingMissionEnd(true);
				foreach (var d in data) Info.UpdateMission(Info.tmpMission.type, d);
				Info.UpdateMission(TableContext_Mission.Mission_Node.MissionType.score, int.MaxValue);
				return Info.CheckMission();
			};
			Assert.False(play(7, new[] { 2, 4 }));   // combo 3: only that combo counts
			Assert.True(play(7, new[] { 3 }));
			Assert.False(play(4, new[] { 9 }));      // pills 10 or more
			Assert.True(play(4, new[] { 12 }));
			Assert.False(play(2, new[] { 4, 5 }));   // deliver 10 in sum
			Assert.True(play(2, new[] { 4, 7 }));
			// Mission 2's sum 4 + 7 = 11 reads as 10: progress is held at the goal.
			Assert.Equal(10, Info.curMissionValue);
			Assert.False(play(3, new[] { 1, 1 }));   // three rounds
			Assert.True(play(3, new[] { 1, 1, 1 }));

			// Every interior of the difficulty owned: the reward is its money, paid by the coin effect.
			Info.haveInteriorList.AddRange(Missions.reward_list.Where(r => r.difficulty == 0));
			Info.tmpMission = Missions.mission_list[0];
			Info.SettingMissionEnd(false);
			Assert.Null(Info.missionRewardItem);
			Assert.Equal(500, Info.missionRewardGold.money);
			var popup = OpenMissions();
			Assert.True(popup.GoldObject.activeSelf);
			Info.UpdateMission(Info.tmpMission.type, 1);
			double coin = Info.coin;
			popup.OnClickButton_OK();
			Engine.RunSeconds(3);
			// The coin effect runs for up to three seconds; the range 500 to 600 leaves room for
			// more than the reward alone.
			Assert.InRange(Info.coin - coin, 500, 600);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void OwnedAndEquippedItemsStayOwnedAndEquippedAfterAReload()
	{
		// Both runs use this folder, so the second boot reads what the first left there.
		var folder = Sandbox.NewDataFolder();
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Info.Take_Cloth(MonoSingleton<TableManager>.Instance.cloth_table.cloth_list[2]);
			UI_Lobby.inst.OnClickButton_Hat();
			Engine.RunFrames(2);
			SkinManager.Instance.CostumeObject.GetComponentsInChildren<Grid_SkinItem>()[0].OnClick_Button();
			SkinManager.Instance.OnClickButton_Close();
			Info.haveInteriorList.Add(Reward("Icon_interior_04Cup_002"));
			OpenInteriorMenu(InteriorType.Cup)[0].OnClickButton_Slot();
			One<InteriorManager>().OnClickButton_Home();
			// The first run ends as the app would close; the second must then find the saved
			// state.
			Engine.Quit();
		}, folder);
		Sandbox.Run(() =>
		{
			Boot.Start();
			// RunUntil gives false if the lobby never shows; the 30 frames after it let start-up
			// finish before state is read.
			Assert.True(Engine.RunUntil(() => UI_Lobby.inst != null && UI_Lobby.inst.gameObject.activeInHierarchy));
			Engine.RunFrames(30);
			Assert.Equal("Icon_Shop_Closet_003", Info.ApplyDress);
			Assert.True(EventSingleton<Player>.Instance.PlayerSpine2.activeSelf);
			UI_Lobby.inst.OnClickButton_Hat();
			Engine.RunFrames(2);
			var dress = SkinManager.Instance.CostumeObject.GetComponentsInChildren<Grid_SkinItem>()[0];
			Assert.Equal("Icon_Shop_Closet_003", dress.SpriteName);
			Assert.True(dress.useItem.activeSelf);
			SkinManager.Instance.OnClickButton_Close();

			var slots = OpenInteriorMenu(InteriorType.Cup);
			Assert.True(slots[0].SelectObject.activeSelf);
			Assert.True(RoomItem(Reward("Icon_interior_04Cup_002")).activeSelf);
			// Slot 1 is locked in this run too, so the equipped cup stays.
			slots[1].OnClickButton_Slot();
			Assert.Equal("Icon_interior_04Cup_002", Info.Get_InteriorInfo(InteriorType.Cup).image);
			// Tapping the equipped cup again takes it off.
			slots[0].OnClickButton_Slot();
			Assert.Null(Info.Get_InteriorInfo(InteriorType.Cup));
			Assert.Empty(Engine.Errors);
		}, folder);
	}
}
