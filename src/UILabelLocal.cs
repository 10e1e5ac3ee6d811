/*
 * Sets the first child UILabel's text to the caption for textID each time the object is enabled.
 */
using UnityEngine;


public class UILabelLocal : MonoBehaviour {
    public string textID;

    void OnEnable()
    {
        GetComponentInChildren<UILabel>().text = MonoSingleton<TableManager>.Instance.GetCaption(textID);
    }
}
