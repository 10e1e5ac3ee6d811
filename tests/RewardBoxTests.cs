using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The reward box's important-call states and their ad grants; the lost-poop path on a fresh install.</summary>
public class RewardBoxTests
{
	static UserData.CommonInfo C { get { return DataManager.GetData.commonInfo; } }
	static EventManager Events { get { return MonoSingleton<EventManager>.Instance; } }
	static InGame_Popup_ImportCall Call { get { return UIController.GetUIObject(PrefabName.InGame_Popup_ImportCall).GetComponent<InGame_Popup_ImportCall>(); } }

	static bool CallOpen() { var ui = UIController.GetUIObject(PrefabName.InGame_Popup_ImportCall); return ui != null && ui.activeSelf; }

	/// <summary>A round of insane taps to the toilet, until the result has counted its coins.</summary>
	internal static void ClearRound()
	{
		RoundTests.ClearRound();
		Assert.True(Engine.RunUntil(() => InGame_Result.inst.btn_Like.gameObject.activeInHierarchy, 60 * 30));
	}

	/// <summary>Seeds the random draw so the reward box's next pick from its two-row list is the given row.</summary>
	static void NextPick(int row)
	{
		int seed = 0;
		while (new System.Random(seed).Next(0, 2) != row) seed++;
		UnityEngine.Random.InitState(seed);
	}

	static void AssertAbout(DateTime at, double minutes)
	{
		Assert.InRange((at - NJUtil.GetTime()).TotalMinutes, minutes - 1, minutes);
	}

	[Fact]
	public void EachImportantCallStateGrantsWhatItsAdPromises()
	{
		var folder = Sandbox.NewDataFolder();
		Sandbox.Run(() =>
		{
			RoundTests.ToLobby();
			foreach (var s in MonoSingleton<TableManager>.Instance.item_table.item_list.Where(s => s.skin_index < 302006)) C.Take_Skin(s);
			Engine.Quit();
		}, folder);
		Sandbox.Run(() =>
		{
			RoundTests.ToLobby();
			C.GameEndTime = C.GameEndTime.AddMinutes(-1);   // back after a minute: the first return to the lobby offers the welcome gold
			Assert.Equal(5, C.GetSkinList.Count);
			// INCOME2 (the stage map's x2): the ad starts the double income and the call counts it down.
			UI_Lobby.inst.OnClickButton_Stage();
			Engine.RunFrames(10);
			var map = UIController.GetUIObject(PrefabName.StageMap).GetComponent<StageMap>();
			map.OnClickButton_x2();
			Assert.True(Call.Button_Watch.activeSelf);
			Call.OnClickButton_AD();
			AssertAbout(C.InCome2Time, CommonInfo.INCOME2TIME);
			Assert.False(Call.Button_Watch.activeSelf);
			Engine.RunSeconds(2.5f);
			Assert.StartsWith("03H 59M", Call.Label_Gold2_Description.text);
			Call.OnClickButton_Close();

			// BUY_DRESS (the map's dress offer): the ad gives the dress.
			var stage = MonoSingleton<StageManager>.Instance.StageList[0].GetComponent<Grid_Stage>();
			var dress = C.GET_ClothData(stage.CategoryIndex);
			stage.OnClickButton_BuyCloth();
			Assert.True(Call.img_Closet.gameObject.activeSelf);
			Call.OnClickButton_AD();
			Assert.Contains(C.haveClothList, c => c.skin_index == dress.skin_index);
			Call.OnClickButton_AD();
			Assert.False(CallOpen());
			map.OnClickButton_Close();

			// BUY_SKIN: the first won round offers the one skin not owned before the reload.
			ClearRound();
			Events.OnClickButton_SkinBox();
			Assert.Equal(302006, C.GiveSkinInfo.skin_index);
			Call.OnClickButton_AD();
			Assert.Equal(6, C.GetSkinList.Count);
			Call.OnClickButton_AD();
			InGame_Result.inst.OnClickButton_PlayTouch();
			Engine.RunFrames(2);
			Sandbox.Popup<Lobby_Popup_Welcome>(PrefabName.Lobby_Popup_Welcome).OnClickButton_OK();
			Engine.RunSeconds(2);
			Sandbox.Popup<Popup_AD>(PrefabName.Popup_AD).OnClickButton_Close();   // the membership offer that follows it

			// DOUBLE_REWARD: later rounds draw from the reward table; the ad adds (value - 1) times the round's coins.
			ClearRound();
			double coin = C.coin;
			NextPick(0);
			Events.OnClickButton_SkinBox();
			Assert.Equal(RewardAdsName.doublereward, Events.tmpRewardData.reward_name);
			Assert.True(Call.Goldx2.activeSelf);
			int reward = (int)(C.SaveCoin * (Events.tmpRewardData.value - 1));
			Assert.True(reward > 0);
			Call.OnClickButton_AD();
			Assert.False(CallOpen());
			Assert.Equal(MonoSingleton<ConvertTool>.Instance.ConvertGold(reward), InGame_Result.inst.Label_Gold.text);
			// The count-in shows what is left of the reward: half of it after the first step.
			Assert.True(Engine.RunUntil(() => InGame_Result.inst.Label_Gold.text != MonoSingleton<ConvertTool>.Instance.ConvertGold(reward), 60));
			Assert.Equal(MonoSingleton<ConvertTool>.Instance.ConvertGold(reward - reward / 2), InGame_Result.inst.Label_Gold.text);
			Engine.RunSeconds(4);
			Assert.InRange(C.coin, coin + reward, coin + reward + C.GetAllCityGold() * 4 / 3600 + 1);   // and the city income of those seconds
			InGame_Result.inst.OnClickButton_PlayTouch();
			Engine.RunFrames(2);

			// INCOME5: the ad starts the ten-times income timer and closes the call.
			ClearRound();
			NextPick(1);
			Events.OnClickButton_SkinBox();
			Assert.True(Call.Goldx10.activeSelf);
			Assert.True(Call.Button_Watch.activeSelf);
			Call.OnClickButton_AD();
			AssertAbout(C.InCome10Time, CommonInfo.INCOME5TIME);
			Assert.False(CallOpen());
			Assert.Empty(Engine.Errors);
		}, folder);
	}

	[Fact]
	public void AFailWithTenPillsGoesThroughTheLostPoopToAResultWithAScreenshot()
	{
		Sandbox.Run(() =>
		{
			RoundTests.ToLobby();
			C.UpdateCityFood(20);
			RoundTests.StartRound();
			Assert.True(Engine.RunUntil(() => UIController.GetUIObject(PrefabName.InGame_Popup_LostPoop) != null, 60 * 30));
			UIController.GetUIObject(PrefabName.InGame_Popup_LostPoop).GetComponent<InGame_Popup_LostPoop>().OnClickButton_Close();
			Assert.True(Engine.RunUntil(() => InGame_Result.inst.btn_Like.gameObject.activeSelf, 60 * 20));
			Assert.NotNull(InGame_Result.inst.Screen_Texture.mainTexture);
			Assert.Empty(Engine.Errors);
		});
	}
}
