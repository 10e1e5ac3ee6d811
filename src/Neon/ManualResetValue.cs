using Neon;
using UnityEngine;
using System.Threading;

namespace Neon
{
	/// <summary>
	/// WaitValue blocks until Set stores a value. The event is never reset, so later waits return
	/// at once with the latest value.
	/// </summary>
	public class ManualResetValue<T> 
	{
		public	T	value;
		
		public	ManualResetEvent	mre = new ManualResetEvent(false);
		
		//!< 値セット
		public void Set(T a)
		{
			value = a;
			mre.Set();
		}

		//!< 値取得
		public T WaitValue()
		{
			mre.WaitOne();
			return value;
		}
	}
}
