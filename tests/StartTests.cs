/*
 * Boots the game with the start helpers and checks the first launch with its intro and loaded
 * tables, a save carried to the next launch through a shared data folder, and an unreadable save
 * being replaced by a new game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, and save and load, booted through the start's builders.</summary>
public class StartTests
{
	[Fact]
	public void FirstStartPlaysTheIntroAndOpensTheLobbyWithEveryTable()
	{
		Sandbox.Run(() =>
		{
			Boot.Start();
			Assert.True(Engine.RunUntil(() => ObjectManager.inst != null && ObjectManager.inst.introMgr.gameObject.activeInHierarchy));
			// By the time the intro is active, all 17 asset bundle table entries and the city
			// table are loaded, and the lobby is still hidden.
			Assert.Equal(17, MonoSingleton<AssetBundleManager>.Instance.assetBundleTableDict.Count);
			Assert.NotEmpty(MonoSingleton<TableManager>.Instance.city_table.city);
			Assert.False(UI_Lobby.inst.gameObject.activeInHierarchy);
			Boot.ThroughIntro();
			Assert.Equal("MainScene", Engine.ActiveScene);
			Assert.True(ObjectManager.inst.hasIntro.value);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void QuitSavesAndTheNextStartRestoresWithoutTheIntro()
	{
		var folder = Sandbox.NewDataFolder();
		var saved = (double[])Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var info = DataManager.GetData.commonInfo;
			info.UpdateCoin(1234);
			info.UpdateCityFood(42);
			Engine.Quit();
			Sandbox.Result(new[] { info.coin, info.curcityIndex, info.citiesFood[info.curcityIndex] });
		}, folder);
		var loaded = (double[])Sandbox.Run(() =>
		{
			Boot.Start();
			Assert.True(Engine.RunUntil(() => UI_Lobby.inst != null && UI_Lobby.inst.gameObject.activeInHierarchy));
			var info = DataManager.GetData.commonInfo;
			Sandbox.Result(new[] { info.coin, info.curcityIndex, info.citiesFood[info.curcityIndex] });
		}, folder);
		// The loaded coin total may be up to 1000 above the saved one but never below it, while
		// the city and its food must match exactly.
		Assert.True(saved[0] >= 1234);
		Assert.Equal(saved[1], loaded[1]);
		Assert.Equal(saved[2], loaded[2]);
		Assert.InRange(loaded[0], saved[0], saved[0] + 1000);
	}

	[Fact]
	public void ASaveThatCannotBeDecryptedStartsANewGame()
	{
		Sandbox.Run(() =>
		{
			// An unreadable string stored under the save key must lead to a new game.
			PlayerPrefs.SetString(PlayerPrefsKey.UserData.ToString(), "not a save");
			PlayerPrefs.Save();
			Boot.ToLobby();
			Assert.Equal(0, DataManager.GetData.commonInfo.InGamePlayEndNum);
			Engine.Quit();
			// Quitting writes a fresh save over the unreadable string.
			Assert.NotEqual("not a save", PlayerPrefs.GetString(PlayerPrefsKey.UserData.ToString()));
		});
	}
}
