// Stand-in for NGUI's widgets and simple controls (UIWidget, UISprite, UILabel, UITexture, UIPanel,
// UIAtlas, UIProgressBar, UIButton, UIAnchor): no rendering; they keep what the game sets and
// reads back, and a copy (Instantiate) keeps it too.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.All)] public sealed class DoNotObfuscateNGUIAttribute : Attribute { }

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth, mWidth = 100, mHeight = 100;
	public Color color { get { return mColor; } set { mColor = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UISprite : UIWidget
{
	[SerializeField, HideInInspector] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] Font mTrueTypeFont;
	/// <summary>A null text reads back as empty, as NGUI keeps it.</summary>
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] int mDepth;
	public int depth { get { return mDepth; } set { mDepth = value; } }
}

/// <summary>A sprite atlas: with no art here it is only the object sprites point at.</summary>
public class UIAtlas : MonoBehaviour { }

public class UIButton : MonoBehaviour { }

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public float value { get { return mValue; } set { Set(value); } }
	public void Set(float v, bool notify = true) { mValue = Mathf.Clamp01(v); }
}

/// <summary>Keeps the offset from its screen side; there is no screen to place it on.</summary>
public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset;
}
