using UnityEngine;

public class MotionPop : MonoBehaviour
{
	public float offset = 1;
	public float scale = 0.1f;
	public float speed = 5;

	// Use this for initialization
	public Vector3 saveSacle;
	void Start()
	{
		saveSacle = transform.localScale;
	}

	// Update is called once per frame
	void Update()
	{
		float s = Mathf.Sin(Time.time * speed);
		s = offset + s * scale;
		Vector3 sc = saveSacle * s;
		transform.localScale = sc;
	}
}
