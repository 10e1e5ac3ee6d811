using UnityEngine;

/// <summary>The debug tools the option popup's Debug button shows: TestLocationService's base object holds,
/// hidden, the log console (DebugPanel, its hidden row template and its toggle button) and the sign-in and ad testers.</summary>
public static partial class Boot
{
	static partial void WireServices(ObjectManager om)
	{
		var test = Make<TestLocationService>("TestLocationService");
		var tools = test.baseObject.transform;
		test.baseObject.SetActive(false);
		var panel = Child(tools, "DebugPanel").AddComponent<DebugPanel>();
		panel.bundleVersionCode = 1; // the version code of Application.version 1.0.0
		panel.viewHeight = 360; // no header gives the scroll view's size: half the 720-high screen
		panel.pfItem.AddComponent<DebugItem>();
		panel.pfItem.SetActive(false);
		foreach (var t in new[] { typeof(BtnDebug), typeof(GPGS_Tester), typeof(ServiceGPGS), typeof(AdmobTester) }) Child(tools, t.Name).AddComponent(t);
		test.gameObject.SetActive(true);
	}
}
