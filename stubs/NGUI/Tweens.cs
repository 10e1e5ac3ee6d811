// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenRotation): they run over
// their duration in Update, set the value, and when done tell the receiver's callWhenFinished.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	[HideInInspector] public GameObject eventReceiver;
	[HideInInspector] public string callWhenFinished;
	float factor;

	public void PlayForward() { enabled = true; }
	public void ResetToBeginning() { factor = 0f; Sample(0f); }

	void Update()
	{
		factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
		Sample(factor);
		if (factor < 1f) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}
	protected abstract void Sample(float f);
}

/// <summary>A tween whose from and to both are unset holds its object where it is, as one set up in the editor starts.</summary>
public abstract class UITweener<T> : UITweener
{
	public T from, to;
	protected abstract T value { get; set; }
	protected virtual void Awake() { if (Equals(from, default(T)) && Equals(to, default(T))) from = to = value; }
}

public class TweenPosition : UITweener<Vector3>
{
	protected override Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void Sample(float f) { value = Vector3.LerpUnclamped(from, to, f); }
}

public class TweenScale : UITweener<Vector3>
{
	protected override Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void Sample(float f) { value = Vector3.LerpUnclamped(from, to, f); }
}

/// <summary>Turns through the Euler angles between from and to, so -720 spins twice.</summary>
public class TweenRotation : UITweener<Vector3>
{
	protected override Vector3 value { get { return transform.localEulerAngles; } set { transform.localRotation = Quaternion.Euler(value); } }
	protected override void Sample(float f) { value = Vector3.LerpUnclamped(from, to, f); }
}
