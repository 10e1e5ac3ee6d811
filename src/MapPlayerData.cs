/*
 * Holds the map tool's test-run speed and travel totals. Speed starts at RUN_SPEED, ApplySlow
 * lowers it toward MIN_SPEED and ResetSpeed restores it, while ResetDistance clears the totals.
 */
using UnityEngine;

public class MapPlayerData : MonoSingleton<MapPlayerData>
{
    [Header("앞으로 달리는 속도")]
    public float RUN_SPEED = 4f;
    [Header("옆으로 이동하는 속도")]
    public float SIDE_SPEED = 20f;
    [Header("감속 했을시 최저 속도")]
    public float MIN_SPEED = .5f;
    [Header("감속 할때 적용하는 힘")]
    public float STOP_POWER = 2f;
    [Header("현재 속도")]
    public float CurSpeed;

    [Header("총 이동 시간")]
    public float TotalTime;
    [Header("총 이동 거리")]
    public float Total_Distance;

    void Awake()
    {
        CurSpeed = RUN_SPEED;
        TotalTime = 0;
        Total_Distance = 0;
    }

    void FixedUpdate()
    {
        // Counts physics steps, not seconds; distance is the sum of CurSpeed per step, and both
        // grow only while MapObjectControll's isTest is set.
        if (MonoSingleton<MapObjectControll>.Instance.isTest)
        {
            TotalTime++;
            Total_Distance = Total_Distance + CurSpeed;
        }
    }

    public void ResetSpeed()
    {
        CurSpeed = RUN_SPEED;
    }
    public void ResetDistance()
    {
        TotalTime = 0;
        Total_Distance = 0;
    }
    public void ApplySlow()
    {
        // Each call removes STOP_POWER/60, so with the defaults 4 falls to 0.5 after 105 calls. A
        // step can land a little under MIN_SPEED (0.52 becomes about 0.487) before the next call
        // sets it to MIN_SPEED.
        if (CurSpeed > MIN_SPEED)
        {
            CurSpeed = CurSpeed - (STOP_POWER / 60);
        }
        else
        {
            CurSpeed = MIN_SPEED;
        }
    }
}
