/*
 * A component that passes its callback a progress from 0 to 1 over a duration in PlayTime seconds,
 * once per FixedUpdate, then destroys itself. A titled Begin reuses only an enabled component with
 * that title.
 */
using UnityEngine;
using System;

namespace Neon
{
	public class MMotion : MonoBehaviour
	{
		public string	title = "";
		public PlayTimer	StartTime;
		public float		Delay = 1.0f;
		public Action<float>	onAction;
		
		public bool mPause;
		
		public static MMotion Begin(GameObject obj, string title, float delay, Action<float> act)
		{
			MMotion[] list = obj.GetComponents<MMotion>();
			for(int i=0; i<list.Length; i++){
				if(list[i].title == title && list[i].enabled){
					return list[i];
				}
			}

			MMotion ret = Begin(obj, delay, act);
			ret.title = title;

			return ret;
		}
		
		public static MMotion Begin(GameObject obj, float delay, Action<float> act)
		{
			MMotion m = obj.AddComponent<MMotion>();
			m.OnStartAction(delay, act);
			
			return m;
		}

		public static void Remove(GameObject obj, string title)
		{
			MMotion[] list = obj.GetComponents<MMotion>();
			for(int i=0; i<list.Length; i++){
				if(list[i].title == title){
					Destroy(list[i]);
				}
			}
		}

		//!< 起動時間をリセット
		public void OnStartAction(float delay, Action<float> act)
		{
			StartTime.SetNow(0);
			Delay	  = delay;
			onAction  = act;
			enabled   = true;

			// The callback is called with 0 at once, so it must not be null here.
			onAction(0);
		}
		
		void	OnPauseEvent(bool pause)
		{
			mPause = pause;
		}
		
		// Use this for initialization
		void Start () {

		}
	
		// Update is called once per frame
		void FixedUpdate () {			
			if(mPause){
				return;
			}
			
			var progress = StartTime.GetElapsedTime() / Delay;
			
			// With a delay of 2, elapsed 1 gives 0.5 and elapsed 2.3 is clamped to 1, so the last
			// call passes exactly 1 and then the component is destroyed.
			if(progress > 1.0f){
				progress = 1.0f;
			}
			
			if(onAction != null) {
				onAction(progress);
			}
			
			if(progress == 1.0f){
				UnityEngine.Object.Destroy(this);						
			}			
		}
	}
}
