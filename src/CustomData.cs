/*
 * Inspector-tuned run settings on one persistent singleton: player start x, per-judgement delays,
 * speeds and camera offsets, camera distances, gauge speed and distance lists, and touch limits.
 * Header defaults are labels only; unset fields read as zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomData : MonoSingleton<CustomData> {
    [Header ( "캐릭터 기본 위치(화면왼쪽기준) - Default : 400" )]
    public float PlayerPositionX;
    [Header("연출 속도(s) - Default : 1")]
    public float InsaneDelay,
        PerfectDelay,
        GreatDelay,
        GoodDelay,
        BadDelay;
    [Header("캐릭터 기본 속도 - Default : 3")]
    public float RunSpeed;
    [Header("캐릭터 속도")]
    public float InsaneSpeed,
        PerfectSpeed,
        GreatSpeed,
        GoodSpeed,
        BadSpeed;
    [Header("카메라 위치 - Default : 0")]
    public float InsaneCamera,
        PerfectCamera,
        GreatCamera,
        GoodCamera;
    [Header ( "카메라 최대거리 - Default : 70" )]
    public float MinCameraRange;
    [Header ( "카메라 기본거리 - Default : 0" )]
    public float DefaultCameraDistance;

    [Header ( "Insane 판정증가(Frame) - Default : 5" )]
    public int LimitTouchEvent;
    [Header("게이지 속도(s) - Default : 2")]
    public List<float> GaugeSpeed_List = new List<float>();

    /// <summary>
    /// These code defaults apply only until the Inspector serializes other values.
    /// </summary>
    public float RunAccel = 2;
    public float SpeedDelay = 1;
    public float CameraTweenTime = 3;

    [Header ( "캐릭터 위치 조절(처음위치에서 이동할거리) - Default : 0" )]
    public List<float> Distance_List = new List<float>();

    public float LimitTouchTime = 1.03f;

    void Awake()
    {
        // Survives scene loads, so the cached Instance keeps pointing at live settings.
        DontDestroyOnLoad ( gameObject );
    }
}
