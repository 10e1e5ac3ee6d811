/*
 * Click handler that toggles the on-screen debug log panel's visibility.
 */
using UnityEngine;

public class BtnDebug : MonoBehaviour
{

	public void OnClick()
	{
		DebugPanel.ShowToggle();
	}
}
