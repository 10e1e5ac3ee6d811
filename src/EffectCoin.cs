/*
 * A flying coin made for each Gold_Effect (result screen, welcome gold): its gold is credited to
 * the player's coins, the coin counter is told (Gold_Effect_End), and the coin goes after its flight.
 */
using UnityEngine;

public class EffectCoin : MonoBehaviour
{
    public void setGold(int _gold)
    {
        DataManager.GetData.commonInfo.UpdateCoin(_gold);
        NJUtil.SendGameEvent(GameEventType.Gold_Effect_End);
        Destroy(gameObject, 0.5f);
    }
}
