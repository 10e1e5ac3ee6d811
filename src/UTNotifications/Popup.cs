/*
 * Each AddItem call clones ItemPrefab under this object. It sets the label on the first Text found
 * in the clone's children and wires the action to the first Button found there.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UTNotifications
{
    public class Popup : MonoBehaviour
    {
        public GameObject ItemPrefab;

        public void AddItem(string label, UnityAction action)
        {
            var item = Instantiate(ItemPrefab, this.transform, false);
            var text = item.GetComponentInChildren<Text>();
            text.text = label;

            var button = item.GetComponentInChildren<Button>();
            button.onClick.AddListener(action);
        }
    }
}
