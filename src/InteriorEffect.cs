/*
 * Flies the mission-reward interior icon from where it spawns to a fixed screen point along a
 * randomly bent cubic Bezier curve, then destroys itself. Start sets the sprite, builds the four
 * control points and starts the Bazier coroutine, which moves the icon once per frame.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class InteriorEffect : MonoBehaviour
{
	public UISprite sprite_interior;
	private Vector3 destpos;

	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;

	private TableContext_Mission.Reward_Node Reward_Node;
	private float t;

	// Use this for initialization
	private void Start()
	{
		Reward_Node = DataManager.GetData.commonInfo.missionRewardItem;
		sprite_interior.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(DataManager.GetData.commonInfo.missionRewardItem);
		float x = -514f;
		float y = -208f;
		destpos = new Vector3(x, y);

		float offsetX = 0;
		float offsetY = 0;

		// Each axis picks its sign on its own, and Random.Range with ints excludes the upper
		// bound, so each offset is 50 to 149 or -150 to -51.
		int ranPosx = Random.Range(0, 2);
		int ranPosy = Random.Range(0, 2);

		if (ranPosx == 0)
		{
			offsetX = Random.Range(50, 150);
		}
		else
		{
			offsetX = Random.Range(-150, -50);
		}

		if (ranPosy == 0)
		{
			offsetY = Random.Range(50, 150);
		}
		else
		{
			offsetY = Random.Range(-150, -50);
		}

		p0 = transform.localPosition;
		p3 = destpos;

		// p1 and p2 share one offset, so both ends bow the same way; e.g. offset (100,-80) from a
		// start of (0,0) gives p1 (100,-80) and p2 (-414,-288).
		p1 = new Vector3(p0.x + offsetX, p0.y + offsetY, 0);
		p2 = new Vector3(p3.x + offsetX, p3.y + offsetY, 0);

		t = 1f;

		StartCoroutine(Bazier());
	}

	private IEnumerator Bazier()
	{
		float time = 0;
		while (true)
		{
			yield return new WaitForEndOfFrame();
			// Doubling deltaTime makes the flight last about half a second before time reaches t.
			time += Time.deltaTime * 2;
			transform.localPosition = CommonInfo.GetPointOnBezierCurve(p0, p1, p2, p3, time);
			if (time >= t)
			{
				break;
			}
		}

		gameObject.SetActive(false);

		NGUITools.Destroy(gameObject);
	}
}
