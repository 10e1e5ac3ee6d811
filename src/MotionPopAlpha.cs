using UnityEngine;

public class MotionPopAlpha : MonoBehaviour
{
	public Color c1;
	public Color c2;
	public UIWidget uiWidget;

	public float offset = 1;
	public float scale = 0.1f;
	public float speed = 5;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		float s = Mathf.Sin(Time.time * speed);
		s = s * scale + offset;
		Color c = c1 * (1 - s) + c2 * (s);
		uiWidget.color = c;
	}
}
