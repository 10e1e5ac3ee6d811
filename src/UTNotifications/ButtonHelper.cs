/*
 * Greys out the Button's child Text while the Button is not interactable. When the Button becomes
 * interactable again, the text gets back the color it had at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UTNotifications
{
    [RequireComponent(typeof(Button))]
    public class ButtonHelper : MonoBehaviour
    {
        private Button button;
        private Text text;
        private Color initialColor;
        public Color DisabledColor = new Color(0.462F, 0.482F, 0.494F);
        private bool lastInteractable = true;

        void Start()
        {
            button = GetComponent<Button>();
            text = transform.GetComponentInChildren<Text>();
            initialColor = text.color;
        }

        void Update()
        {
            // The color is only changed when interactable flips. lastInteractable starts as true,
            // which matches the initial color.
            if (lastInteractable != button.interactable)
            {
                lastInteractable = button.interactable;
                text.color = lastInteractable ? initialColor : DisabledColor;
            }
        }
    }
}
