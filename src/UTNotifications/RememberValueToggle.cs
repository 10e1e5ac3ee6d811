/*
 * Saves a Toggle's state in PlayerPrefs as an int, with 1 for on and 0 for off, under a key built
 * from its transform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UTNotifications
{
    [RequireComponent(typeof(Toggle))]
    public class RememberValueToggle : MonoBehaviour
    {
        private Toggle toggle;
        private string uniqueName;

        void Awake()
        {
            toggle = GetComponent<Toggle>();
            uniqueName = SampleUtils.UniqueName(transform);

            // Any stored nonzero value reads as on. When no key exists yet, the toggle's current
            // state is used as the default.
            toggle.isOn = (PlayerPrefs.GetInt(uniqueName, toggle.isOn ? 1 : 0) == 0) ? false : true;

            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        void OnValueChanged(bool value)
        {
            PlayerPrefs.SetInt(uniqueName, value ? 1 : 0);
        }
    }
}
