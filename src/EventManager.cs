/*
 * Sorts reward table entries into three pools by reward_index in Start, then runs the end-of-game
 * reward box. A click on the box, accepted only while the result screen is shown, either offers a
 * skin or picks the next reward from the pools in a rotation kept in commonInfo.LastRewardType.
 * The other methods send game events through NJUtil.SendGameEvent, some after a delay in
 * coroutines on this object. Start needs TableManager's reward table already loaded, and the pools
 * are filled only that once.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class EventManager : MonoSingleton<EventManager>
{
	/// <summary>
	/// Holds the reward picked by the last SettingReward call; OnClickButton_SkinBox reads its
	/// reward_name right after setting it to choose the popup.
	/// </summary>
	public TableContext_Reward.Reward_Node tmpRewardData;
	/// <summary>
	/// Filled in Start from entries whose reward_index is 1, 2 or 3; an entry with any other index
	/// goes into none of the pools.
	/// </summary>
	private List<TableContext_Reward.Reward_Node> First_List = new List<TableContext_Reward.Reward_Node>();
	private List<TableContext_Reward.Reward_Node> Second_List = new List<TableContext_Reward.Reward_Node>();
	private List<TableContext_Reward.Reward_Node> Third_List = new List<TableContext_Reward.Reward_Node>();
	private void Start()
	{
		for (int i = 0; i < MonoSingleton<TableManager>.Instance.reward_table.reward_list.Count; i++)
		{
			if (MonoSingleton<TableManager>.Instance.reward_table.reward_list[i].reward_index == 1)
			{
				First_List.Add(MonoSingleton<TableManager>.Instance.reward_table.reward_list[i]);
			}
			else if (MonoSingleton<TableManager>.Instance.reward_table.reward_list[i].reward_index == 2)
			{
				Second_List.Add(MonoSingleton<TableManager>.Instance.reward_table.reward_list[i]);
			}
			else if (MonoSingleton<TableManager>.Instance.reward_table.reward_list[i].reward_index == 3)
			{
				Third_List.Add(MonoSingleton<TableManager>.Instance.reward_table.reward_list[i]);
			}
		}
	}

	public void SendEvent_Hitsound()
	{
		// Integer Random.Range excludes the upper bound, so rand is 0 to 3 and each hit sound has
		// a one in four chance.
		int rand = UnityEngine.Random.Range(0, 4);
		if (rand == 0)
		{
			NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_001");
		}
		else if (rand == 1)
		{
			NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_002");
		}
		else if (rand == 2)
		{
			NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_003");
		}
		else
		{
			NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_004");
		}
	}
	public void SendEvent_Sound()
	{
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "close_the_door");
	}
	public void SendEvent_GameEnd()
	{
		NJUtil.SendGameEvent(GameEventType.GameEnd, null);
	}
	public void SendEvent_GameEndAfter()
	{
		NJUtil.SendGameEvent(GameEventType.GameEndAfter, null);
	}
	public void SendEvent_Touch()
	{
		EventSingleton<TouchController>.Instance.Touch_All();
	}
	public void SendEvent_ScreenShot()
	{
		// rand is 0 or 1, so about half the calls capture a screenshot and the rest do nothing.
		int rand = UnityEngine.Random.Range(0, 2);
		if (rand == 0)
		{
			StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png", null));
		}
	}
	public void OnTouch_Tutorial()
	{
		if (TutorialManager2.Use())
		{
			return;
		}
	}
	public void SendEvent_DelayEvent(float _time, GameEventType _event)
	{
		StartCoroutine(DelayEvent(_time, _event));
	}
	IEnumerator DelayEvent(float _time, GameEventType _event)
	{
		yield return new WaitForSeconds(_time);
		NJUtil.SendGameEvent(_event, null);
	}
	public void SendEvent_DelayEvent(float _time, GameEventType _event, params object[] in_objectArray)
	{
		StartCoroutine(DelayEvent(_time, _event, in_objectArray));
	}
	IEnumerator DelayEvent(float _time, GameEventType _event, params object[] in_objectArray)
	{
		yield return new WaitForSeconds(_time);
		NJUtil.SendGameEvent(_event, null, in_objectArray);
	}
	// 상자클릭해서 깨질때
	public void OnClickButton_SkinBox()
	{
		// Ignores clicks unless the result screen exists and is active.
		if (InGame_Result.inst == null || !InGame_Result.inst.gameObject.activeSelf)
			return;
		if (TutorialManager2.Use())
		{
			TutorialManager2.Instance.RELEASE_Result();
		}
		// Clearing isLastReward makes the reward a one-time grant, so a second click on the same
		// result gets no further than the tutorial release.
		if (DataManager.GetData.commonInfo.isLastReward)
		{
			DataManager.GetData.commonInfo.isLastReward = false;
			// GiveSkinInfo is cleared here, so a non-null value tested below was set during this
			// block; if neither branch sets it, the pooled reward path runs.
			DataManager.GetData.commonInfo.GiveSkinInfo = null;
			if (DataManager.GetData.commonInfo.Get_CityCostume() > 0)
			{
				DataManager.GetData.commonInfo.Update_CityCostume(0);
				DataManager.GetData.commonInfo.GET_BuySkinindex();
			}
			else if (DataManager.GetData.commonInfo.InGamePlaySuccNum == 1)
			{
				DataManager.GetData.commonInfo.GET_BuySkinindex();
			}
			InGame_Popup_ImportCall.UseOK = false;
			if (DataManager.GetData.commonInfo.GiveSkinInfo != null)
			{
				string buyicon = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
				// UseOK turns on only when the skin's icon name contains one of these four
				// substrings, for example an icon named with Hat; any other skin, or no skin,
				// leaves it false.
				if (buyicon.Contains("Hair") || buyicon.Contains("Hat") || buyicon.Contains("Mustache") || buyicon.Contains("Glass"))
					InGame_Popup_ImportCall.UseOK = true;
			}
			NJUtil.SendGameEvent(GameEventType.Open_RewardBox, null);
			NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Popup_ImportCall);
			if (DataManager.GetData.commonInfo.GiveSkinInfo != null)
			{
				NJUtil.SendGameEvent(GameEventType.ChangePOPUP, null, ImportantCallType.BUY_SKIN);
			}
			else
			{
				SettingReward();
				if (tmpRewardData.reward_name == RewardAdsName.doublereward)
					NJUtil.SendGameEvent(GameEventType.ChangePOPUP, null, ImportantCallType.DOUBLE_REWARD);
				else if (tmpRewardData.reward_name == RewardAdsName.tentimes)
					NJUtil.SendGameEvent(GameEventType.ChangePOPUP, null, ImportantCallType.INCOME5);
			}
		}
	}
	/// <summary>
	/// Steps LastRewardType 0 to 1 to 2 and back to 0, drawing uniformly from First_List,
	/// Second_List and Third_List in turn; with a stored 1 it writes 2 and picks from Second_List.
	/// The matching pool needs at least one entry, and a value outside 0 to 2 leaves tmpRewardData
	/// unchanged.
	/// </summary>
	private void SettingReward()
	{
		if (DataManager.GetData.commonInfo.LastRewardType == 0)
		{
			DataManager.GetData.commonInfo.LastRewardType = 1;
			int rand = UnityEngine.Random.Range(0, First_List.Count);
			tmpRewardData = First_List[rand];
		}
		else if (DataManager.GetData.commonInfo.LastRewardType == 1)
		{
			DataManager.GetData.commonInfo.LastRewardType = 2;
			int rand = UnityEngine.Random.Range(0, Second_List.Count);
			tmpRewardData = Second_List[rand];
		}
		else if (DataManager.GetData.commonInfo.LastRewardType == 2)
		{
			DataManager.GetData.commonInfo.LastRewardType = 0;
			int rand = UnityEngine.Random.Range(0, Third_List.Count);
			tmpRewardData = Third_List[rand];
		}
	}
	public void OnClick_GameResume()
	{
		NJUtil.SendGameEvent(GameEventType.InGameResume, null);
	}
}
