/*
 * Caches its own BoxCollider on wake and tests each trigger contact for the Player tag.
 */
using UnityEngine;

public class NPCHit : MonoBehaviour
{
    public BoxCollider CheckBox;

    private void Awake()
    {
        CheckBox = GetComponent<BoxCollider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
        }
    }
}
