using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The round's NPC hits, the Continue and Fishing gauges, and a second round after a bonus round.</summary>
public partial class RoundTests
{
	/// <summary>Taps n times, one a frame, from the given fill on, and waits for the gauge's grade.</summary>
	static GaugeState Taps(int n, float at)
	{
		for (int i = 0; i < n; i++) Tap(at);
		Assert.True(Engine.RunUntil(() => !Gauging(), 60 * 10));
		return P.m_GaugeState;
	}

	/// <summary>A round whose every gauge is of the given type (the game's testGauge debug flag).</summary>
	static void GaugeRound(Player.TYPE type)
	{
		ToLobby();
		EventSingleton<GameManager>.Instance.testGauge = true;
		EventSingleton<GameManager>.Instance.testGaugeType = type;
		StartRound();
	}

	/// <summary>How many times the player's rig runs its completion handler per animation end.</summary>
	static int CompleteHandlers()
	{
		var state = P.PlayerSpine1.GetComponent<Spine.Unity.SkeletonAnimation>().state;
		var d = (System.Delegate)typeof(Spine.AnimationState).GetField("Complete", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(state);
		return d.GetInvocationList().Count(h => h.Method.Name == "OnComplete");
	}

	static int Kills { get { var d = DataManager.GetData.achievementInfo.achievementData; return d.ContainsKey(AchievementType.KILL) ? d[AchievementType.KILL].value1 : 0; } }

	[Fact]
	public void AnNPCTheRunnerHitsPaysItsGoldCountsAKillAndComesBackFurtherOn()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			StartRound();
			Assert.True(Engine.RunUntil(Gauging, 60 * 10));
			var npcs = Object.FindObjectsOfType<Character>().OrderBy(c => c.Parent_Character.localPosition.x).ToArray();
			Assert.Equal(3, npcs.Length);
			var first = npcs[0];
			int coins = C.lastCoin;
			first.SendMessage("OnTriggerEnter", P.GetComponent<Collider>()); // where the physics would
			Assert.Equal(CharaState.NotClash, first.State);
			Assert.Equal(coins + (int)C.GetCurrCityTable().npc_gold * (int)C.GetCurrCityTable().gold_boost, C.lastCoin);
			Assert.Equal(1, Kills);
			first.SendMessage("OnTriggerEnter", P.GetComponent<Collider>());
			Assert.Equal(1, Kills);
			// It falls off the road, as gravity would take it, and is set behind the last NPC.
			first.transform.localPosition = new Vector3(0, -400, 0);
			Engine.RunFrames(2);
			Assert.True(first.gameObject.activeInHierarchy);
			Assert.Equal(CharaState.Ready, first.State);
			Assert.True(first.Parent_Character.localPosition.x > npcs[2].Parent_Character.localPosition.x);
			Assert.Equal(Quaternion.identity, first.Parent_Character.localRotation);
			Assert.Same(npcs[1].Parent_Character.gameObject, EventSingleton<CharacterManager>.Instance.GetCurrentNPC());
			first.SendMessage("OnTriggerEnter", P.GetComponent<Collider>());
			Assert.Equal(2, Kills);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void ContinueIsGradedByTheFillItsTapsReachAndFishingByTheFillLeftInItsWindow()
	{
		Sandbox.Run(() =>
		{
			GaugeRound(Player.TYPE.Continue);
			Assert.Equal(GaugeState.INSANE, Taps(10, 0.3f));
			Assert.Equal(GaugeState.PERFECT, Taps(9, 0.3f));
			Assert.Empty(Engine.Errors);
		});
		Sandbox.Run(() =>
		{
			GaugeRound(Player.TYPE.Fishing);
			Assert.Equal(GaugeState.INSANE, Taps(10, 0.9f));
			Assert.Equal(GaugeState.GREAT, Taps(15, 0.9f));
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void TheRoundAfterABonusRoundScoresAgain()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			C.UpdateInterior(InteriorType.Desk, MonoSingleton<TableManager>.Instance.mission_table.reward_list.First(r => r.type == InteriorType.Desk && r.bonus_score > 0));
			ClearRound();
			Assert.True(Panel_UI.inst.uiBonus.activeSelf);
			Assert.True(Engine.RunUntil(() => InGame_Result.inst.btn_Like.gameObject.activeSelf, 60 * 20));
			InGame_Result.inst.OnClickButton_PlayTouch();
			Engine.RunFrames(2);
			StartRound();
			Tap(0.95f);
			Engine.RunFrames(60);
			Assert.True(BGManager.Instance.m_Score > 0);
			Assert.Equal(1, CompleteHandlers());   // the lobby, ready and run animations add it once
			Assert.Empty(Engine.Errors);
		});
	}
}
