/*
 * A component that calls its callback each FixedUpdate with the PlayTime seconds elapsed since
 * Begin, and destroys itself once the callback returns false. A titled Begin returns any component
 * that already carries that title.
 */
using UnityEngine;
using System;

namespace Neon
{
	public class MUpdate : MonoBehaviour
	{
		public string	title = "";
		public PlayTimer	StartTime;
		public Func<float, bool>	onAction;
		
		public bool mPause;

		//!< タイトル
		public static MUpdate Begin(GameObject obj, string title, Func<float, bool> act)
		{
			MUpdate[] list = obj.GetComponents<MUpdate>();
			for(int i=0; i<list.Length; i++){
				if(list[i].title == title){
					return list[i];
				}
			}

			MUpdate ret = Begin(obj, act);	
			ret.title = title;

			return ret;
		}
		
		//!< 起動
		public static MUpdate Begin(GameObject obj, Func<float, bool> act)
		{
			MUpdate m = obj.AddComponent<MUpdate>();
			m.StartTime.SetNow(0);
			m.onAction  = act;
			
			return m;
		}

		public static void Remove(GameObject obj, string title)
		{
			MUpdate[] list = obj.GetComponents<MUpdate>();
			for(int i=0; i<list.Length; i++){
				if(list[i].title == title){
					Destroy(list[i]);
				}
			}
		}

		//!< ポーズイベント
		void	OnPauseEvent(bool pause)
		{
			// Paused steps skip the callback, but elapsed time keeps counting from Begin unless
			// PlayTime itself is paused.
			mPause = pause;
		}
		
		// Use this for initialization
		void Start () {

		}
		
		//!< 更新処理
		void FixedUpdate () {
			if(mPause){
				return;
			}
			
			var elapsed = StartTime.GetElapsedTime();
			
			if(onAction != null) {
				if(onAction(elapsed) == false){
					//!< 削除
					UnityEngine.Object.Destroy(this);
				}
			}

			// A null callback, whether set at Begin or cleared later, removes the component on the
			// next unpaused step.
			if(onAction == null){
					//!< 削除
					UnityEngine.Object.Destroy(this);
			}
		}
	}
}
