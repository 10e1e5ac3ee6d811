/*
 * Holds a player's saved progress in five nested sections: common game state, characters,
 * achievements, quests and ad-based currency. Each section is built from one table data object and
 * fills in starting values only when that argument is non-null. CommonInfo is the largest section.
 * It tracks coins, scores, boost items, owned cities, per-city dictionaries keyed by city_index,
 * interiors, cloths, skins, missions and ad alarms, and reads static rows through
 * MonoSingleton<TableManager>. Several methods reach other sections through DataManager.GetData
 * rather than their own instance. Changes are announced with NJUtil.SendGameEvent, and some
 * methods save at once with DataManager.SetUserData.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]

public class UserData
{

	/// <summary>
	/// Builds all five sections from the same table data. A null argument leaves each section with
	/// only its field initializers, so its collections start empty.
	/// </summary>
	public UserData(TableContext_Data table_data)
	{
		commonInfo = new CommonInfo(table_data);
		characterInfo = new CharacterInfo(table_data);
		achievementInfo = new AchievementInfo(table_data);
		questInfo = new QuestInfo(table_data);
		currencyInfo = new CurrencyInfo(table_data);
	}

	/// <summary>
	/// One instance of each section. CharacterInfo and QuestInfo call into commonInfo through
	/// DataManager.GetData, not through this object.
	/// </summary>
	public CommonInfo commonInfo;
	public CharacterInfo characterInfo;
	public AchievementInfo achievementInfo;
	public QuestInfo questInfo;
	public CurrencyInfo currencyInfo;

	/// <summary>
	/// 공통 데이터입니다.
	/// </summary>
	public class CommonInfo
	{
		/// <summary>
		/// The data argument is only tested for null. Every default below comes from TableManager
		/// tables, so those tables must already be loaded before a non-null call.
		/// </summary>
		public CommonInfo(TableContext_Data data)
		{
			if (data != null)
			{
				//최초 기본 설정 값
				m_LangType = Application.systemLanguage;

				// These flags start true here and are cleared as each part is finished;
				// CompleteTutorial clears only isTutorial.
				isViewIntro = true;
				isTutorial = true;
				isLobbyTutorial = true;
				isLobby2Tutorial = true;
				isInGameTutorial = true;
				isStageTutorial = true;

				Level = 1;
				nowIndex = 0;
				CurPositionIndex = 0;


				lastScore = 0;
				highScore = 0;

				ApplyDress = string.Empty;
				ApplyEtc = string.Empty;
				// Stamping the creation time means GET_WelcomTime and GET_WelcomTimeSec measure
				// from now on the first launch, giving zero idle income.
				GameEndTime = NJUtil.GetTime();

				//보유 도시 초기 데이타 세팅
				List<TableContext_City.City_Node> cityList = MonoSingleton<TableManager>.Instance.city_table.city;
				List<TableContext_City_Category.City_Category_Node> categoryList = MonoSingleton<TableManager>.Instance.city_category_table.city_category;
				// nowIndex is 0, so the first city row becomes the current city, the max city and
				// the only owned city. An empty city table throws here.
				curcityIndex = cityList[nowIndex].city_index;
				maxcityIndex = curcityIndex;
				ownedCityList.Clear();
				City_Category_List.Clear();

				ownedCityList.Add(cityList[nowIndex].city_index);

				//도시별 행복도 세팅
				for (int i = 0; i < cityList.Count; i++)
				{
					// Every row of the city table gets per-city entries, whether owned or not.
					// Later sums such as GET_AllCityHappyPoint and the colon maximum in
					// SettingAdReward therefore see unowned cities too.
					int index = MonoSingleton<TableManager>.Instance.city_table.city[i].city_index;
					// Starting with 0 points also creates a citiesAutoGold entry of 0, because
					// UpdateCityHappyPoint always ends by calling UpdateCityGold.
					UpdateCityHappyPoint(index, 0);
					// global:: names the top-level CommonInfo class, because this nested class of
					// the same name would otherwise shadow it.
					UpdateCityColon(index, global::CommonInfo.MIN_COLON_NUM);
					UpdateCityFood(index, 1);
					// The buff timestamp starts at now, and Update_CityBuff also records each city
					// index once in BuffKey.
					Update_CityBuff(index, NJUtil.GetTime());
					Update_CityCostume(index, 0);
					Update_CityDeadly(index, 0);
				}

				for (int i = 0; i < categoryList.Count; i++)
				{
					// Collects the city indices of each category in city-table order.
					// GET_CityNumber later reads a city's position from this order.
					List<int> temp_list = new List<int>();
					for (int j = 0; j < cityList.Count; j++)
					{
						if (cityList[j].category_index == categoryList[i].index)
						{
							temp_list.Add(cityList[j].city_index);
						}
					}
					// Dictionary.Add throws if the category table repeats an index.
					City_Category_List.Add(categoryList[i].index, temp_list);
				}

				for (int i = 0; i < categoryList.Count; i++)
				{
					// Each category starts with zero trophies.
					City_Trophy_List.Add(categoryList[i].index, 0);
				}

				//획득한 오브젝트 리스트에 저장하기
				TableContext_Mission.Reward_Node _Background = MonoSingleton<TableManager>.Instance.mission_table.reward_list.Find(item => item.type == InteriorType.Background && item.name == 1);
				TableContext_Mission.Reward_Node _Desk = MonoSingleton<TableManager>.Instance.mission_table.reward_list.Find(item => item.type == InteriorType.Desk && item.name == 1);
				TableContext_Mission.Reward_Node _Pc = MonoSingleton<TableManager>.Instance.mission_table.reward_list.Find(item => item.type == InteriorType.Pc && item.name == 1);

				// On a fresh object each call simply adds its key. Cup through Book are added with
				// null so all eight slots exist, which GetInteriorBonus relies on because it
				// indexes them directly.
				UpdateInterior(InteriorType.Background, _Background);
				UpdateInterior(InteriorType.Desk, _Desk);
				UpdateInterior(InteriorType.Pc, _Pc);
				UpdateInterior(InteriorType.Cup, null);
				UpdateInterior(InteriorType.DeskObject, null);
				UpdateInterior(InteriorType.Stand, null);
				UpdateInterior(InteriorType.Drawer, null);
				UpdateInterior(InteriorType.Book, null);


				// The starter pieces count as owned, so SetMissionReward (which matches by image)
				// never offers them. SettingNewMission then picks the first mission from position
				// row 0.
				haveInteriorList.Add(_Background);
				haveInteriorList.Add(_Desk);
				haveInteriorList.Add(_Pc);

				//임무 초기 데이타 세팅
				SettingNewMission();
			}


			// Runs even when the table data is null.
			isAlarmActive = false;
		}

		/// <summary>
		/// 최고 점수
		/// </summary>
		public int highScore = 0;
		/// <summary>
		/// 코인 보유한 코인 
		/// </summary>
		public double coin = 0;
		/// <summary>
		/// 마지막 게임 스코어
		/// </summary>
		public int lastScore = 0;
		/// <summary>
		/// 마지막 게임 코인
		/// </summary>
		public int lastCoin = 0;
		/// <summary>
		/// 마지막 스테이지
		/// </summary>
		public int lastStage = 1;
		/// <summary>
		/// 보유한 부스트 아이템
		/// </summary>
		public Dictionary<int, int> boostItems = new Dictionary<int, int>();
		/// <summary>
		/// 게임 시작시 사용한 아이디. GameType.cs(수정않하거나 잘모르겠으면 건들지 마세요)
		/// </summary>
		public int enableBoostItemIndex = 0;
		/// <summary>
		/// 게임 종료시 사용한 아이템. GameType.cs(수정않하거나 잘모르겠으면 건들지 마세요)
		/// </summary>
		public int usedBoostItemIndex = 0;
		/// <summary>
		/// 코인을 소비하여 게임을 플레이하는 경우
		/// </summary>
		public bool enableRevive = false;
		/// <summary>
		/// 인트로를 봤는가?
		/// </summary>
		public bool isViewIntro = false;

		/// <summary>
		/// Set only from outside this file.
		/// </summary>
		public bool isSkinTutorial = false;


		/// <summary>
		/// 튜토리얼 플레이 혹은 스킵 여부
		/// </summary>
		public bool isTutorial = false;
		/// <summary>
		/// Field defaults are false, but a non-null construction turns these on.
		/// </summary>
		public bool isLobbyTutorial = false;
		public bool isLobby2Tutorial = false;
		public bool isInGameTutorial = false;
		public bool isStageTutorial = false;
		/// <summary>
		/// NoADS 여부
		/// </summary>
		public bool isPurchasedNoADS = false;
		/// <summary>
		/// 구독 여부
		/// </summary>
		public bool isSubscription = false;

		/// <summary>
		/// Set to true by PurchasedAllSkin.
		/// </summary>
		public bool isPackage = false;
		/// <summary>
		/// 현재 게임의 포지션(최근 게임에서 도달했던 포지션)
		/// </summary>
		public int Level;
		/// <summary>
		/// 현재 게임의 상태값
		/// </summary>
		public int nowIndex = 0;
		/// <summary>
		/// 현재 게임의 포지션 인덱스
		/// </summary>
		public int CurPositionIndex = 0;
		/// <summary>
		/// maxcityIndex only grows in UPDATE_OwnedCity, and GET_NextCityIndex uses it to find the
		/// next unlockable city. curcityIndex is the key for every current-city dictionary lookup.
		/// </summary>
		public int maxcityIndex;
		public int curcityIndex;
		/// <summary>
		/// 신기록 갱신 여부
		/// </summary>
		public bool isNewHighScore = false;
		/// <summary>
		/// Hold icon_name strings; ApplyEquipDress and ApplyEquipETC turn them back into table
		/// rows.
		/// </summary>
		public string ApplyDress;
		public string ApplyEtc;

		/// <summary>
		/// Seeded from the device language at construction and in DataReset.
		/// </summary>
		public SystemLanguage m_LangType;

		/// <summary>
		/// Raised by UpdatePlayerHappyPoint and not cleared in this file. The two node fields
		/// record the last cloth or skin that was newly added.
		/// </summary>
		public bool isLevelUp = false;
		public TableContext_Cloth.Cloth_Node m_newCloth = null;
		public TableContext_Item.Item_Node m_newSkin = null;



		/// <summary>
		/// Not read or written in this file.
		/// </summary>
		public List<string> MissionTypeList = new List<string>();

		public int countColonPlay = 0;

		/// <summary>
		/// Interior ownership is compared by image in SetMissionReward and CheckGetInterior.
		/// Dic_curInterior holds the equipped node per slot, and a slot may hold null.
		/// </summary>
		public List<TableContext_Mission.Reward_Node> haveInteriorList = new List<TableContext_Mission.Reward_Node>();
		public Dictionary<InteriorType, TableContext_Mission.Reward_Node> Dic_curInterior = new Dictionary<InteriorType, TableContext_Mission.Reward_Node>();
		public List<TableContext_Cloth.Cloth_Node> haveClothList = new List<TableContext_Cloth.Cloth_Node>();
		/// <summary>
		/// Skin ownership is compared by skin_index in Take_Skin and GET_BuySkinindex.
		/// </summary>
		public List<TableContext_Item.Item_Node> GetSkinList = new List<TableContext_Item.Item_Node>();//뽑아 획득한 스킨

		/// <summary>
		/// Keyed by category index, not by city index.
		/// </summary>
		public Dictionary<int, int> City_Trophy_List = new Dictionary<int, int>();
		//소유 도시 리스트
		public Dictionary<int, List<int>> City_Category_List = new Dictionary<int, List<int>>();
		/// <summary>
		/// Kept in unlock order; the doublepills alarm depends on that order.
		/// </summary>
		public List<int> ownedCityList = new List<int>();
		//도시별 콜론
		public Dictionary<int, int> citiesColon = new Dictionary<int, int>();
		//도시별 자동수령 금액
		public Dictionary<int, int> citiesAutoGold = new Dictionary<int, int>();
		//도시별 행복도
		public Dictionary<int, int> citiesPoint = new Dictionary<int, int>();
		//도시별 알약 보상
		public Dictionary<int, int> citiesFood = new Dictionary<int, int>();
		//도시별 버프
		public Dictionary<int, DateTime> citiesBuff = new Dictionary<int, DateTime>();
		//도시별 코스튬
		public Dictionary<int, int> citiesCostume = new Dictionary<int, int>();

		/// <summary>
		/// Overwritten by Update_CityDeadly, and 0 when a city has no entry.
		/// </summary>
		public Dictionary<int, int> citiesDeadly = new Dictionary<int, int>();
		//저장된 아이템 정보
		public List<int> BuffKey = new List<int>();

		/// <summary>
		/// ResetAdReward sets AlarmTime to 24. AlarmCity 0 means no alarm target is set.
		/// </summary>
		public int AlarmTime = 0;
		public int AlarmCity = 0;

		public bool isAlarmActive = false;
		/// <summary>
		/// Tested by ResetAdReward together with a non-zero AlarmCity.
		/// </summary>
		public bool isBuff = false;



		/// <summary>
		/// One-based position in the alarm table, and 0 before the first SettingAdReward call.
		/// TmpAlarmData is the row at AlarmIndex - 1.
		/// </summary>
		public int AlarmIndex = 0;
		public TableContext_Alarm.Alarm_Node TmpAlarmData = null;

		// 포인트 달성도
		public int Mission_Easy = 0;


		//드론 배송
		public TableContext_Drone.Drone_Node TmpDroneData = null;

		//미션
		public bool isMissionClear = false;
		/// <summary>
		/// DestTargetValue means something different per mission type (a threshold, a city index or
		/// an amount). clearMissionValue is the goal and curMissionValue the progress.
		/// SettingMissionEnd sets all three.
		/// </summary>
		public int DestTargetValue = 0;
		public int clearMissionValue = 0;
		public int curMissionValue = 0;

		/// <summary>
		/// The active mission row. UpdateMission and CountMissionNum read it without a null check,
		/// so a mission must have been set first.
		/// </summary>
		public TableContext_Mission.Mission_Node tmpMission = null;
		public TableContext_Mission.Reward_Node missionRewardItem = null; //인테리어
		/// <summary>
		/// SetMissionReward leaves at most one of these two non-null.
		/// </summary>
		public TableContext_Mission.RewardMoney_Node missionRewardGold = null; //돈

		/// <summary>
		/// Count of missions taken per difficulty. It is read modulo the candidate count to rotate
		/// picks for difficulty 0, and CountMissionNum advances it.
		/// </summary>
		public Neon.Dict<int, int> missionNumDifficulty = new Neon.Dict<int, int>(); //난이도별 미션 받은 횟수

		public bool isDrugDouble = false;
		public bool isCakePriceReduce = false;
		public bool isSkinBox = false;
		public bool isVictory = false;
		public bool isAddPoop = false;

		public InteriorType m_InteriorType = InteriorType.Background;
		public int DoubleFoodCount = 0; //인테리어 5,10연속 락업 카운트
		public bool isDoubleFood1 = false;
		public bool isDoubleFood2 = false;
		public bool isCheckFood2 = false;
		public bool isCheckFood1 = false;

		public int LastRewardType = 0; //마지막 획득한 연속 보상 타입
		public bool isLastReward = false;

		public int SaveCoin = 0;

		/// <summary>
		/// Not read in this file.
		/// </summary>
		public TableContext_Cloth.Cloth_Node GiveDressInfo;

		public TableContext_Item.Item_Node GiveSkinInfo;
		/// <summary>
		/// Set with GiveSkinInfo by GET_BuySkinindex, and 0 when no skin is left to give.
		/// </summary>
		public int GiveSkinIndex;//스킨 보상

		public int Income5Count = 0;

		public int InGamePlayEndNum = 0;
		public int InGamePlayStartNum = 0;
		public int InGamePlaySuccNum = 0;

		public int GamePlayNum = 0;
		/// <summary>
		/// InitStageInfo moves a positive value into the current city's food and then zeroes it.
		/// </summary>
		public int SavePoopNum = 0;

		//2배 콜론 획득 시간
		public DateTime InCome10Time;
		//2배 코인 획득 시간
		public DateTime InCome2Time;

		/// <summary>
		/// Not read in this file.
		/// </summary>
		public int DoubleFillTime = 0;
		public int HalfCakeTime = 0;
		public int DronTime = 0;

		//콤보
		public int InsaneCount = 0;
		/// <summary>
		/// The start point for the idle-time calculations in GET_WelcomTime and GET_WelcomTimeSec.
		/// </summary>
		public DateTime GameEndTime;

		/// <summary>
		/// A player-wide total, separate from per-city citiesPoint. UpdatePlayerHappyPoint compares
		/// it with position thresholds to raise CurPositionIndex.
		/// </summary>
		public int curHappyPoint = 0;
		public int curHappyPoint_MAX = 0;

		/// <summary>
		/// Plain accessors that return the stored fields unchanged.
		/// </summary>
		public int GetHighScore()
		{
			return highScore;
		}
		public double GetCoin()
		{
			return coin;
		}
		public int GetLastScore()
		{
			return lastScore;
		}
		public int GetLastCoin()
		{
			return lastCoin;
		}
		public int GetLastStage()
		{
			return lastStage;
		}
		public int GetCurrentBoostItem()
		{
			return enableBoostItemIndex;
		}
		public int GetUsedBoostItem()
		{
			return usedBoostItemIndex;
		}
		public bool GetEnableRevive()
		{
			return enableRevive;
		}
		public bool GetViewIntro()
		{
			return isViewIntro;
		}
		public bool GetPurchasedNoAds()
		{
			return isPurchasedNoADS;
		}
		public bool GetPurcahsedSubscript()
		{
			return isSubscription;
		}

		/// <summary>
		/// 데이터 초기화
		/// </summary>
		public void DataReset()
		{
			// Resets only scores, position, tutorial, language and the city maps listed below.
			// Buffs, costumes, deadly values, interiors, cloths, skins, coin and items keep their
			// values.
			m_LangType = Application.systemLanguage;
			isViewIntro = true;
			isTutorial = true;
			Level = 1;
			nowIndex = 0;
			CurPositionIndex = 0;
			lastScore = 0;
			highScore = 0;

			List<TableContext_City.City_Node> cityList = MonoSingleton<TableManager>.Instance.city_table.city;
			List<TableContext_City_Category.City_Category_Node> categoryList = MonoSingleton<TableManager>.Instance.city_category_table.city_category;
			curcityIndex = cityList[nowIndex].city_index;
			maxcityIndex = curcityIndex;
			ownedCityList.Clear();
			City_Category_List.Clear();
			// Clearing comes first because the loops below use Dictionary.Add, which throws on
			// keys that already exist.
			City_Trophy_List.Clear();
			citiesAutoGold.Clear();
			citiesColon.Clear();
			citiesFood.Clear();
			citiesPoint.Clear();

			ownedCityList.Add(cityList[nowIndex].city_index);

			for (int i = 0; i < cityList.Count; i++)
			{
				int index = MonoSingleton<TableManager>.Instance.city_table.city[i].city_index;
				// After the clears this re-adds each city at 0 points and, through UpdateCityGold,
				// 0 auto gold.
				UpdateCityHappyPoint(index, 0);
				UpdateCityColon(index, global::CommonInfo.MIN_COLON_NUM);
				UpdateCityFood(index, 1);
			}

			for (int i = 0; i < categoryList.Count; i++)
			{
				List<int> temp_list = new List<int>();
				for (int j = 0; j < cityList.Count; j++)
				{
					if (cityList[j].category_index == categoryList[i].index)
					{
						temp_list.Add(cityList[j].city_index);
					}
				}
				City_Category_List.Add(categoryList[i].index, temp_list);
			}

			for (int i = 0; i < categoryList.Count; i++)
			{
				City_Trophy_List.Add(categoryList[i].index, 0);
			}
		}

		/// <summary>
		/// 아직 획득하지 않은 스킨 중 하나를 보상으로 정합니다.
		/// </summary>
		public void GET_BuySkinindex()
		{
			// Candidates are item rows of type 2 whose skin_index is not in GetSkinList, excluding
			// two specific skin_index values.
			List<TableContext_Item.Item_Node> candidates = new List<TableContext_Item.Item_Node>();
			for (int i = 0; i < MonoSingleton<TableManager>.Instance.item_table.item_list.Count; i++)
			{
				TableContext_Item.Item_Node itemNode = MonoSingleton<TableManager>.Instance.item_table.item_list[i];
				if (itemNode.type == 2 && itemNode.skin_index != 309001 && itemNode.skin_index != 302089)
				{
					bool isOwned = false;
					for (int j = 0; j < GetSkinList.Count; j++)
					{
						if (GetSkinList[j].skin_index == itemNode.skin_index)
						{
							isOwned = true;
						}
					}
					if (!isOwned)
					{
						candidates.Add(itemNode);
					}
				}
			}
			if (candidates.Count > 0)
			{
				// Random.Range with int arguments excludes the upper bound. For example, 5
				// candidates give a pick from 0 to 4.
				int pick = UnityEngine.Random.Range(0, candidates.Count);
				GiveSkinIndex = candidates[pick].skin_index;
				GiveSkinInfo = candidates[pick];
			}
			else
			{
				// With nothing left to give, both fields are cleared so callers can test for 0 or
				// null.
				GiveSkinIndex = 0;
				GiveSkinInfo = null;
			}
		}

		/// <summary>
		/// Matches on skin_index, so a different row with the same skin is not added twice.
		/// m_newSkin changes only when something is actually added.
		/// </summary>
		public void Take_Skin(TableContext_Item.Item_Node _data)
		{
			bool isOwned = false;
			foreach (TableContext_Item.Item_Node skin in GetSkinList)
			{
				if (skin.skin_index == _data.skin_index)
				{
					isOwned = true;
				}
			}
			if (!isOwned)
			{
				GetSkinList.Add(_data);
				m_newSkin = _data;
			}
		}

		/// <summary>
		/// No duplicate check is made here. maxcityIndex only rises: with max 103, unlocking 102
		/// makes 102 current and leaves max at 103.
		/// </summary>
		public void UPDATE_OwnedCity(int _index)
		{
			ownedCityList.Add(_index);
			curcityIndex = _index;
			if (curcityIndex > maxcityIndex)
			{
				maxcityIndex = curcityIndex;
			}
		}

		/// <summary>
		/// Builds the caption of the city's category name plus the last decimal digit of the city
		/// index. For example, city 203 gives the caption followed by " 3".
		/// </summary>
		public string Get_CityPlayerLevel(int city)
		{
			int categoryindex = GetCityTable(city).category_index;
			string categoryName = MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == categoryindex).name;
			string cityNumber = (city % 10).ToString();
			return MonoSingleton<TableManager>.Instance.GetCaption(categoryName) + " " + cityNumber;
		}

		/// <summary>
		/// Reads category_index from the current position row and passes that number as the city
		/// argument of Get_CityPlayerLevel.
		/// </summary>
		public string GET_PlayerLevel()
		{
			int categoryIndex = MonoSingleton<TableManager>.Instance.position_table.position[CurPositionIndex].category_index;
			return Get_CityPlayerLevel(categoryIndex);
		}

		public TableContext_Position.Position_Node GET_PostionInfo()
		{
			return MonoSingleton<TableManager>.Instance.position_table.position[CurPositionIndex];
		}

		/// <summary>
		/// True when the next city's index is not above the position's category_index and coin
		/// covers that city's move_cost. For example, next 104, category 105, cost 500 and coin 600
		/// return true.
		/// </summary>
		public bool CheckNextCityUnlock()
		{
			int categoryIndex = GET_PostionInfo().category_index;
			if (GET_NextCityIndex() <= categoryIndex && GET_NextCityMoveGold() <= coin)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Points are added, not consumed. The loop moves up one position row per threshold
		/// crossed, so a large gain can skip several rows. With thresholds of 100 and 250 in the
		/// next two rows, 90 + 200 = 290 raises Level twice.
		/// </summary>
		public void UpdatePlayerHappyPoint(int _data)
		{
			curHappyPoint += _data;
			while (curHappyPoint >= MonoSingleton<TableManager>.Instance.position_table.position[CurPositionIndex + 1].happypoint)
			{
				CurPositionIndex++;
				isLevelUp = true;
				Level++;
				if (curHappyPoint < MonoSingleton<TableManager>.Instance.position_table.position[CurPositionIndex + 1].happypoint)
				{
					break;
				}
			}
		}

		/// <summary>
		/// The happypoint threshold of the next position row, which is the target for the current
		/// level.
		/// </summary>
		public int Get_PlayerHappPointMax()
		{
			return MonoSingleton<TableManager>.Instance.position_table.position[CurPositionIndex + 1].happypoint;
		}

		/// <summary>
		/// The city must exist in the table: List.Find returns null otherwise and reading
		/// category_index throws.
		/// </summary>
		public int GET_CityCategory()
		{
			return GetCurrCityTable().category_index;
		}

		public int GET_CityCategory(int _index)
		{
			return GetCityTable(_index).category_index;
		}

		public TableContext_City_Category.City_Category_Node GET_CategoryInfo()
		{
			// The lambda calls GET_CityCategory again for each row it tests. The same pattern
			// repeats in the category field getters below.
			return MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == GET_CityCategory());
		}

		public string GET_CityName()
		{
			string cityName = GetCityTable(curcityIndex).city_name;
			return MonoSingleton<TableManager>.Instance.GetCaption(cityName);
		}

		public string GET_CategoryName()
		{
			return MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == GET_CityCategory()).name;
		}

		public string GET_OfficeBGObject()
		{
			return MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == GET_CityCategory()).office;
		}

		public string GET_AisleObject()
		{
			return MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == GET_CityCategory()).aisle;
		}

		public string GET_WindowObject()
		{
			return MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == GET_CityCategory()).window;
		}

		public string GET_BackgroundObject()
		{
			return MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == GET_CityCategory()).background;
		}

		/// <summary>
		/// Zero-based position of the current city within its category list, which follows
		/// city-table order. For example, list [201, 202, 203] with current 203 gives 2. An index
		/// not in the list gives 0.
		/// </summary>
		public int GET_CityNumber()
		{
			int number = 0;
			List<int> cities = City_Category_List[GET_CityCategory(curcityIndex)];
			for (int i = 0; i < cities.Count; i++)
			{
				if (cities[i] == curcityIndex)
				{
					number = i;
				}
			}
			return number;
		}

		/// <summary>
		/// Same lookup as above for any given city index.
		/// </summary>
		public int GET_CityNumber(int _index)
		{
			int number = 0;
			List<int> cities = City_Category_List[GET_CityCategory(_index)];
			for (int i = 0; i < cities.Count; i++)
			{
				if (cities[i] == _index)
				{
					number = i;
				}
			}
			return number;
		}

		/// <summary>
		/// Row position in the whole city table. No match returns 0, which is the same value as the
		/// first row.
		/// </summary>
		public int GET_AllCityNumber(int _index)
		{
			int number = 0;
			for (int i = 0; i < MonoSingleton<TableManager>.Instance.city_table.city.Count; i++)
			{
				if (MonoSingleton<TableManager>.Instance.city_table.city[i].city_index == _index)
				{
					number = i;
					break;
				}
			}
			return number;
		}

		/// <summary>
		/// A result of 0 from GET_NextCityIndex makes GET_AllCityNumber fall back to row 0, so this
		/// returns the first city's move_cost.
		/// </summary>
		public int GET_NextCityMoveGold()
		{
			int nextCityIndex = GET_NextCityIndex();
			int number = GET_AllCityNumber(nextCityIndex);
			return MonoSingleton<TableManager>.Instance.city_table.city[number].move_cost;
		}

		/// <summary>
		/// Returns 0 when the current category has no trophy entry.
		/// </summary>
		public int GET_CityTrophy()
		{
			if (City_Trophy_List.ContainsKey(GET_CityCategory()))
			{
				return City_Trophy_List[GET_CityCategory()];
			}
			return 0;
		}

		/// <summary>
		/// A present category is incremented. An absent one is inserted at 0, so it needs a second
		/// call to reach 1.
		/// </summary>
		public void UPDATE_CityTrophy()
		{
			if (City_Trophy_List.ContainsKey(GET_CityCategory()))
			{
				City_Trophy_List[GET_CityCategory()]++;
			}
			else
			{
				City_Trophy_List.Add(GET_CityCategory(), 0);
			}
		}

		/// <summary>
		/// Searches by city_index, not by row position; no match returns null.
		/// </summary>
		public TableContext_City.City_Node GetCityTable(int _cityindex)
		{
			return MonoSingleton<TableManager>.Instance.city_table.city.Find(item => item.city_index == _cityindex);
		}

		public TableContext_City.City_Node GetCurrCityTable()
		{
			return MonoSingleton<TableManager>.Instance.city_table.city.Find(item => item.city_index == curcityIndex);
		}

		/// <summary>
		/// Takes a row position and returns that row's city_index, the reverse of
		/// GET_AllCityNumber.
		/// </summary>
		public int GetCityIndex(int _index)
		{
			return MonoSingleton<TableManager>.Instance.city_table.city[_index].city_index;
		}

		/// <summary>
		/// Returns the city_index of the row after maxcityIndex. It returns 0 when max is the last
		/// row or is not found. For example, rows [101, 102, 201]: max 102 gives 201, and max 201
		/// gives 0.
		/// </summary>
		public int GET_NextCityIndex()
		{
			int nextIndex = 0;
			List<TableContext_City.City_Node> cityList = MonoSingleton<TableManager>.Instance.city_table.city;
			for (int i = 0; i < cityList.Count; i++)
			{
				if (cityList[i].city_index == maxcityIndex)
				{
					if (i + 1 == cityList.Count)
					{
						nextIndex = 0;
					}
					else
					{
						nextIndex = cityList[i + 1].city_index;
					}
				}
			}
			return nextIndex;
		}

		public bool CheckOwnerCity(int _index)
		{
			if (ownedCityList.Contains(_index))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Additions to an existing city are capped at 1000, so 950 + 80 stores 1000. A new city
		/// stores the first value as given. Auto gold is recomputed either way.
		/// </summary>
		public void UpdateCityHappyPoint(int _cityindex, int _point)
		{
			if (citiesPoint.ContainsKey(_cityindex))
			{
				citiesPoint[_cityindex] += _point;
				if (citiesPoint[_cityindex] > 1000)
				{
					citiesPoint[_cityindex] = 1000;
				}
			}
			else
			{
				citiesPoint.Add(_cityindex, _point);
			}
			UpdateCityGold(_cityindex);
		}

		/// <summary>
		/// Current-city points, or 0 when no entry exists. Get_cityHappyPoint() below returns the
		/// same value.
		/// </summary>
		public int Get_currentHappyPoint()
		{
			if (citiesPoint.ContainsKey(curcityIndex))
			{
				return citiesPoint[curcityIndex];
			}
			return 0;
		}

		public int Get_currentHappyPoint_MAX()
		{
			return MonoSingleton<TableManager>.Instance.city_table.city.Find(item => item.city_index == curcityIndex).max_happypoint;
		}

		public int Get_cityHappyPoint(int _index)
		{
			if (citiesPoint.ContainsKey(_index))
			{
				return citiesPoint[_index];
			}
			return 0;
		}

		public int Get_cityHappyPoint()
		{
			if (citiesPoint.ContainsKey(curcityIndex))
			{
				return citiesPoint[curcityIndex];
			}
			return 0;
		}

		public int GET_cityHappyPoint_MAX(int _index)
		{
			return MonoSingleton<TableManager>.Instance.city_table.city.Find(item => item.city_index == _index).max_happypoint;
		}

		public int GET_cityHappyPoint_MAX()
		{
			return MonoSingleton<TableManager>.Instance.city_table.city.Find(item => item.city_index == curcityIndex).max_happypoint;
		}

		/// <summary>
		/// Sums all citiesPoint entries, which after construction include every table city.
		/// </summary>
		public int GET_AllCityHappyPoint()
		{
			int total = 0;
			foreach (KeyValuePair<int, int> pair in citiesPoint)
			{
				total += pair.Value;
			}
			return total;
		}

		/// <summary>
		/// Counts entries in ownedCityList.
		/// </summary>
		public int GET_AllUnlockCityNum()
		{
			return ownedCityList.Count;
		}

		/// <summary>
		/// Colon is added to the stored value, while food, costume and deadly values below
		/// overwrite it.
		/// </summary>
		public void UpdateCityColon(int _cityindex, int _point)
		{
			if (citiesColon.ContainsKey(_cityindex))
			{
				citiesColon[_cityindex] += _point;
			}
			else
			{
				citiesColon.Add(_cityindex, _point);
			}
		}

		public int GET_CityColon()
		{
			if (citiesColon.ContainsKey(curcityIndex))
			{
				return citiesColon[curcityIndex];
			}
			// A missing entry reads as the minimum colon count, not as 0.
			return global::CommonInfo.MIN_COLON_NUM;
		}

		public void UpdateCityFood(int _cityindex, int _data)
		{
			if (citiesFood.ContainsKey(_cityindex))
			{
				citiesFood[_cityindex] = _data;
			}
			else
			{
				citiesFood.Add(_cityindex, _data);
			}
		}

		/// <summary>
		/// Same overwrite as above, keyed by the current city.
		/// </summary>
		public void UpdateCityFood(int _data)
		{
			if (citiesFood.ContainsKey(curcityIndex))
			{
				citiesFood[curcityIndex] = _data;
			}
			else
			{
				citiesFood.Add(curcityIndex, _data);
			}
		}

		public int GET_CityFood(int _cityindex)
		{
			if (citiesFood.ContainsKey(_cityindex))
			{
				return citiesFood[_cityindex];
			}
			return 0;
		}

		public int GET_curCityFood()
		{
			if (citiesFood.ContainsKey(curcityIndex))
			{
				return citiesFood[curcityIndex];
			}
			return 0;
		}

		/// <summary>
		/// Overwrites the timestamp and records the city index in BuffKey.
		/// </summary>
		public void Update_CityBuff(int _cityindex, DateTime _data)
		{
			if (citiesBuff.ContainsKey(_cityindex))
			{
				citiesBuff[_cityindex] = _data;
			}
			else
			{
				citiesBuff.Add(_cityindex, _data);
			}
			Save_BuffKEY(_cityindex);
		}

		public void Update_CityCostume(int _index, int _data)
		{
			if (citiesCostume.ContainsKey(_index))
			{
				citiesCostume[_index] = _data;
			}
			else
			{
				citiesCostume.Add(_index, _data);
			}
		}

		public void Update_CityCostume(int _data)
		{
			if (citiesCostume.ContainsKey(curcityIndex))
			{
				citiesCostume[curcityIndex] = _data;
			}
			else
			{
				citiesCostume.Add(curcityIndex, _data);
			}
		}

		public int Get_CityCostume()
		{
			if (citiesCostume.ContainsKey(curcityIndex))
			{
				return citiesCostume[curcityIndex];
			}
			return 0;
		}

		public void Update_CityDeadly(int _index, int _data)
		{
			if (citiesDeadly.ContainsKey(_index))
			{
				citiesDeadly[_index] = _data;
			}
			else
			{
				citiesDeadly.Add(_index, _data);
			}
		}

		public void Update_CityDeadly(int _data)
		{
			if (citiesDeadly.ContainsKey(curcityIndex))
			{
				citiesDeadly[curcityIndex] = _data;
			}
			else
			{
				citiesDeadly.Add(curcityIndex, _data);
			}
		}

		public int Get_CityDeadly()
		{
			if (citiesDeadly.ContainsKey(curcityIndex))
			{
				return citiesDeadly[curcityIndex];
			}
			return 0;
		}

		/// <summary>
		/// Keeps BuffKey free of duplicates.
		/// </summary>
		public void Save_BuffKEY(int _index)
		{
			if (!BuffKey.Contains(_index))
			{
				BuffKey.Add(_index);
			}
		}

		public int GetMinScoreCurrentCityTable()
		{
			TableContext_City.City_Node city = GetCurrCityTable();
			int happyPoint = Get_cityHappyPoint();
			// Integer division gives the pill grade: 0 points give (-1)/100 = 0, so grade 1; 1-100
			// give 1; 101-200 give 2; 1000 gives 10.
			int food = (happyPoint - 1) / 100 + 1;
			// Matches min_score rows on the city row's index field (not city_index) and the grade.
			// The first match wins, and no match returns 0.
			List<TableContext_City.MinScore> scores = MonoSingleton<TableManager>.Instance.city_table.min_score.FindAll(item => item.min_score_idx == city.index && item.pillgrade == food);
			if (scores.Count > 0)
			{
				return scores[0].min_score;
			}
			return 0;
		}

		/// <summary>
		/// 도시별 자동수령 금액 갱신
		/// </summary>
		public void UpdateCityGold(int _cityindex)
		{
			// Auto gold is get_gold × points × 3600, truncated to int. For example, get_gold 2 and
			// 50 points give 360000. The key must already be in citiesPoint, which
			// UpdateCityHappyPoint guarantees before calling.
			int gold = (int)(GetCityTable(_cityindex).get_gold * citiesPoint[_cityindex] * 3600f);
			if (citiesAutoGold.ContainsKey(_cityindex))
			{
				citiesAutoGold[_cityindex] = gold;
			}
			else
			{
				citiesAutoGold.Add(_cityindex, gold);
			}
		}

		public int GET_CityGold(int _index)
		{
			if (citiesAutoGold.ContainsKey(_index))
			{
				// The stored value carries no multiplier; the current one from GET_PlusGoldValue
				// is applied on each read.
				return citiesAutoGold[_index] * GET_PlusGoldValue();
			}
			return 0;
		}

		public int GetAllCityGold()
		{
			int total = 0;
			// Walks citiesAutoGold.Count rows of the city table and uses each row's city_index as
			// the key. This matches the one-entry-per-city seeding done at construction.
			for (int i = 0; i < citiesAutoGold.Count; i++)
			{
				int cityIndex = MonoSingleton<TableManager>.Instance.city_table.city[i].city_index;
				total += citiesAutoGold[cityIndex] * GET_PlusGoldValue();
			}
			return total;
		}

		public int GET_WelcomTime()
		{
			// Whole hours since GameEndTime, truncated and capped at 24. For example, 90 minutes
			// give 1 and 30 hours give 24.
			TimeSpan elapsed = NJUtil.GetTime() - GameEndTime;
			int hours = (int)elapsed.TotalHours;
			if (hours > 24)
			{
				hours = 24;
			}
			return hours;
		}

		public double GET_WelcomTimeSec()
		{
			TimeSpan elapsed = NJUtil.GetTime() - GameEndTime;
			double seconds = elapsed.TotalSeconds;
			// Idle seconds are capped at 21600, which is six hours.
			if (seconds > 21600d)
			{
				seconds = 21600d;
			}
			return seconds;
		}

		public double CheckWelcomeGold()
		{
			// The long-by-int product is divided by 3600 in integer arithmetic before becoming
			// double, so fractions are dropped. For example, 36000 gold per hour over 5400 seconds
			// gives 54000.
			double gold = (long)GetAllCityGold() * (int)GET_WelcomTimeSec() / 3600;
			// The cap comes from the current position row.
			if (gold > MonoSingleton<TableManager>.Instance.position_table.position[CurPositionIndex].max_gold)
			{
				gold = MonoSingleton<TableManager>.Instance.position_table.position[CurPositionIndex].max_gold;
			}
			if (isSubscription)
			{
				// Subscribers get an extra fifth after the cap: a capped 50000 becomes 60000.
				gold += gold / 5d;
			}
			return gold;
		}

		public int GET_PlusGoldValue()
		{
			// Multipliers combine by product: subscription ×2, an active 10× window ×10, an active
			// 2× window ×2. All three together give 40.
			int multiplier = 1;
			if (isSubscription)
			{
				multiplier *= 2;
			}
			// The windows are read through DataManager.GetData.commonInfo, not through this
			// instance. A window counts as active while its end time is still ahead of
			// NJUtil.GetTime.
			TimeSpan income10Remain = DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime();
			TimeSpan income2Remain = DataManager.GetData.commonInfo.InCome2Time - NJUtil.GetTime();
			if (income10Remain.TotalSeconds > 0d)
			{
				multiplier *= 10;
			}
			if (income2Remain.TotalSeconds > 0d)
			{
				multiplier *= 2;
			}
			return multiplier;
		}

		public int GetOutTime()
		{
			return 0;
		}

		public void UsedItemIndex()
		{
			// With no booster enabled, only the used slot is cleared.
			if (enableBoostItemIndex == 0)
			{
				usedBoostItemIndex = 0;
			}
			else if (boostItems.ContainsKey(enableBoostItemIndex))
			{
				// Uses one booster, and drops the entry when the count reaches zero so HasItem and
				// GetItemCount report none.
				boostItems[enableBoostItemIndex]--;
				if (boostItems[enableBoostItemIndex] <= 0)
				{
					boostItems.Remove(enableBoostItemIndex);
				}
				usedBoostItemIndex = enableBoostItemIndex;
				enableBoostItemIndex = 0;
			}
			else
			{
				// An enabled index with no stock is logged, and both slots are reset.
				Debug.Log("아이템 정보가 없습니다. > " + enableBoostItemIndex);
				usedBoostItemIndex = 0;
				enableBoostItemIndex = 0;
			}
		}

		public void UpdateCoin(int addCoin)
		{
			// A negative amount spends coin; PurchasedCharacter passes a negated price. The event
			// carries the new total.
			coin += addCoin;
			NJUtil.SendGameEvent(GameEventType.Update_Coin, null, coin);
		}

		public void UpdateItem(int itemIndex, int count)
		{
			if (boostItems.ContainsKey(itemIndex))
			{
				boostItems[itemIndex] += count;
			}
			else
			{
				// A new item index starts at count.
				boostItems.Add(itemIndex, count);
			}
			NJUtil.SendGameEvent(GameEventType.Update_Item);
		}

		public bool EnableItem(int itemIndex)
		{
			bool result = false;
			// Only marks the booster for the next run; the count is taken later by UsedItemIndex.
			// On failure the previous selection is kept.
			if (boostItems.ContainsKey(itemIndex) && boostItems[itemIndex] > 0)
			{
				enableBoostItemIndex = itemIndex;
				result = true;
			}
			return result;
		}

		public void DisableItem()
		{
			enableBoostItemIndex = 0;
		}

		public void CharacterRevive()
		{
			enableRevive = true;
		}

		public void CharacterDie()
		{
			// Each death adds 1 to the FAIL counter of the shared achievement section and checks
			// for unlocks.
			DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.FAIL, 1);
		}

		public bool HasItem(int itemIndex)
		{
			bool result = false;
			if (boostItems.ContainsKey(itemIndex))
			{
				result = boostItems[itemIndex] > 0;
			}
			return result;
		}

		public int GetItemCount(int itemIndex)
		{
			int count = 0;
			if (boostItems.ContainsKey(itemIndex))
			{
				count = boostItems[itemIndex];
			}
			return count;
		}

		public void InitStageInfo()
		{
			// Per-run reset before a stage. Saved poop count, if positive, becomes the current
			// city's food once and is then zeroed; otherwise food goes back to 1.
			InsaneCount = 0;
			lastScore = 0;
			lastCoin = 0;
			lastStage = 1;
			enableRevive = false;
			isNewHighScore = false;
			isAddPoop = false;
			if (SavePoopNum > 0)
			{
				UpdateCityFood(SavePoopNum);
				SavePoopNum = 0;
			}
			else
			{
				UpdateCityFood(1);
			}
		}

		public void DataInit()
		{
			InitStageInfo();
		}

		public void InGameAddCoin(int value)
		{
			// Adds to the run's coin only. The event carries the stored coin total, which this
			// call leaves unchanged.
			lastCoin += value;
			NJUtil.SendGameEvent(GameEventType.Update_Coin, null, coin);
		}

		public void InGameAddScore(int value, bool failed = false)
		{
			// The interior bonus is a percentage: a 15 bonus turns 1000 into 1150. The value is
			// truncated, and a failed run uses no bonus.
			float bonusRate = 1f + DataManager.GetData.commonInfo.GetInteriorBonus() / 100f;
			if (failed)
			{
				bonusRate = 1f;
			}
			// This replaces lastScore rather than adding to it.
			lastScore = (int)(value * bonusRate);
			if (lastScore > highScore)
			{
				isNewHighScore = true;
				highScore = lastScore;
				NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_highscore");
			}
			NJUtil.SendGameEvent(GameEventType.Update_InGame_Score, null, lastScore);
		}

		public void InGameResultAddScore(int value)
		{
			// Adds to lastScore with no bonus and no high-score sound.
			lastScore += value;
			if (lastScore > highScore)
			{
				isNewHighScore = true;
				highScore = lastScore;
			}
			NJUtil.SendGameEvent(GameEventType.Update_InGame_Score, null, lastScore);
		}

		public void InGameChangeState(int stage)
		{
			lastStage = stage;
		}

		public void EnableRevive()
		{
		}

		public void CloseIntro()
		{
			isViewIntro = false;
		}

		public void CompleteTutorial()
		{
			// Clears only the main tutorial flag; the lobby, in-game and stage flags are separate.
			isTutorial = false;
			NJUtil.SendGameEvent(GameEventType.Complete_Tutorial);
		}

		public void PurchasedNoADS()
		{
			// Saves at once so the purchase is persisted.
			isPurchasedNoADS = true;
			DataManager.SetUserData();
		}

		public void PurchasedSubscription()
		{
			isSubscription = true;
			DataManager.SetUserData();
		}

		public void PurchasedAllSkin()
		{
			isPackage = true;
			// Grants every item row except one skin_index through Take_Skin, which also skips
			// skins already held. m_newSkin ends as the last row added.
			for (int i = 0; i < MonoSingleton<TableManager>.Instance.item_table.item_list.Count; i++)
			{
				if (MonoSingleton<TableManager>.Instance.item_table.item_list[i].skin_index == 302089)
				{
					continue;
				}
				if (GetSkinList.Find(item => item.skin_index == MonoSingleton<TableManager>.Instance.item_table.item_list[i].skin_index) == null)
				{
					Take_Skin(MonoSingleton<TableManager>.Instance.item_table.item_list[i]);
				}
			}
			DataManager.SetUserData();
		}

		/// <summary>
		/// 광고 보상 알람 설정
		/// </summary>
		public void SettingAdReward()
		{
			// The first call picks a random start from 1 to 4, because the upper bound is
			// excluded. Later calls step forward and wrap: with 6 alarm rows, 6 becomes 1.
			if (AlarmIndex == 0)
			{
				AlarmIndex = UnityEngine.Random.Range(1, 5);
			}
			else
			{
				AlarmIndex++;
				if (AlarmIndex > MonoSingleton<TableManager>.Instance.alarm_table.alarm_list.Count)
				{
					AlarmIndex = 1;
				}
			}
			TmpAlarmData = MonoSingleton<TableManager>.Instance.alarm_table.alarm_list[AlarmIndex - 1];

			List<int> maxColonCities = new List<int>();
			List<int> minPointCities = new List<int>();
			int maxColon = 0;
			// 1000 is the cap set in UpdateCityHappyPoint, so any owned city's points can lower
			// it.
			int minPoint = 1000;
			// The maximum is taken over every city in citiesColon, but only owned cities equal to
			// it are collected below.
			foreach (KeyValuePair<int, int> pair in citiesColon)
			{
				if (maxColon <= pair.Value)
				{
					maxColon = pair.Value;
				}
			}
			foreach (int city in ownedCityList)
			{
				if (maxColon == citiesColon[city])
				{
					maxColonCities.Add(city);
				}
			}
			foreach (int city in ownedCityList)
			{
				// Finds the lowest happy point among owned cities; ties are all collected in the
				// next loop.
				if (minPoint >= citiesPoint[city])
				{
					minPoint = citiesPoint[city];
				}
			}
			foreach (int city in ownedCityList)
			{
				if (minPoint == citiesPoint[city])
				{
					minPointCities.Add(city);
				}
			}

			switch (TmpAlarmData.alarm_name)
			{
				case AlarmAdsName.costume:
					// When every item row is already held, the call moves on to the next alarm in
					// rotation.
					if (MonoSingleton<TableManager>.Instance.item_table.item_list.Count == GetSkinList.Count)
					{
						SettingAdReward();
					}
					else if (maxColonCities.Count == 1)
					{
						AlarmCity = maxColonCities[0];
					}
					else
					{
						// Ties between top-colon cities are broken at random.
						int pick = UnityEngine.Random.Range(0, maxColonCities.Count);
						AlarmCity = maxColonCities[pick];
					}
					break;
				case AlarmAdsName.tapmaster:
					{
						int pick = UnityEngine.Random.Range(0, maxColonCities.Count);
						AlarmCity = maxColonCities[pick];
					}
					break;
				// A single owned city is chosen directly. Otherwise the second-to-last unlocked
				// city is used: owned [101, 102, 103] gives 102.
				case AlarmAdsName.doublepills:
					if (DataManager.GetData.commonInfo.ownedCityList.Count == 1)
					{
						AlarmCity = DataManager.GetData.commonInfo.ownedCityList[0];
					}
					else
					{
						AlarmCity = DataManager.GetData.commonInfo.ownedCityList[DataManager.GetData.commonInfo.ownedCityList.Count - 2];
					}
					break;
				// Targets the owned city with the fewest happy points, picking at random among
				// ties.
				case AlarmAdsName.freepills:
					if (minPointCities.Count == 1)
					{
						AlarmCity = minPointCities[0];
					}
					else
					{
						int pick = UnityEngine.Random.Range(0, minPointCities.Count);
						AlarmCity = minPointCities[pick];
					}
					break;
			}
		}

		public void ResetAdReward()
		{
			// Clears the target only when a city was chosen and isBuff is set.
			if (AlarmCity > 0 && isBuff)
			{
				AlarmCity = 0;
				TmpAlarmData = null;
				AlarmTime = 24;
			}
		}

		public TableContext_Cloth.Cloth_Node GET_ClothData(int _category)
		{
			// Returns the first cloth whose condition_city equals the category, or null.
			return MonoSingleton<TableManager>.Instance.cloth_table.cloth_list.Find(item => item.condition_city == _category);
		}

		public bool CHECK_GET_Cloth(int _category)
		{
			bool canGet = false;
			TableContext_Cloth.Cloth_Node tmpCloth = MonoSingleton<TableManager>.Instance.cloth_table.cloth_list.Find(item => item.condition_city == _category);
			// A cloth must exist for the category, and the category must not be above that of the
			// highest city reached.
			if (tmpCloth != null && _category <= GET_CityCategory(maxcityIndex))
			{
				// Not owned by skin_index and not present as the same node object.
				if (haveClothList.Find(item => item.skin_index == tmpCloth.skin_index) == null)
				{
					canGet = true;
				}
				for (int i = 0; i < haveClothList.Count; i++)
				{
					if (haveClothList[i] == tmpCloth)
					{
						canGet = false;
					}
				}
			}
			return canGet;
		}

		public void Take_Cloth(TableContext_Cloth.Cloth_Node _cloth)
		{
			// Uses List.Contains on the node rather than comparing skin_index.
			if (!haveClothList.Contains(_cloth))
			{
				haveClothList.Add(_cloth);
				m_newCloth = _cloth;
			}
		}

		/// <summary>
		/// Adds every table city not yet owned, in table order, without changing curcityIndex or
		/// maxcityIndex.
		/// </summary>
		public void GET_ALLCIty()
		{
			for (int i = 0; i < MonoSingleton<TableManager>.Instance.city_table.city.Count; i++)
			{
				if (!ownedCityList.Contains(MonoSingleton<TableManager>.Instance.city_table.city[i].city_index))
				{
					ownedCityList.Add(MonoSingleton<TableManager>.Instance.city_table.city[i].city_index);
				}
			}
		}

		public void GET_ALLSKIN()
		{
			// Both collections are rebuilt from the full tables. m_newCloth and m_newSkin end as
			// the last rows granted.
			haveClothList.Clear();
			for (int i = 0; i < MonoSingleton<TableManager>.Instance.cloth_table.cloth_list.Count; i++)
			{
				Take_Cloth(MonoSingleton<TableManager>.Instance.cloth_table.cloth_list[i]);
			}
			GetSkinList.Clear();
			for (int i = 0; i < MonoSingleton<TableManager>.Instance.item_table.item_list.Count; i++)
			{
				Take_Skin(MonoSingleton<TableManager>.Instance.item_table.item_list[i]);
			}
		}

		/// <summary>
		/// 장착한 의상과 스킨을 플레이어에 적용
		/// </summary>
		public void ApplyEquipSkin()
		{
			DebugPanel.Log("ApplyEquipSkin");
			TableContext_Cloth.Cloth_Node dress = ApplyEquipDress();
			if (dress != null)
			{
				// An empty name is sent when no dress matches ApplyDress.
				NJUtil.SendGameEvent(GameEventType.Change_Player, null, dress.icon_name);
			}
			else
			{
				NJUtil.SendGameEvent(GameEventType.Change_Player, null, string.Empty);
			}

			TableContext_Item.Item_Node etc = ApplyEquipETC();
			if (etc != null)
			{
				// The skin slot is chosen by substring in icon_name, tested in this order: Hair,
				// Glass, Mustache, Hat. A name matching none sends no event.
				if (etc.icon_name.Contains("Hair"))
				{
					NJUtil.SendGameEvent(GameEventType.Change_Skin, null, PlayerSkinType.HAIR, etc.atlas_name, etc.icon_name);
				}
				else if (etc.icon_name.Contains("Glass"))
				{
					NJUtil.SendGameEvent(GameEventType.Change_Skin, null, PlayerSkinType.GLASS, etc.atlas_name, etc.icon_name);
				}
				else if (etc.icon_name.Contains("Mustache"))
				{
					NJUtil.SendGameEvent(GameEventType.Change_Skin, null, PlayerSkinType.MUSTACHE, etc.atlas_name, etc.icon_name);
				}
				else if (etc.icon_name.Contains("Hat"))
				{
					NJUtil.SendGameEvent(GameEventType.Change_Skin, null, PlayerSkinType.HAT, etc.atlas_name, etc.icon_name);
				}
			}
		}

		public TableContext_Cloth.Cloth_Node ApplyEquipDress()
		{
			// A linear scan in which the last matching row wins; no match returns null.
			// ApplyEquipETC below works the same way on the item table.
			TableContext_Cloth.Cloth_Node dress = null;
			for (int i = 0; i < MonoSingleton<TableManager>.Instance.cloth_table.cloth_list.Count; i++)
			{
				if (MonoSingleton<TableManager>.Instance.cloth_table.cloth_list[i].icon_name.Equals(ApplyDress))
				{
					dress = MonoSingleton<TableManager>.Instance.cloth_table.cloth_list[i];
				}
			}
			return dress;
		}

		public TableContext_Item.Item_Node ApplyEquipETC()
		{
			TableContext_Item.Item_Node etc = null;
			for (int i = 0; i < MonoSingleton<TableManager>.Instance.item_table.item_list.Count; i++)
			{
				if (MonoSingleton<TableManager>.Instance.item_table.item_list[i].icon_name.Equals(ApplyEtc))
				{
					etc = MonoSingleton<TableManager>.Instance.item_table.item_list[i];
				}
			}
			return etc;
		}

		/// <summary>
		/// 현재 포지션의 난이도로 새 미션 설정
		/// </summary>
		public void SettingNewMission(bool skipReward = false)
		{
			// Difficulty comes from the current position row, and candidates are missions with
			// that difficulty. At least one is needed, because the modulo below divides by the
			// count.
			int difficulty = MonoSingleton<TableManager>.Instance.position_table.position[CurPositionIndex].mission_difficulty;
			List<TableContext_Mission.Mission_Node> missions = new List<TableContext_Mission.Mission_Node>();
			for (int i = 0; i < MonoSingleton<TableManager>.Instance.mission_table.mission_list.Count; i++)
			{
				if (MonoSingleton<TableManager>.Instance.mission_table.mission_list[i].difficulty == difficulty)
				{
					missions.Add(MonoSingleton<TableManager>.Instance.mission_table.mission_list[i]);
				}
			}
			int orderIndex = missionNumDifficulty.Get(difficulty) % missions.Count;
			// Difficulty 0 rotates in order: a counter of 7 with 3 missions picks index 1. Other
			// difficulties pick at random.
			int pick = difficulty == 0 ? orderIndex : UnityEngine.Random.Range(0, missions.Count);
			tmpMission = missions[pick];
			SettingMissionEnd(skipReward);
		}

		public void SettingMissionEnd(bool skipReward)
		{
			// For these types, v1 is the value each event is tested against and v2 the number of
			// qualifying events needed.
			if (tmpMission.type == TableContext_Mission.Mission_Node.MissionType.combo ||
				tmpMission.type == TableContext_Mission.Mission_Node.MissionType.score ||
				tmpMission.type == TableContext_Mission.Mission_Node.MissionType.pill ||
				tmpMission.type == TableContext_Mission.Mission_Node.MissionType.gameplay ||
				tmpMission.type == TableContext_Mission.Mission_Node.MissionType.watchads)
			{
				DestTargetValue = (int)tmpMission.v1;
				clearMissionValue = tmpMission.v2;
			}
			else if (tmpMission.type == TableContext_Mission.Mission_Node.MissionType.deliver)
			{
				// Deliver progress accumulates amounts, so the target equals the goal.
				clearMissionValue = tmpMission.v2;
				DestTargetValue = clearMissionValue;
			}
			else if (tmpMission.type == TableContext_Mission.Mission_Node.MissionType.highscore)
			{
				// Target is the current high score times v1: 2000 × 1.2 gives 2400.
				DestTargetValue = (int)(highScore * tmpMission.v1);
				clearMissionValue = tmpMission.v2;
			}
			else if (tmpMission.type == TableContext_Mission.Mission_Node.MissionType.city)
			{
				// Picks a random owned city, read through DataManager.GetData, as the city to
				// match.
				int pick = UnityEngine.Random.Range(0, DataManager.GetData.commonInfo.ownedCityList.Count);
				int cityIndex = DataManager.GetData.commonInfo.ownedCityList[pick];
				DestTargetValue = cityIndex;
				clearMissionValue = tmpMission.v2;
			}
			else if (tmpMission.type == TableContext_Mission.Mission_Node.MissionType.getmoney)
			{
				// Target is the summed auto gold times 24 times v1; progress accumulates toward
				// it.
				DestTargetValue = (int)(GetAllCityGold() * 24f * tmpMission.v1);
				clearMissionValue = DestTargetValue;
			}
			// Progress restarts at zero. With skipReward set, the reward chosen earlier is kept.
			curMissionValue = 0;
			if (!skipReward)
			{
				SetMissionReward(tmpMission.difficulty);
			}
		}

		public void UpdateMission(TableContext_Mission.Mission_Node.MissionType _Type, int _data)
		{
			// Events of other mission types are ignored. tmpMission must already be set.
			if (_Type != tmpMission.type)
			{
				return;
			}
			if (_Type == TableContext_Mission.Mission_Node.MissionType.city || _Type == TableContext_Mission.Mission_Node.MissionType.combo)
			{
				// City and combo missions count an event only when the value equals the target
				// exactly.
				if (DestTargetValue == _data)
				{
					curMissionValue++;
				}
			}
			else if (_Type == TableContext_Mission.Mission_Node.MissionType.deliver || _Type == TableContext_Mission.Mission_Node.MissionType.getmoney)
			{
				// Deliver and getmoney add the amount itself.
				curMissionValue += _data;
			}
			else if (DestTargetValue <= _data)
			{
				// Other types count one event whenever the value reaches the target. For example,
				// a score mission with v1 5000 and v2 3 clears after three runs of at least 5000.
				curMissionValue++;
			}
		}

		public bool CheckMission()
		{
			isMissionClear = false;
			if (tmpMission != null && curMissionValue >= clearMissionValue)
			{
				// Progress is clamped to the goal so displays cannot overshoot.
				curMissionValue = clearMissionValue;
				isMissionClear = true;
			}
			return isMissionClear;
		}

		/// <summary>
		/// 미션 보상 설정. 획득 가능한 인테리어가 없으면 돈으로 보상
		/// </summary>
		public void SetMissionReward(int _difficulty)
		{
			missionRewardItem = null;
			missionRewardGold = null;
			List<TableContext_Mission.Reward_Node> candidates = new List<TableContext_Mission.Reward_Node>();
			foreach (TableContext_Mission.Reward_Node node in MonoSingleton<TableManager>.Instance.mission_table.reward_list)
			{
				// Candidates are reward rows of this difficulty whose image is not yet owned.
				if (haveInteriorList.Find(item => item.image == node.image) == null && node.difficulty == _difficulty)
				{
					candidates.Add(node);
				}
			}
			if (candidates.Count > 0)
			{
				// The rotation index is always checked first; if it lands on a Background, that
				// row is taken even on difficulties that otherwise pick at random.
				int orderIndex = missionNumDifficulty.Get(_difficulty) % candidates.Count;
				if (candidates[orderIndex].type == InteriorType.Background)
				{
					missionRewardItem = candidates[orderIndex];
				}
				else
				{
					int pick = _difficulty == 0 ? orderIndex : UnityEngine.Random.Range(0, candidates.Count);
					missionRewardItem = candidates[pick];
				}
			}
			else
			{
				// With every interior owned, the money row for the difficulty is used; List.Find
				// returns null if there is none.
				missionRewardGold = MonoSingleton<TableManager>.Instance.mission_table.rewardmoney_list.Find(item => item.difficulty == _difficulty);
			}
		}

		public void TakeMissionReward()
		{
			if (missionRewardItem != null)
			{
				// Item rewards join the owned list and spawn an effect prefab under the UI panel.
				haveInteriorList.Add(missionRewardItem);
				NJUtil.SendGameEvent(GameEventType.ClearMission);
				NGUITools.AddChild(ObjectManager.inst.UI_Panel.gameObject, Resources.Load("Prefabs/InteriorEffect") as GameObject);
			}
			else if (missionRewardGold != null)
			{
				// Gold rewards only send the event with the amount; coin is not changed in this
				// method.
				NJUtil.SendGameEvent(GameEventType.Gold_Effect, null, missionRewardGold.money);
			}
			DataManager.SetUserData();
		}

		public void CountMissionNum()
		{
			// Advances the rotation counter used by SettingNewMission and SetMissionReward for
			// this difficulty.
			int count = missionNumDifficulty.Get(tmpMission.difficulty);
			count++;
			missionNumDifficulty.Set(tmpMission.difficulty, count);
		}

		public void UpdateInterior(InteriorType _Type, TableContext_Mission.Reward_Node _data)
		{
			if (Dic_curInterior.ContainsKey(_Type))
			{
				// Re-applying the equipped node, or one with the same image, toggles it off, but
				// only for slots declared after Pc in the enum. Background, Desk and Pc stay
				// equipped.
				if (Dic_curInterior[_Type] == _data || (_data != null && Dic_curInterior[_Type] != null && Dic_curInterior[_Type].image == _data.image))
				{
					if (_Type > InteriorType.Pc)
					{
						Dic_curInterior[_Type] = null;
					}
				}
				else
				{
					// Any different node, including null, replaces the slot.
					Dic_curInterior[_Type] = _data;
				}
			}
			else
			{
				Dic_curInterior.Add(_Type, _data);
			}
		}

		public TableContext_Mission.Reward_Node Get_InteriorInfo(InteriorType _Type)
		{
			if (Dic_curInterior.ContainsKey(_Type))
			{
				return Dic_curInterior[_Type];
			}
			return null;
		}

		/// <summary>
		/// Ownership is tested by image, so distinct rows sharing an image count as owned.
		/// </summary>
		public bool CheckGetInterior(TableContext_Mission.Reward_Node _data)
		{
			bool isOwned = false;
			if (haveInteriorList.Find(item => item.image == _data.image) != null)
			{
				isOwned = true;
			}
			return isOwned;
		}

		/// <summary>
		/// 장착한 인테리어의 점수 보너스 합계
		/// </summary>
		public float GetInteriorBonus()
		{
			float bonus = 0f;
			// Indexes each slot directly, so all eight keys must exist, as the constructor
			// ensures; empty slots hold null and add nothing.
			if (Dic_curInterior[InteriorType.Background] != null)
			{
				bonus += Dic_curInterior[InteriorType.Background].bonus_score;
			}
			if (Dic_curInterior[InteriorType.Desk] != null)
			{
				bonus += Dic_curInterior[InteriorType.Desk].bonus_score;
			}
			if (Dic_curInterior[InteriorType.Pc] != null)
			{
				bonus += Dic_curInterior[InteriorType.Pc].bonus_score;
			}
			if (Dic_curInterior[InteriorType.Cup] != null)
			{
				bonus += Dic_curInterior[InteriorType.Cup].bonus_score;
			}
			if (Dic_curInterior[InteriorType.DeskObject] != null)
			{
				bonus += Dic_curInterior[InteriorType.DeskObject].bonus_score;
			}
			if (Dic_curInterior[InteriorType.Stand] != null)
			{
				bonus += Dic_curInterior[InteriorType.Stand].bonus_score;
			}
			if (Dic_curInterior[InteriorType.Drawer] != null)
			{
				bonus += Dic_curInterior[InteriorType.Drawer].bonus_score;
			}
			if (Dic_curInterior[InteriorType.Book] != null)
			{
				bonus += Dic_curInterior[InteriorType.Book].bonus_score;
			}
			return bonus;
		}

		public string GetInteriorImageName(TableContext_Mission.Reward_Node _node)
		{
			string imageName = string.Empty;
			if (_node != null)
			{
				// The slot number is the enum value plus one, padded to two digits, and the name
				// is padded to three. For example, an enum value of 2 named Pc with name 5 gives
				// Icon_interior_03Pc_005.
				string typeName = string.Format("{0:D2}{1}", (int)_node.type + 1, _node.type.ToString());
				string number = _node.name.ToString("000");
				imageName = string.Format("Icon_interior_{0}_{1}", typeName, number);
			}
			else
			{
				// A null node means a money reward, so the gold icon name is returned.
				imageName = "Icon_Gold";
			}
			return imageName;
		}

		public void UpdateLeaderBoard_HighScore()
		{
			string leaderboardId = "YOUR_HIGHSCORE_LEADERBOARD_ID";
			// Submits the stored best score, not the last run's score.
			EventSingleton<GameServiceManager>.Instance.UpdateLeaderBoardScore(leaderboardId, highScore);
		}

		public void UpdateLeaderBoard_HappyPoint()
		{
			string leaderboardId = "YOUR_HAPPYPOINT_LEADERBOARD_ID";
			// Submits the player-wide happy point total, not a per-city value.
			EventSingleton<GameServiceManager>.Instance.UpdateLeaderBoardScore(leaderboardId, curHappyPoint);
		}
	}
	/// <summary>
	/// 캐릭터 관련 데이터입니다.
	/// </summary>
	public class CharacterInfo
	{
		/// <summary>
		/// Grants and selects the first FREE character in table order. If there is none, the list
		/// stays empty and currentCharacter stays 0.
		/// </summary>
		public CharacterInfo(TableContext_Data data)
		{
			if (data != null)
			{
				ownedCharacterList.Clear();
				var list = data.character_list;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].char_type == TableContext_Data.Character_Node.CharacterPurchaseType.FREE)
					{
						ownedCharacterList.Add(list[i].idx);
						currentCharacter = list[i].idx;
						break;
					}
				}
			}
		}
		/// <summary>
		/// 현재 사용 중인 캐릭터의 인덱스입니다.
		/// </summary>
		public int currentCharacter = 0;
		/// <summary>
		/// 보유 중인 캐릭터 리스트입니다.
		/// </summary>
		public List<int> ownedCharacterList = new List<int>();
		/// <summary>
		/// 광고 시청 여부을 체크합니다.
		/// Index / WatchCount
		/// </summary>
		public Dictionary<int, int> watchingAds = new Dictionary<int, int>();
		/// <summary>
		/// Returns 0 for characters whose ads were never watched.
		/// </summary>
		public int GetWatchCount(int index)
		{
			return watchingAds.ContainsKey(index) ? watchingAds[index] : 0;
		}
		/// <summary>
		/// 보유 여부 체크
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public bool HasCharacter(int index)
		{
			return ownedCharacterList.Contains(index);
		}

		public Dictionary<int, bool> movedLink = new Dictionary<int, bool>();
		public bool IsMovedLink(int index)
		{
			// False until UpdateURL records the index.
			return movedLink.ContainsKey(index) ? movedLink[index] : false;
		}
		/// <summary>
		/// 사용 중인 캐릭터 변경
		/// </summary>
		/// <param name="index"></param>
		public void ChangeCharacter(int index)
		{
			// Unowned indices are ignored, and no event is sent.
			if (ownedCharacterList.Contains(index))
			{
				currentCharacter = index;
				NJUtil.SendGameEvent(GameEventType.Update_CharacterIndex, null, currentCharacter);
			}
		}
		/// <summary>
		/// 캐릭터를 구매합니다.
		/// </summary>
		/// <param name="data"></param>
		public void PurchasedCharacter(TableContext_Data.Character_Node data)
		{


			// Coin characters deduct the price through UpdateCoin with a negated value before
			// being granted and selected.
			if (data.char_type == TableContext_Data.Character_Node.CharacterPurchaseType.COIN)
			{ //코인 구매 로직
				if (!ownedCharacterList.Contains(data.idx))
				{
					int purchasedPrice = (data.char_price * -1);
					DataManager.GetData.commonInfo.UpdateCoin(purchasedPrice);
					ownedCharacterList.Add(data.idx);
					NJUtil.SendGameEvent(GameEventType.Purchased_Character, null, data.idx);
					ChangeCharacter(data.idx);
				}
			}
			else if (data.char_type == TableContext_Data.Character_Node.CharacterPurchaseType.ADS ||
					 data.char_type == TableContext_Data.Character_Node.CharacterPurchaseType.GACHA ||
					 data.char_type == TableContext_Data.Character_Node.CharacterPurchaseType.FREE ||
					 data.char_type == TableContext_Data.Character_Node.CharacterPurchaseType.INAPP)
			{
				// All other listed types grant without cost. Already-owned characters cause no
				// change and no event.
				if (!ownedCharacterList.Contains(data.idx))
				{
					ownedCharacterList.Add(data.idx);
					NJUtil.SendGameEvent(GameEventType.Purchased_Character, null, data.idx);
					ChangeCharacter(data.idx);
				}
			}
		}
		/// <summary>
		/// 광고 시청 횟수를 업데이트 합니다.
		/// </summary>
		/// <param name="index"></param>
		public void UpdateAds(int index)
		{
			if (watchingAds.ContainsKey(index))
			{
				// Increments the per-character ad count, starting at 1.
				watchingAds[index] = watchingAds[index] + 1;
			}
			else
			{
				watchingAds.Add(index, 1);
			}
			NJUtil.SendGameEvent(GameEventType.Watch_Ads_Character_Complete);
		}

		public void UpdateURL(int index)
		{
			// Recorded once; the event is sent on every call.
			if (!movedLink.ContainsKey(index))
			{
				movedLink.Add(index, true);
			}
			NJUtil.SendGameEvent(GameEventType.Update_Character_Move_Url);
		}
	}
	/// <summary>
	/// 업적 데이터
	/// </summary>
	public class AchievementInfo
	{
		/// <summary>
		/// Creates one empty AchevementData per AchievementType name, then seeds a false entry for
		/// each achievement code, skipping duplicate codes.
		/// </summary>
		public AchievementInfo(TableContext_Data data)
		{
			if (data != null)
			{
				//업적 데이터 정보 추가
				string[] names = Enum.GetNames(typeof(AchievementType));
				for (int i = 0; i < names.Length; i++)
				{
					AchievementType type = (AchievementType)Enum.Parse(typeof(AchievementType), names[i]);
					AchevementData achvData = new AchevementData();
					achievementData.Add(type, achvData);
				}

				//달성 현황 리스트 수동 추가
				for (int i = 0; i < MonoSingleton<TableManager>.Instance.achievement_table.achievement_list.Count; i++)
				{
					string code = NJUtil.GetAchievementCode(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list[i]);
					if (!achievementCompleteList.ContainsKey(code))
					{
						achievementCompleteList.Add(code, false);
					}
				}
			}
		}
		//Value  Achievement_ID
		public Dictionary<string, bool> achievementCompleteList = new Dictionary<string, bool>();
		/// <summary>
		/// 업적 클리어 현황
		/// </summary>
		// AchievementType / ***Info
		public Dictionary<AchievementType, AchevementData> achievementData = new Dictionary<AchievementType, AchevementData>();

		public int GET_FailCount()
		{
			// The number of recorded failures, fed by CharacterDie.
			return achievementData.ContainsKey(AchievementType.FAIL) ? achievementData[AchievementType.FAIL].value1 : 0;
		}

		/// <summary>
		/// Unknown ids are added as not yet submitted, so this lookup has a side effect.
		/// </summary>
		public bool IsAlreadySubmit(string id)
		{
			if (achievementCompleteList.ContainsKey(id))
			{
				return achievementCompleteList[id];
			}
			else
			{
				achievementCompleteList.Add(id, false);
				return false;
			}
		}

		public void SubmitAchievement(string id)
		{
			Debug.LogFormat("SubmitAchievement > {0}", id);
			// Marks the id as submitted, adding it if unseen.
			if (achievementCompleteList.ContainsKey(id))
			{
				achievementCompleteList[id] = true;
			}
			else
			{
				achievementCompleteList.Add(id, true);
			}
		}

		public void UpdateData(List<TableContext_Achievement.Achievement_Node> list, AchievementType _key, int _value)
		{
			// Creates a missing entry so the switch below can write into it.
			if (!achievementData.ContainsKey(_key))
			{
				AchevementData achvData = new AchevementData();
				achievementData.Add(_key, achvData);
			}
			// Counter types (COMBO, KILL, HAPPYPOINT, FAIL) accumulate: FAIL at 2 plus 1 becomes
			// 3. The other listed types overwrite with the latest value, and unlisted types leave
			// value1 alone.
			switch (_key)
			{
				case AchievementType.MAXBOOST:
					achievementData[_key].value1 = _value;
					break;
				case AchievementType.MAXPOOP:
					achievementData[_key].value1 = _value;
					break;
				case AchievementType.COMBO:
					achievementData[_key].value1 += _value;
					break;
				case AchievementType.KILL:
					achievementData[_key].value1 += _value;
					break;
				case AchievementType.HAPPYPOINT:
					achievementData[_key].value1 += _value;
					break;
				case AchievementType.LASTCOMBO:
					achievementData[_key].value1 = _value;
					break;
				case AchievementType.DEADLY:
					achievementData[_key].value1 = _value;
					break;
				case AchievementType.FAIL:
					achievementData[_key].value1 += _value;
					break;
				case AchievementType.MADPOOPER:
					achievementData[_key].value1 = _value;
					break;
				case AchievementType.CEO:
					achievementData[_key].value1 = _value;
					break;
				case AchievementType.OFFICE:
					achievementData[_key].value1 = _value;
					break;
				case AchievementType.SKIN:
					achievementData[_key].value1 = _value;
					break;
			}
			CheckUnLock(list, _key);
		}

		private void CheckUnLock(List<TableContext_Achievement.Achievement_Node> list, AchievementType _key)
		{
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// Only rows for this achievement type with a non-empty code that is not yet
					// submitted are tested.
					if (_key == list[i].ach_action)
					{
						string achievementId = NJUtil.GetAchievementCode(list[i]);

						if (!string.IsNullOrEmpty(achievementId))
						{
							bool isAlreadySubmit = IsAlreadySubmit(achievementId);
							if (!isAlreadySubmit)
							{
								if (list[i].ach_action == AchievementType.MADPOOPER) //범위 조건일때
								{
									// MADPOOPER rows need value1 inside an inclusive range: rows
									// 10-19 unlock at 15.
									if (list[i].ach_count1 <= achievementData[_key].value1 && list[i].ach_count2 >= achievementData[_key].value1)
									{
										EventSingleton<GameServiceManager>.Instance.UnlockAchievement(_key, achievementId);
									}
								}
								else if (IsComplete(_key, list[i].ach_count1))
								{ //이전 업적이 클리어된 상태로 다음을 체크하도록 함.
									// Other rows unlock once value1 reaches ach_count1. This
									// method does not mark the code submitted; SubmitAchievement
									// does that.
									EventSingleton<GameServiceManager>.Instance.UnlockAchievement(_key, achievementId);
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Logs a warning and reports false when the type has no data entry.
		/// </summary>
		private bool IsComplete(AchievementType _key, int _value)
		{
			bool isComplete = false;
			if (achievementData.ContainsKey(_key))
			{
				isComplete = achievementData[_key].value1 >= _value;
			}
			else
			{
				Debug.LogWarningFormat("{0} 키가 없습니다. 확인해주세요.", _key);
			}
			return isComplete;
		}
		/// <summary>
		/// Only value1 is read in this file.
		/// </summary>
		public class AchevementData
		{
			public int value1;
			public int value2;
			public int value3;
			public List<int> valueList = new List<int>();
		}
	}
	/// <summary>
	/// 퀘스트 데이터입니다.
	/// </summary>
	public class QuestInfo
	{
		/// <summary>
		/// One progress entry per quest row in table order, with the first entry current.
		/// </summary>
		public QuestInfo(TableContext_Data data)
		{
			if (data != null)
			{
				for (int i = 0; i < data.quest_list.Count; i++)
				{
					QuestProgressInfo info = new QuestProgressInfo();
					info.quest_id = data.quest_list[i].quest_id;
					info.quest_index = data.quest_list[i].idx;
					progressList.Add(info);
				}
				currentProgressIndex = 0;
			}
		}
		public int currentProgressIndex = 0;
		public List<QuestProgressInfo> progressList = new List<QuestProgressInfo>();
		/// <summary>
		/// Also true for an empty list.
		/// </summary>
		public bool IsAllClearQuest()
		{
			bool result = true;
			for (int i = 0; i < progressList.Count; i++)
			{
				if (!progressList[i].isCompleted)
				{
					result = false;
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// No break is used, so the last matching entry decides; no match returns false. The string
		/// overload below works the same way.
		/// </summary>
		public bool IsClearQuest(int questIndex)
		{
			bool result = false;
			for (int i = 0; i < progressList.Count; i++)
			{
				if (progressList[i].quest_index == questIndex)
				{
					result = progressList[i].isCompleted;
				}
			}
			return result;
		}

		public bool IsClearQuest(string quest_id)
		{
			bool result = false;
			for (int i = 0; i < progressList.Count; i++)
			{
				if (progressList[i].quest_id == quest_id)
				{
					result = progressList[i].isCompleted;
				}
			}
			return result;
		}

		/// <summary>
		/// currentProgressIndex must lie within progressList.
		/// </summary>
		public QuestProgressInfo CurrentQuest()
		{
			return progressList[currentProgressIndex];
		}
		/// <summary>
		/// Moves on without marking the current quest complete, so the skipped quest can come round
		/// again.
		/// </summary>
		public void SkipQuest(List<TableContext_Data.Quest_Node> data)
		{
			RefreshQuestData(data);
			NextQuest(data);
			NJUtil.SendGameEvent(GameEventType.Quest_SkipComplete);
		}

		public void CompleteQuest(List<TableContext_Data.Quest_Node> data)
		{

			// The reward is read from the TableManager row matching quest_id, not from the list
			// passed in.
			TableContext_Data.Quest_Node questInfo = progressList[currentProgressIndex].GetQuestTableData();
			if (questInfo.reward_type == TableContext_Data.Quest_Node.RewardType.COIN)
			{
				DataManager.GetData.commonInfo.UpdateCoin(questInfo.reward_value);
			}
			else if (questInfo.reward_type == TableContext_Data.Quest_Node.RewardType.ITEM)
			{
				DataManager.GetData.commonInfo.UpdateItem(questInfo.reward_value, 1);
			}
			else if (questInfo.reward_type == TableContext_Data.Quest_Node.RewardType.CHARACTER)
			{
				TableContext_Data.Character_Node charInfo = MonoSingleton<TableManager>.Instance.GetData().character_list.Find(item => item.idx == questInfo.reward_value);
				if (charInfo != null)
				{
					// Only FREE characters are granted as quest rewards; a COIN character gives
					// nothing here.
					if (charInfo.char_type == TableContext_Data.Character_Node.CharacterPurchaseType.FREE)
					{
						DataManager.GetData.characterInfo.PurchasedCharacter(charInfo);
					}
					else if (charInfo.char_type == TableContext_Data.Character_Node.CharacterPurchaseType.COIN)
					{
						//현재 퀘스트 타입은 보유중이면 퀘스트 실패(드랍)는 아직 없음
					}
				}
			}
			// Marked before the refresh. The alignment step can clear this flag if the entry no
			// longer lines up with the table.
			progressList[currentProgressIndex].isCompleted = true;
			RefreshQuestData(data);
			NextQuest(data);
			NJUtil.SendGameEvent(GameEventType.Quest_RewarComplete);
		}

		public class QuestProgressInfo
		{
			public int quest_index = 0;
			public string quest_id;
			public bool isCompleted = false;

			public int value1 = 0;

			public List<int> valueList = new List<int>();

			public QuestProgressInfo()
			{

			}

			public int GetCurrentCount
			{
				get
				{
					return 0;
				}
			}
			public int GetGoal
			{
				get
				{
					return GetQuestTableData().quest_count;
				}
			}
			public bool IsCompleteQuest
			{
				get
				{
					return GetGoal <= GetCurrentCount;
				}
			}
			/// <summary>
			/// Called when NextQuest makes this entry current.
			/// </summary>
			public void InitValue()
			{
				value1 = 0;
				valueList.Clear();
			}
			public void ChangeValue(int _value)
			{
				value1 = _value;
			}
			public void AddValue(int _value)
			{
				value1 += _value;
			}
			public void AddValueList(int _value)
			{
				// Keeps valueList free of duplicates.
				if (!valueList.Contains(_value))
				{
					valueList.Add(_value);
				}
			}

			public TableContext_Data.Quest_Node GetQuestTableData()
			{
				// Looks up by quest_id and returns null when the table has no such quest.
				return MonoSingleton<TableManager>.Instance.GetData().quest_list.Find(item => item.quest_id == quest_id);
			}
		}

		private void RefreshQuestData(List<TableContext_Data.Quest_Node> data)
		{
			//퀘스트 사이즈와 진행 데이터 사이즈가 다르다면 수정
			if (progressList.Count != data.Count)
			{
				//진행 리스트보다 실질적 퀘스트 리스트가 더 적을 경우
				//퀘스트 리스트 참조인덱스 i 를 증가시키면서 내림차순 for문을 돌며 유효하지 않은 진행 정보 삭제.
				for (int i = progressList.Count - 1; i > -1; i--)
				{
					// Walks backward so RemoveAt does not shift entries not yet visited.
					if (data.Find(item => progressList[i].quest_index == item.idx) == null)
					{
						progressList.RemoveAt(i);
					}
				}
				//퀘스트 리스트가 더 많을 경우
				//유효하지 않은 퀘스트index가 추가되어 있는 지 확인. 있다면 제거.
				//퀘스트 리스트 참조인덱스 i 를 증가시키면서 오름차순 for문을 돌며 유효한 진행 정보 추가.
				for (int i = 0; i < data.Count; i++)
				{
					if (progressList.Find(item => data[i].idx == item.quest_index) == null)
					{
						QuestProgressInfo newInfo = new QuestProgressInfo();
						newInfo.quest_id = data[i].quest_id;
						newInfo.quest_index = data[i].idx;
						progressList.Add(newInfo);
					}
				}
				//퀘스트 리스트 index 오름차순 정렬.
				progressList.Sort((a, b) => a.quest_index.CompareTo(b.quest_index));
			}

			//퀘스트 사이즈와 진행 데이터 사이즈가 다를 경우 방어 코드
			if (progressList.Count != data.Count)
			{
				//이 부분이 터진다면 로직의 증감 과정 혹은 조건문에 문제가 있다는 의미.
				Debug.LogError("로직에 문제가 있습니다. 확인해주세요!");
			}
			//퀘스트 리스트 index 수정
			for (int i = 0; i < progressList.Count; i++)
			{
				// Pairs entries with the table by position. Any mismatch takes the table's id and
				// index and loses its completed flag, which also covers equal counts with changed
				// contents.
				if (progressList[i].quest_id != data[i].quest_id || progressList[i].quest_index != data[i].idx)
				{
					progressList[i].quest_index = data[i].idx;
					progressList[i].quest_id = data[i].quest_id;
					progressList[i].isCompleted = false;
				}
			}
		}
		private void NextQuest(List<TableContext_Data.Quest_Node> data)
		{
			// When every entry is complete, the index is left unchanged; the check also guarantees
			// the loop below finds an open entry.
			if (!IsAllClearQuest())
			{
				int _tempIndex = currentProgressIndex + 1;
				while (true)
				{
					// Wraps past the end back to 0 and skips completed entries. With 4 entries,
					// current 3, entry 0 done and 1 open, the result is 1. The current entry can
					// be chosen again if it is the only open one.
					if (progressList.Count - 1 < _tempIndex)
					{
						_tempIndex = 0;
					}
					if (progressList[_tempIndex].isCompleted)
					{
						_tempIndex += 1;
					}
					else
					{
						break;
					}
				}
				currentProgressIndex = _tempIndex;
				progressList[currentProgressIndex].InitValue();
			}
		}
	}
	/// <summary>
	/// 재화 광고 시청 데이터입니다.
	/// </summary>
	public class CurrencyInfo
	{
		/// <summary>
		/// Each ADS currency row starts at DateTime.MinValue, which GetRemainSeconds treats as
		/// never watched.
		/// </summary>
		public CurrencyInfo(TableContext_Data data)
		{
			if (data != null)
			{
				lastAdsTimeDict.Clear();
				for (int i = 0; i < data.currency_list.Count; i++)
				{
					if (data.currency_list[i].purchase_type == TableContext_Data.Currency_Node.PurchaseType.ADS)
					{
						lastAdsTimeDict.Add(data.currency_list[i].idx, DateTime.MinValue);
					}
				}
			}
		}
		/// <summary>
		/// 마지막 광고시청 시간을 체크합니다.
		/// </summary>
		public Dictionary<int, DateTime> lastAdsTimeDict = new Dictionary<int, DateTime>();
		/// <summary>
		/// 재화 데이터 (idx)을 기준으로 다음 충전까지 남은 시간을 체크합니다.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public int GetRemainSeconds(TableContext_Data.Currency_Node data)
		{
			// The refresh runs first so an ADS row missing from the dictionary gets its entry
			// before the lookup below.
			RefreshDictionary(data);
			if (data.purchase_type == TableContext_Data.Currency_Node.PurchaseType.INAPP)
			{
				return 0;
			}
			DateTime lastAdTime = lastAdsTimeDict[data.idx];

			if (lastAdTime.CompareTo(DateTime.MinValue) == 0)
			{
				return 0;
			}
			// The cooldown is purchase_value minutes from the last view. For example, last 10:00,
			// value 30 and now 10:20 leave 600 seconds.
			DateTime nextTime = lastAdTime.AddMinutes(data.purchase_value);
			DateTime nowTime = NJUtil.GetTime();
			if (nextTime.CompareTo(nowTime) > 0)
			{
				// Truncated to whole seconds; a past cooldown returns 0.
				return (int)(nextTime - nowTime).TotalSeconds;
			}
			else
			{
				return 0;
			}
		}
		/// <summary>
		/// 재화 데이터 (idx)을 기준으로 광고를 시청합니다.
		/// </summary>
		/// <param name="data"></param>
		public void ViewAds(TableContext_Data.Currency_Node data)
		{
			if (data.purchase_type != TableContext_Data.Currency_Node.PurchaseType.ADS)
			{
				Debug.LogErrorFormat("요청한 테이블 데이터는 광고가 아닙니다. 확인해주세요. > {0}/{1}", data.idx, data.purchase_type);
				return;
			}
			// During a cooldown the call does nothing, with no event and no coin.
			if (data.purchase_type == TableContext_Data.Currency_Node.PurchaseType.ADS && GetRemainSeconds(data) <= 0)
			{
				DateTime lastAdTime = NJUtil.GetTime();
				if (lastAdsTimeDict.ContainsKey(data.idx))
				{
					lastAdsTimeDict[data.idx] = lastAdTime;
				}
				else
				{
					lastAdsTimeDict.Add(data.idx, lastAdTime);
				}
				// Records the view time before granting coin_value, so the cooldown starts at
				// once.
				DataManager.GetData.commonInfo.UpdateCoin(data.coin_value);
				NJUtil.SendGameEvent(GameEventType.Watch_Ads_Currency_Complete);
			}
		}
		/// <summary>
		/// 재화 데이터에 따른 Control에 필요한 데이터 노드. 안쓰는 데이터 제거 등등...
		/// </summary>
		/// <param name="data"></param>
		private void RefreshDictionary(TableContext_Data.Currency_Node data)
		{
			// Keeps the dictionary in step with the row's current type: ADS rows gain an entry,
			// INAPP rows lose any left over.
			if (data.purchase_type == TableContext_Data.Currency_Node.PurchaseType.ADS)
			{
				if (!lastAdsTimeDict.ContainsKey(data.idx))
				{
					lastAdsTimeDict.Add(data.idx, DateTime.MinValue);
				}
			}
			else if (data.purchase_type == TableContext_Data.Currency_Node.PurchaseType.INAPP)
			{
				if (lastAdsTimeDict.ContainsKey(data.idx))
				{
					lastAdsTimeDict.Remove(data.idx);
				}
			}
		}
	}
}
