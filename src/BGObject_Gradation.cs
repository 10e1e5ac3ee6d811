/*
 * Each time the object is enabled, it jumps to local x 1440 and slides left at BGManager's speed
 * per second until x reaches 0, where it snaps to 0 and the coroutine ends.
 */
using UnityEngine;
using System.Collections;

public class BGObject_Gradation : MonoBehaviour 
{
	void OnEnable()
	{
		gameObject.transform.localPosition = new Vector3(1440f, 0f, 0f);
		StartCoroutine(GradationMove());
	}

	IEnumerator GradationMove()
	{
		while(true)
		{		
			yield return new WaitForEndOfFrame();

			if(gameObject.transform.localPosition.x > 0f)
			{
				gameObject.transform.Translate(-EventSingleton<BGManager>.Instance.speed*Time.deltaTime, 0f, 0f);
			}
			if(gameObject.transform.localPosition.x <= 0f)
			{
				gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				break;
			}
		}
	}
}
