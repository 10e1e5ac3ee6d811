using UnityEngine;

/// <summary>The round: the run's tuning (CustomData, from its headers' defaults) and the player's gauge marks.</summary>
public static partial class Boot
{
	static partial void WireRound(ObjectManager om)
	{
		var cd = Make<CustomData>("CustomData");
		cd.PlayerPositionX = 400;
		cd.InsaneDelay = cd.PerfectDelay = cd.GreatDelay = cd.GoodDelay = cd.BadDelay = 1;
		cd.RunSpeed = 3;
		// No header gives the judgements' speeds: one per band of Player.AnimationControl (3 slow … 7 very fast).
		cd.BadSpeed = 3; cd.GoodSpeed = 4; cd.GreatSpeed = 5; cd.PerfectSpeed = 6; cd.InsaneSpeed = 7;
		cd.MinCameraRange = 70;
		cd.LimitTouchEvent = 5;
		for (int i = 0; i < CommonInfo.MAX_COLON_NUM; i++) { cd.GaugeSpeed_List.Add(2); cd.Distance_List.Add(0); }
		cd.gameObject.SetActive(true);
		var player = Make<Player>("Player");
		player.gameObject.tag = "Player";
		Items(player, "tsGaugeCheck", 3);
		player.threeStage = new GaugeState[3];
		player.tweenCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		player.gameObject.AddComponent<TweenScale>().enabled = false;
		om.UI_Panel.GetComponent<Panel_UI>().uiBonus.SetActive(false);
		om.GamePause.SetActive(false);
		Camera.main.gameObject.AddComponent<TweenPosition>().enabled = false;
		player.gameObject.AddComponent<BoxCollider>().isTrigger = true; // NPCs' triggers check the player's tag
		player.gameObject.SetActive(true);

		// The NPCs on the road: CharacterImages holds the NPC (Character, its body) and its shadow; a few are recycled by NextNpcLoad.
		var npc = (GameObject)Resources.Load("Prefabs/CharacterImages");
		var body = Child(npc.transform, "Character");
		Child(npc.transform, "Shadow");
		body.AddComponent<Animator>();
		body.AddComponent<Rigidbody>();
		body.AddComponent<BoxCollider>().isTrigger = true;
		var chara = body.AddComponent<Character>();
		chara.Parent_Character = npc.transform;
		var gauge = Child(chara.UI_Character, "Gauge").transform;
		Child(gauge, "Bar"); Child(gauge, "Frame");
		var npcs = Make<CharacterManager>("CharacterManager");
		npcs.maxNPCNum = 3;
		npcs.gameObject.SetActive(true);
	}
}
