/*
 * Hides its GameObject until the Manager reports that it is initialized, then shows the object
 * again and unsubscribes. If the Manager is already initialized at Start, nothing changes.
 */
using UnityEngine;

namespace UTNotifications
{
	public class WaitForInitialized : MonoBehaviour
	{
		void Start ()
		{
            if (!Manager.Instance.Initialized)
            {
                Manager.Instance.OnInitialized += OnInitialized;
                gameObject.SetActive(false);
            }
		}

        void OnDestroy()
        {
            // Unsubscribes on destroy in case initialization never arrived. The null check covers
            // the case where the Manager is already gone.
            if (Manager.Instance != null)
            {
                Manager.Instance.OnInitialized -= OnInitialized;
            }
        }

        void OnInitialized()
        {
            gameObject.SetActive(true);
            Manager.Instance.OnInitialized -= OnInitialized;
        }
	}
}
