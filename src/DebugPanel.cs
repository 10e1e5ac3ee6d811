using UnityEngine;
using UnityEngine.UI;
using Neon;
using System;

public class DebugPanel : MonoBehaviour
{
	public static DebugPanel inst;
	public int bundleVersionCode;
	public TextGenerator textGen;
	public Text uiBuildTime;
	//----------------------
	public GameObject uiScrollView;
	public GameObject uiDescObject;
	public Text uiDesc;
	public Text uiDescSh;
	public RectTransform uiContent;
	public GameObject pfItem;
	public int itemPos;
	public float itemHeight;
	public float viewHeight;
	public float contentHeight;
	public static float lastTm;
	public static float aveTm = 10;

	//----------------------
	public static void Log(string fmt, params object[] pa)
	{
		float now = Time.time;
		// Moving average with weight 0.1: starting from aveTm 10, a call 1 s after the previous
		// one gives 10*0.9 + 1*0.1 = 9.1.
		aveTm = aveTm * 0.9f + (now - lastTm) * 0.1f;
		lastTm = now;
		if (aveTm < 0.001f)
		{
		}
		// The null check below runs inside the queued action, so it tests inst when that action
		// executes, not when Log is called.
		BackProcess.AddProc(() =>
		  { 
		if (inst == null)
		{
			return;
		}
		inst.AddLog(fmt, pa);
	}
);
	}

	public static bool NullLog<T>( T obj, string fmt, params object[] pa)
	{
		// Logs only when obj is null and returns true when it is non-null, so callers can write if
		// (!NullLog(x, ...)) return;.
		if( obj == null)
		{
			Log(fmt, pa);
		}
		return obj != null;
	}

	public static void ShowToggle()
	{
		inst.OnClickShowToggle();
	}

	public Vector2 GetAnchoredPosition(float rpos, float size)
	{
		float dx = itemPos;
		// Turns a top-down offset into a centre-based y. With viewHeight 400, contentHeight 100,
		// rpos 0 and size 30: 200 + 50 - 0 - 15 = 235.
		float dy = viewHeight / 2 + contentHeight / 2 - rpos - size / 2;
		return new Vector2(dx, dy);
	}
	public void ClearItems(RectTransform content)
	{
		for (int j = 0; j < content.childCount; j++)
		{
			Transform ch = content.GetChild(j);
			Destroy(ch.gameObject);
		}
	}

	public void AddLog(string fmt, params object[] pa)
	{
		// The count is taken before the new row is added, so the new row's stripe index is
		// itemCount + 1 and the layout loop includes it.
		int itemCount = uiContent.childCount;

		GameObject go = Instantiate(pfItem);
		go.SetActive(true);
		go.transform.parent = uiContent;
		DebugItem item = go.GetComponent<DebugItem>();
		float height = item.SetDesc(itemCount + 1, new DebugLog { text = string.Format( fmt, pa) });
		itemHeight += height;
		// Only the overflow beyond the visible area counts: itemHeight 300 with viewHeight 400
		// gives 0, and itemHeight 500 gives 100.
		contentHeight = Math.Max(itemHeight - viewHeight, 0);
		uiContent.sizeDelta = new Vector2(0, contentHeight);
		uiContent.offsetMin = new Vector2(0, -contentHeight);
		uiContent.offsetMax = new Vector2(0, 0);

		float pos = 0;
		// Every row is re-placed using its stored hight, because a change in contentHeight shifts
		// all positions.
		for (int i = 0; i < itemCount + 1; i++)
		{
			Transform ch = uiContent.GetChild(i);
			item = ch.GetComponent<DebugItem>();
			height = item.hight;
			Vector2 ap = GetAnchoredPosition(pos, height);
			RectTransform rt = ch.GetComponent<RectTransform>();
			rt.anchoredPosition = ap;
			pos += height;
		}
		// Scrolls to the bottom so the newest entry is in view.
		uiContent.anchoredPosition = new Vector3(0, contentHeight);
	}
	public void SetDesc(string fmt, params object[] pa)
	{
		string txt = string.Format(fmt, pa);
		uiDesc.text = txt;
		uiDescSh.text = txt;
	}

	public void OnClickShowToggle()
	{
		bool show = uiScrollView.activeSelf;
		uiScrollView.SetActive(!show);
		uiDescObject.SetActive(!show);
	}
	public void OnClickTestAdd()
	{
		AddLog(SBuild.New()
			.Add("Authenticate result: {0} ", false)
			.Add("userID={0} ", "234234234")			
			.Add("userName={0} ", "dsfsdfsds")
			.Add("userEmail={0} ", "dsfs@dsdf@")
			.Add("userImageURL={0} ", "231231231231231133")
			.Add("authCode={0} ", "1111323333322"));
	}

	public void OnClickButton()
	{
		try
		{

		}
		catch (System.Exception)
		{
		}
	}

	public void OnClickButton1()
	{
		try
		{
		}
		catch (System.Exception ex)
		{
			uiDesc.text = ex.ToString();
		}
	}

	void Awake()
	{
		inst = this;
		textGen = new TextGenerator();
	}

	// Use this for initialization
	void Start()
	{
		uiBuildTime.text = "bundle:" + bundleVersionCode.ToString();
		ClearItems(uiContent);
		AddLog("---- Start ----");
	}

	// Update is called once per frame
	void Update()
	{

		if (Input.GetKeyDown(KeyCode.I))
		{
			OnClickShowToggle();
		}
		if (Input.GetKeyDown(KeyCode.U))
		{
			Vector2 a = uiContent.anchoredPosition;
			a.y -= 50;
			uiContent.anchoredPosition = a;
		}
		if (Input.GetKeyDown(KeyCode.J))
		{
			Vector2 a = uiContent.anchoredPosition;
			a.y += 50;
			uiContent.anchoredPosition = a;
		}
	}
}
