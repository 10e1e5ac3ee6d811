/*
 * Per-coin state for pooled homing coins: an identifying index plus active and hit flags.
 */
using UnityEngine;

public class HomingCoinInfo 
{

    public int uniqueIndex = 0;
    // 동전을 활성화 비활성화 처리. ObjectPool 원리 그대로 적용
    public bool isActiveItem = false;
    // 동전과 호밍되는 애는 충돌되지 않도록 깨주기 위한것.
    public bool isHit = false;


	public HomingCoinInfo ()
    {
		
	}	
}
