using Neon;
using System;
using UnityEngine;

namespace Neon
{
	/// <summary>
	/// 定期的に更新する.
	/// </summary>
	[System.Serializable]
	public struct Updater 
	{
	    //!< 更新するタイミング
	    public float delay;				// default 2.0f;
	
	    /// <summary>
	    /// The tm
	    /// </summary>
	    public float tm;
	
	    /// <summary>
	    /// コンストラクタ
	    /// </summary>
	    public Updater(float dt = 2.0f)
	    {
	        this.delay = dt;
	        this.tm = PlayTime.time;
	    }

	    /// <summary>
	    /// 時間を適用
	    /// </summary>
	    /// <param name="nowTime">現在時間</param>
	    public bool Check(float nowTime)
	    {
	        if (nowTime - this.tm > this.delay)
	        {
	            this.tm = nowTime;
	            return true;
	        }
	        return false;
	    }
	}
}
