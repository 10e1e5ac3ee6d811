using UnityEngine;

public class MotionDelay : MonoBehaviour
{
	public GameObject target;
	public bool set;
	public float delay;
	public float startTime;
	// Use this for initialization
	void Start()
	{
		startTime = Time.time;
	}

	// Update is called once per frame
	void Update()
	{
		if (Time.time - startTime > delay)
		{
			target.SetActive(set);
			enabled = false;
		}
	}
}
