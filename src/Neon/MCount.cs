/*
 * A component that calls its callback once per FixedUpdate with a tick index, then removes itself
 * after EndCount ticks.
 */
using UnityEngine;
using System;

namespace Neon
{
	public class MCount : MonoBehaviour
	{
		public string	title = "";
		public int		Count = 10;
		public int		EndCount = 0;
	
		public Action<int>	onAction;

		public static MCount Begin(GameObject obj, string title, int count, Action<int> fn)
		{
			MCount[] list = obj.GetComponents<MCount>();
			for(int i=0; i<list.Length; i++){
				// A component with the same title is returned as is, with its count and callback
				// unchanged.
				if(list[i].title == title){
					return list[i];
				}
			}

			MCount ret = Begin(obj, count, fn);	
			ret.title = title;

			return ret;
		}

		public static MCount Begin(GameObject obj, int count, Action<int> fn)
		{
			MCount m = obj.AddComponent<MCount>();
			m.Count    = 0;
			m.EndCount = count;
			m.onAction = fn;
			
			return m;
		}

		// Use this for initialization
		void Start () {
		}
	
		// Update is called once per frame
		void FixedUpdate () {
			if(onAction != null) {
				onAction(Count);
			}
			// Begin sets Count to 0, so count 3 gives calls with 0, 1 and 2, and a count of 0 or
			// less still gives one call with 0.
			Count ++;
			if(Count >= EndCount){
				UnityEngine.Object.Destroy(this);						
			}			
		}
	}
}
