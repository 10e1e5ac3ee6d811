/*
 * Sends CoinRain_End whenever this object is disabled, so listeners learn the coin rain has
 * finished.
 */
using UnityEngine;

public class CoinRain : MonoBehaviour
{
    void OnDisable()
    {
        NJUtil.SendGameEvent(GameEventType.CoinRain_End);
    }
}
