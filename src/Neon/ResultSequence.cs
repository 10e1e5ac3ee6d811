/*
 * Holds a queue of callbacks guarded by the queue's SyncRoot, which lockhandle exposes.
 * ResultSequence_test runs each callback at once instead.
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
	public class ResultSequence
	{
		//!< 順次実行用
		public Queue<Action>	proc = new Queue<Action>();
		
		public object lockhandle {
			get{
				return ((ICollection)proc).SyncRoot;
			}
		}

		//!< 先頭に追加して実行する
		public void AddFirstExecute(Action fn)
		{
			lock (((ICollection)proc).SyncRoot) {
				//!< 空だったら直接呼んじゃう
				if(proc.Count == 0){
					fn();
				} else {
					proc.Enqueue(fn);
				}
			}
		}
		
		//!< 順次実行用（方式１）スレッド的に順番に実行する
		public void Add(Action fn)
		{
			lock (((ICollection)proc).SyncRoot) {
				proc.Enqueue(fn);
			}
		}
		
		//!< １つ実行する
		public void ExecuteOne()
		{
			lock (((ICollection)proc).SyncRoot) {
				if(proc.Count > 0){
					Action fn = proc.Dequeue();
					// The callback runs while the lock is held, and the lock is reentrant, so it
					// may enqueue more on the same thread.
					fn();
				}
			}
		}
	}
	
	public class ResultSequence_test
	{
		public object lockhandle = new object();

		//!< 先頭に追加して実行する
		public void AddFirstExecute(Action fn)
		{
			fn();
		}
		
		//!< 順次実行用（方式１）
		public void Add(Action fn)
		{
			fn();
		}
		
		//!< １つ実行する
		public void ExecuteOne()
		{
		}
	}
	
}
