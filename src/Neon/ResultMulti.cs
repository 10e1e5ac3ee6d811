/*
 * Counts down completions and calls Confirm when the count reaches zero. Finish must set Confirm
 * before the last Result, or that call throws.
 */
using Neon;
using System;
using UnityEngine;

namespace Neon
{
	/// <summary>
	/// 複数回の処理を統合する.
	/// </summary>
	public class ResultMulti
	{
		public int	Count;
		
		public Action Confirm;
		
		public ResultMulti(int count)
		{
			Count = count;
		}
		
		//!< 処理の終了
		public void Result()
		{
			Count --;
			if(Count == 0){
				Confirm();
			}
		}
		
		//!< 完了関数
		public void Finish(Action fn)
		{
			Confirm = fn;
		}
	}
}
