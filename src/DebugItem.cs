/*
 * Lays out one row of the debug log. It shades alternate rows, sets the text and its shadow copy,
 * and resizes the background to the text's preferred height. The height is measured with the
 * TextGenerator that DebugPanel.inst creates, so that panel must exist before any row is sized.
 */
using UnityEngine;
using UnityEngine.UI;
using Neon;

public class DebugLog
{
	public string text;
}

public class DebugItem : MonoBehaviour
{
	public float hight;
	public Image uiBack;
	public Text uiText;
	public Text uiShadow;
	public float SetDesc( int i, DebugLog log)
	{
		// Even indices get a black tint and odd ones a white tint, both at 0.2 alpha, which gives
		// striped rows.
		float c = (i % 2 == 0) ? 0 : 1;
		uiBack.color = new Color( c, c, c, 0.2f);
		uiText.text = log.text;
		uiShadow.text = log.text;

		Vector2 sz = uiBack.rectTransform.sizeDelta;
		hight = GetHeight();
		uiBack.rectTransform.sizeDelta = new Vector2( sz.x ,hight);
		return hight;
	}

	public float GetHeight()
	{
		return GetTextSize( uiText, uiText.text).y + 6;
	}
	public static Vector2 GetTextSize(Text ui, string text)
	{
		TextGenerationSettings set = ui.GetGenerationSettings(ui.rectTransform.rect.size);
		float w = DebugPanel.inst.textGen.GetPreferredWidth(text, set);
		float h = DebugPanel.inst.textGen.GetPreferredHeight(text, set);
		return new Vector2(w, h);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
