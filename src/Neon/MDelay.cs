/*
 * A component that runs a callback once after a delay measured in PlayTime seconds, then destroys
 * itself. A titled Begin reuses a component with the same title, Remove and Check find components
 * by title, and Finish ends the first one early. The check runs in FixedUpdate, so the callback
 * fires on the first fixed step at or past the delay.
 */
using UnityEngine;
using System;

namespace Neon
{
	public class MDelay : MonoBehaviour
	{
		public string	title = "";
		public PlayTimer	StartTime;
		public float		Delay = 1.0f;
		public Action		onAction;
		
		public bool mPause;
		
		public static MDelay Begin(GameObject obj, string title, float delay, Action act)
		{
			MDelay[] list = obj.GetComponents<MDelay>();
			for(int i=0; i<list.Length; i++){
				// The existing component keeps its old delay and callback, and the new ones are
				// dropped.
				if(list[i].title == title){
					return list[i];
				}
			}
			
			MDelay ret = Begin(obj, delay, act);	
			ret.title = title;
			
			return ret;
		}
		
		public static MDelay Begin(GameObject obj, float delay, Action act)
		{
			MDelay m = obj.AddComponent<MDelay>();
			m.OnStartAction(delay, act);
			
			return m;
		}

		public static void Finish(GameObject obj, bool exec)
		{
			// GetComponent returns a single MDelay, so any others on the object are left running.
			var	m = obj.GetComponent<MDelay>();
			if(m){
				if(exec && m.onAction != null){
					m.onAction();
				}
				UnityEngine.Object.Destroy(m);
			}
		}
		
		public static void Remove(GameObject obj, string title)
		{
			MDelay[] list = obj.GetComponents<MDelay>();
			for(int i=0; i<list.Length; i++){
				if(list[i].title == title){
					Destroy(list[i]);
				}
			}
		}
		
		public static bool Check(GameObject obj, string title)
		{
			MDelay[] list = obj.GetComponents<MDelay>();
			for(int i=0; i<list.Length; i++){
				if(list[i].title == title){
					return true;
				}
			}
			return false;
		}
		
		//!< 起動時間をリセット
		public void OnStartAction(float delay, Action act)
		{
			StartTime.SetNow(0);
			Delay	  = delay;
			onAction  = act;
			enabled   = true;
		}
		
		void	OnPauseEvent(bool pause)
		{
			// While paused the check is skipped, but PlayTime keeps running unless it is paused
			// too, so the callback can fire on the first step after resuming.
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
			
			if(progress >= 1.0f){
				if(onAction != null) {
					onAction();
				}
				UnityEngine.Object.Destroy(this);						
			}			
		}
	}
}
