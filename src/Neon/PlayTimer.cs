/*
 * Holds a timestamp on the PlayTime clock and measures elapsed time from it. Being a struct, it
 * must be stored in a field for its mutating calls to persist.
 */
using UnityEngine;
using System;

namespace Neon
{
	//!< ゲーム内時間
	public struct PlayTimer
	{
		float		tm;
		
	    public PlayTimer(float mt)
	    {
	        tm = PlayTime.time + mt;
	    }
	    public static implicit operator float(PlayTimer t)
	    {
	        return t.tm;
	    }
	    public void SetNow(float mt = 0)
	    {
	        this.tm = PlayTime.time + mt;
	    }
	    public void SetNowRandom(float r = 1.0f)
	    {
	        this.tm = PlayTime.time + UnityEngine.Random.value * r;
	    }
	    public void AddDelay(float t)
	    {
	        tm += t;
	    }
	    public float GetElapsedTime()
	    {
	        return PlayTime.time - this.tm;
	    }
	    public float GetElapsedTimeTo(float t)
	    {
	        return t - this.tm;
	    }
	    public bool CheckElapsed(float t)
	    {
	        float elapsed = PlayTime.time - tm;
	        if (elapsed >= t)
	        {
	            // Restarts from now, so any overshoot past t is lost.
	            this.SetNow(0);
	            return true;
	        }
	        return false;
	    }

	    public bool CheckDelay(float t)
	    {
	        float now = PlayTime.time;
	        if (now - tm >= t)
	        {
	            // Advances by whole multiples of t to keep the phase: tm 0, t 1 and now 2.5 move
	            // tm to 2.
	            tm += (int)((now - tm) / t) * t;
	            return true;
	        }
	        return false;
	    }		
	}
}
