/*
 * Shows a panel with a title and a description. Show defers the update through BackProcess.AddProc
 * to the panel held by BackProcess, and OnOK hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticePanel : MonoBehaviour
{
	public Text uiTitle;
	public Text uiDesc;

	public static void Show(string title, string desc)
	{
		BackProcess.AddProc(()=>{
			BackProcess.inst.notice.ShowDesc(title, desc);
		});
	}
	
	public void ShowDesc(string title, string desc)
	{
		gameObject.SetActive(true);
		uiTitle.text = title;
		uiDesc.text = desc;
	}
	
	public void OnOK()
	{
		gameObject.SetActive(false);
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
