using UnityEngine;
using System;

public class BackProcess : MonoBehaviour
{
    public static BackProcess inst;
    public NoticePanel notice;
    public SystemWait syswait;

    static Neon.ReturnProc mProc;
    public static void AddProc(Action fn)
    {
        if (inst == null)
        {
        }
        mProc.Add(fn);
    }

    void Awake()
    {
        inst = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        mProc.check();
    }
}
