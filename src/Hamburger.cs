/*
 * Each time it is enabled, resets a food icon to the origin, may spin it with a short random
 * rotation tween, then moves it along a cubic Bezier toward the lobby's food button and hides
 * itself on arrival. It is only deactivated, not destroyed, so enabling it again restarts the
 * whole flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hamburger : MonoBehaviour
{
	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;
	private float t;

	public bool rotate = false;

	private void OnEnable()
	{
		transform.localPosition = new Vector3(0, 0, 0);
		transform.localRotation = Quaternion.identity;
		transform.localScale = new Vector3(1, 1, 1);

		if (rotate)
		{
			float zrot = Random.Range(-720f, 720f);

			var tween = GetComponent<TweenRotation>();

			tween.ResetToBeginning();
			tween.from = new Vector3(0, 0, 0);
			tween.to = new Vector3(0, 0, zrot);
			tween.duration = 0.25f;
			tween.PlayForward();
		}

		var hudPos = new Vector3(520, -10, 0);
		var endHeight = 10f;
		if (UI_Lobby.inst)
		{
			hudPos = UI_Lobby.inst.Button_Food.transform.position;
			// Converts the button's world position into the lobby's local space; at 4:3 the value
			// is divided by 0.75 and the end height raised to 30, and without a lobby the fallback
			// (520,-10) is used.
			hudPos = UI_Lobby.inst.transform.worldToLocalMatrix.MultiplyPoint(hudPos);

			if (GameManager.Instance.currentResolution == ResolutionType.resolution_4v3)
			{
				hudPos = hudPos / 0.75f;
				endHeight = 30;
			}
		}

		p0 = new Vector3(0, 0, 0);
		p1 = new Vector3(0, 50, 0);
		// The path rises to y 50, runs across to the mirrored x of the button and drops to endHeight;
		// e.g. hudPos.x 520 ends at (-520,10).
		p2 = new Vector3(-hudPos.x, 50, 0);
		p3 = new Vector3(-hudPos.x, endHeight, 0);
		t = 1f;

		StartCoroutine(Bezier());
	}

	private IEnumerator Bezier()
	{
		float time = 0;
		while (true)
		{
			yield return new WaitForEndOfFrame();
			// A factor of 4 gives roughly a quarter-second flight.
			time += Time.deltaTime * 4;
			transform.localPosition = GetPointOnBezierCurve(p0, p1, p2, p3, time);
			if (time >= t)
			{
				break;
			}
		}

		gameObject.SetActive(false);
	}

	private void MoveEnd()
	{
		gameObject.SetActive(false);
	}

	private Vector3 GetPointOnBezierCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		// Cubic Bernstein form (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3; at t 0.5 the
		// weights are 0.125, 0.375, 0.375, 0.125.
		float u = (1 - t) * 1;
		float t2 = t * t;
		float u2 = u * u;
		float u3 = u2 * u;
		float t3 = t2 * t;

		return u3 * p0 + 3 * u2 * t * p1 + 3 * u * t2 * p2 + t3 * p3;
	}
}
