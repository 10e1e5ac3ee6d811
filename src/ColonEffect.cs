/*
 * The gauge-upgrade effect on a lobby gauge slot: PlayEffect shows it and replays its particles.
 */
using UnityEngine;

public class ColonEffect : MonoBehaviour
{
    public void PlayEffect()
    {
        gameObject.SetActive(true);
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
            particle.Play();
    }
}
