/*
 * Keeps a game clock that reads speed times Unity time plus an offset, and can be frozen and
 * resumed without a jump.
 */
using UnityEngine;

namespace Neon
{
	public struct PlayTime
	{
		public static float		basetime;
		public static float		speed = 1.0f;

		static bool		_pause;
		static float	_pausetime;

	    public static void  SetTimeSpeed(float newspeed,  int playfps)
	    {
			var now = time;
	        // The offset keeps the clock continuous: at Unity time 10 with speed 1 and offset 0,
	        // switching to speed 2 sets the offset to -10, so the clock reads 10 now and 12 one
	        // second later.
	        basetime = now - UnityEngine.Time.time * newspeed;
	        speed = newspeed;
	        // Fixed steps shrink with speed: 60 fps at speed 2 gives 1/120 s.
	        UnityEngine.Time.fixedDeltaTime = 1.0f / playfps / speed;
	    }

	    public static void SetPause(bool b){
	        if (_pause == b)
	        {
	            return;
	        }
	        _pause = b;
	        if (_pause)
	        {
	            _pausetime = UnityEngine.Time.time * speed + basetime;
	        }
	        else
	        {
	            basetime = _pausetime - UnityEngine.Time.time * speed;
	        }
	    }

	    public static bool pause
	    {
	        get { return _pause; }
	    }

	    //!< 今の時間
	    public static float time
	    {
	        get
	        {
	            return _pause ? _pausetime : (UnityEngine.Time.time * speed + basetime);
	        }
	    }

	    public static float deltaTime
	    {
	        get
	        {
	            return _pause ? 0.0f : (UnityEngine.Time.deltaTime * speed);
	        }
	    }

	    public static float fixedDeltaTime
	    {
	        get
	        {
	            return UnityEngine.Time.fixedDeltaTime;
	        }
	    }
	}
}
