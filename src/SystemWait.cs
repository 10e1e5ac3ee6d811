/*
 * Shows a blinking wait message that hides itself after a set time. Show and Hide are deferred
 * through BackProcess.AddProc.
 */
using UnityEngine;
using UnityEngine.UI;
using Neon;

public class SystemWait : MonoBehaviour
{
	//!< 表示 指定した時間経ったら勝手に消える
	public static void Show(float limTime, string fmt, params object[] pa)
	{
		BackProcess.AddProc(()=>{
			// 画面操作を止める
			BackProcess.inst.syswait.ShowDesc(fmt, pa);
			// Untitled, so each Show adds its own timer, and the first one to expire hides the
			// panel.
			MDelay.Begin(BackProcess.inst.gameObject, limTime, () =>
			{
				BackProcess.inst.syswait.HideDesc();
			});
		});
	}

	public Text uiDesc;
	
	public static void Hide()
	{
		BackProcess.AddProc(()=>{
			// 画面操作を再開する
			BackProcess.inst.syswait.HideDesc();
		});
	}
	
	public void ShowDesc(string fmt, params object[] pa)
	{
		gameObject.SetActive(true);
		uiDesc.text = string.Format(fmt, pa);
	}

	public void HideDesc()
	{
		gameObject.SetActive(false);
	}

	void Start () {
	
	}
	
	void FixedUpdate () {
		//!< 点滅させる
		var a = Mathf.Sin(Time.time * 10.0f) * 0.3f + 0.7f;
		uiDesc.color = Color.white * a + Color.black * (1-a);
	}
}
