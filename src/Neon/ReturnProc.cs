/*
 * Collects callbacks in a queue created on the first Add. check runs them all, including callbacks
 * added while it runs.
 */
using Neon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Neon
{
	/// <summary>
	/// 非同期で渡された後に実行するコールバック.
	/// </summary>
	public struct ReturnProc 
	{
		//!< 後処理のメソッド
		public Queue<Action>	proc;
		
		public static ReturnProc operator +(ReturnProc retp, Action proc){
			// The struct is passed by value, so the result must be assigned back, as with r += fn.
			retp.Add(proc);
			return retp;
		}

		public void Add(Action fn)
		{
			if(proc == null){
				System.Threading.Interlocked.CompareExchange(ref proc, new Queue<Action>(), null);
			}
			lock (((ICollection)proc).SyncRoot) {
				proc.Enqueue(fn);
			}			
		}
		
		public void AddOnce(Action fn)
		{
			if(proc == null){
				System.Threading.Interlocked.CompareExchange(ref proc, new Queue<Action>(), null);
			}
			lock (((ICollection)proc).SyncRoot) {
				// Delegates compare by target and method, so the same method on the same object is
				// queued once.
				if(proc.Contains(fn) == false){
					proc.Enqueue(fn);
				}
			}			
		}
		
		public void Clear()
		{
			if(proc == null){
				return;
			}
			lock (((ICollection)proc).SyncRoot) {
				proc.Clear();
			}			
		}
		
		public void check()
		{
			if(proc == null){
				return;
			}

			for(;;)
			{
				Action fn = null;
				lock (((ICollection)proc).SyncRoot) {
					if( proc.Count > 0 ){
						fn = proc.Dequeue();
					}
				}
				if(fn == null){
					return;
				}
				// Runs outside the lock, so a callback can add more.
				fn();
			}
		}
	}
}
