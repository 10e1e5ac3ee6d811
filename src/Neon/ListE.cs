/*
 * Extends List with writes that grow the list, reads that tolerate indexes past the end, cyclic
 * reads and in-place edits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Neon
{
	/// <summary>
	/// リスト拡張.
	/// </summary>
	[Serializable]
	public class ListE <T> : List<T> {
	    public delegate void fuED(int n, ref T a);
	
	    public ListE() {
	    }
		
		//!< n番目までデータを拡張して、データぶち込む
		public void Set(int n, T data)
		{
			int i=0;
			// Pads with default(T) until index n exists: with Count 2, Set(4, x) adds three
			// entries, leaving 2 and 3 at default.
			while(Count <= n){
				Add(default(T));
				i ++;
			}
			this[n] = data;
		}

		//!< 個数を超えていたら、default(初期)データを返す
		public T Get(int n)
		{
			if(n < Count){
				return this[n];
			}
			return default(T);
		}
		
		//!< n番目から繰り返し
		public T Repeat(int n)
		{
			return this[n % Count];
		}
		
		//!< 編集
		public void Edit(fuED fn)
		{
			for(int i=0; i<Count; i++){
				// The element is copied, changed by ref in the delegate, then written back, which
				// lets value-type elements be edited.
				var a = this[i];
				fn(i, ref a);
				this[i] = a;
			}
		}
	}
}
