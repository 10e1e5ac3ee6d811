/*
 * Toggles a popup menu. The first click instantiates PopupPrefab under the parent Canvas and fills
 * it from MenuItems through Popup.AddItem, and the next click destroys it. Whether the popup
 * reference is null is the only toggle state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UTNotifications
{
    [RequireComponent(typeof(Button))]
    public class MoreButton : MonoBehaviour
    {
        public GameObject PopupPrefab;

        /// <summary>
        /// Pairs a label with the action that the label's menu button invokes.
        /// </summary>
        public struct PopupMenuItem
        {
            public readonly string label;
            public readonly UnityAction action;

            public PopupMenuItem(string label, UnityAction action)
            {
                this.label = label;
                this.action = action;
            }
        }

        public MoreButton.PopupMenuItem[] MenuItems;

        private GameObject popup;

        public static MoreButton FindInstance()
        {
            return FindObjectOfType<MoreButton>();
        }

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => OnClick());
        }

        void OnClick()
        {
            if (popup != null)
            {
                Destroy(popup);
                popup = null;
            }
            else
            {
                // The popup is created with worldPositionStays false, so it takes the canvas's
                // layout. The prefab must carry a Popup component.
                popup = Instantiate(PopupPrefab, GetComponentInParent<Canvas>().transform, false);
                var script = popup.GetComponent<Popup>();

                // Items are added in array order.
                foreach (var item in MenuItems)
                {
                    script.AddItem(item.label, item.action);
                }
            }
        }
    }
}
