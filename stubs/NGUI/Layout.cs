// Stand-in for NGUI's layout and helpers: UIGrid and UITable (Reposition lays the children out),
// SpringPanel (springs a panel to a target over frames), UICamera (the UI camera) and NGUITools
// (AddChild, Destroy, DestroyChildren).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement;
	public float cellWidth = 200f, cellHeight = 200f;
	/// <summary>Cells per line before the next line starts; 0 keeps one line.</summary>
	public int maxPerLine;
	/// <summary>Places each active child in its cell, in child order.</summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
			if (arrangement == Arrangement.Vertical) { int s = a; a = b; b = s; }
			t.localPosition = new Vector3(a * cellWidth, -b * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>Children per row; 0 keeps one row.</summary>
	public int columns;
	public Vector2 padding;
	public List<Transform> GetChildList() { return transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList(); }
	/// <summary>Sets the children side by side, each as wide as the widgets it holds.</summary>
	public void Reposition()
	{
		float x = 0, y = 0, rowHeight = 0;
		int col = 0;
		foreach (var t in GetChildList())
		{
			var b = Measure(t);
			t.localPosition = new Vector3(x + padding.x - b.min.x, -(y + padding.y) - b.max.y, t.localPosition.z);
			x += b.size.x + padding.x * 2;
			rowHeight = Mathf.Max(rowHeight, b.size.y + padding.y * 2);
			if (columns > 0 && ++col >= columns) { col = 0; x = 0; y += rowHeight; rowHeight = 0; }
		}
	}
	static Bounds Measure(Transform t)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (var w in t.GetComponentsInChildren<UIWidget>())
		{
			var c = t.InverseTransformPoint(w.transform.position);
			var h = new Vector3(w.width / 2f, w.height / 2f, 0);
			min = any ? Vector3.Min(min, c - h) : c - h;
			max = any ? Vector3.Max(max, c + h) : c + h;
			any = true;
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}

/// <summary>Moves its object's local position toward target a little each frame, then stops itself.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		var next = Vector3.Lerp(transform.localPosition, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		bool done = (next - target).magnitude < 0.5f;
		transform.localPosition = done ? target : next;
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}

/// <summary>The UI's camera; its state is what tests set when they play the user.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>The camera of the first UICamera in the scene, null when there is none.</summary>
	public static Camera mainCamera { get { var c = FindObjectOfType<UICamera>(); return c != null ? c.GetComponent<Camera>() : null; } }
	void Awake() { if (GetComponent<Camera>() == null) gameObject.AddComponent<Camera>(); }
}

public static class NGUITools
{
	/// <summary>A copy of the prefab under the parent, at its origin with unit scale and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (parent == null) return Object.Instantiate(prefab);
		var go = Object.Instantiate(prefab, parent.transform);
		var t = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
	/// <summary>Destroys at the end of the frame, but takes a game object out of its parent at once so
	/// a Reposition in the same frame no longer counts it.</summary>
	public static void Destroy(Object obj)
	{
		var go = obj as GameObject;
		if (go != null) { go.SetActive(false); go.transform.parent = null; }
		Object.Destroy(obj);
	}
	public static void DestroyChildren(this Transform t) { while (t.childCount > 0) Destroy(t.GetChild(0).gameObject); }
}
