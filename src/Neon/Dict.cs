/*
 * Adds add-or-replace writes and lookups that do not throw to Dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Neon
{
	/// <summary>
	/// 辞書操作拡張.
	/// </summary>
	/// <typeparam name="K">キー</typeparam>
	/// <typeparam name="T">値</typeparam>
	[Serializable]
	public class Dict <K, T> : Dictionary<K, T> {
	
	    public Dict() {
	    }
		
		public void Set(K key, T value)
		{
			if(ContainsKey(key)){
				this[key] = value;	//!< データ初期化
			} else {
				this.Add(key, value);
			}
		}

		/// <summary>
		/// A missing key returns default(T), which looks the same as a stored default value; use
		/// Extract when the difference matters.
		/// </summary>
		public T Get(K key)
		{
			if(ContainsKey(key)){
				return this[key];
			}
			return default(T);
		}
		
		//!< ねじり出し
		public bool Extract(K key, out T val)
		{
			// Same contract as TryGetValue: false and default(T) on a missing key.
			if(ContainsKey(key)){
				val = this[key];
				return true;	//!< データあった
			}
			val = default(T);
			return false;
		}
	}
}
