/*
 * Keeps a button interactable only while every listed ValidatedInputField matches its pattern. All
 * the fields are checked again each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UTNotifications
{
    [RequireComponent(typeof(Button))]
    public class ValidatedInputDependent : MonoBehaviour
    {
        public bool AllowWhenPushDisabled;

        public ValidatedInputField[] ValidatedInputFields;

        private Button button;

        void Start()
        {
            // If AllowWhenPushDisabled is set and neither Firebase nor Amazon push is enabled in
            // Settings, the component disables itself. Update then never runs, and the button
            // keeps whatever state it already has.
            if (AllowWhenPushDisabled && !PushNotificationsEnabled())
            {
                enabled = false;
            }
            else
            {
                button = GetComponent<Button>();
            }
        }

        void Update()
        {
            bool valid = true;
            // The loop stops at the first invalid field. An empty array leaves the button
            // interactable.
            foreach (var validated in ValidatedInputFields)
            {
                if (!validated.IsValid())
                {
                    valid = false;
                    break;
                }
            }
            button.interactable = valid;
        }

        bool PushNotificationsEnabled()
        {
            return Settings.Instance.PushNotificationsEnabledFirebase || Settings.Instance.PushNotificationsEnabledAmazon;
        }
    }
}
