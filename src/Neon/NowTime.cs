using Neon;
using UnityEngine;

namespace Neon
{
	/// <summary>
	/// Returns Unity's Time.time, ignoring PlayTime's speed and pause.
	/// </summary>
	public struct NowTime
	{
	    public static float time
	    {
	        get
	        {
				return UnityEngine.Time.time;
	        }
	    }
	}
}
