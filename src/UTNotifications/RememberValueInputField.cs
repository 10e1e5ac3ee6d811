/*
 * Saves an InputField's text in PlayerPrefs under a key built from its transform. Awake restores
 * the text, using the current text as the default, and the text is saved each time editing ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UTNotifications
{
    [RequireComponent(typeof(InputField))]
    public class RememberValueInputField : MonoBehaviour
    {
        private InputField inputField;
        private string uniqueName;

        void Awake()
        {
            inputField = GetComponent<InputField>();
            uniqueName = SampleUtils.UniqueName(transform);

            inputField.text = PlayerPrefs.GetString(uniqueName, inputField.text);

            inputField.onEndEdit.AddListener(OnEndEdit);
        }

        void OnEndEdit(string value)
        {
            PlayerPrefs.SetString(uniqueName, value);
        }
    }
}
