// Stand-in for Unity's uGUI (UnityEngine.UI: Text, Image, Button, Toggle, InputField, TextGenerator;
// and UnityEngine.Canvas): no rendering; values are kept, events fire as the user's actions would.
// Text is measured with fixed-width glyphs of half the font size.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); } }
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		string mText = "";
		public string text { get { return mText; } set { mText = value ?? ""; } }
		public int fontSize { get; set; } = 14;
		public TextGenerationSettings GetGenerationSettings(Vector2 extents) { return new TextGenerationSettings { generationExtents = extents, fontSize = fontSize }; }
	}

	public struct TextGenerationSettings
	{
		public Vector2 generationExtents;
		public int fontSize;
	}

	/// <summary>Measures text as lines of fixed-width glyphs, wrapped at the extents' width when it has one.</summary>
	public class TextGenerator
	{
		public float GetPreferredWidth(string str, TextGenerationSettings s)
		{
			float w = 0;
			foreach (var line in (str ?? "").Split('\n')) w = Mathf.Max(w, line.Length * s.fontSize * 0.5f);
			return s.generationExtents.x > 0 ? Mathf.Min(w, s.generationExtents.x) : w;
		}
		public float GetPreferredHeight(string str, TextGenerationSettings s)
		{
			float glyph = s.fontSize * 0.5f;
			int perLine = s.generationExtents.x >= glyph && glyph > 0 ? Mathf.FloorToInt(s.generationExtents.x / glyph) : int.MaxValue;
			int lines = 0;
			foreach (var line in (str ?? "").Split('\n')) lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
			return lines * s.fontSize;
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		bool mIsOn;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		/// <summary>A change tells onValueChanged, as a tap on the toggle does.</summary>
		public bool isOn { get { return mIsOn; } set { if (mIsOn == value) return; mIsOn = value; onValueChanged.Invoke(value); } }
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		string mText = "";
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		/// <summary>A change tells onValueChanged; a test ends an edit with onEndEdit.Invoke(text).</summary>
		public string text { get { return mText; } set { value = value ?? ""; if (mText == value) return; mText = value; onValueChanged.Invoke(value); } }
	}
}
