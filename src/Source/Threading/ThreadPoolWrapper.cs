using System;
using System.Threading;
using Fensatix.Utility;

namespace Fensatix.Interact.Threading
{
	/// <summary>
	/// Runs work under a guard that traces, without rethrowing, what the work throws.
	/// </summary>
	public static class ThreadPoolWrapper
	{
		/// <summary>
		/// Runs the action on the calling thread.
		/// </summary>
		/// <param name="action">The action to run.</param>
		/// <param name="name">The name that a failure is traced under.</param>
		public static void DoAction(Action action, string name)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				// The name tells which work failed; the thrown exception stays as the inner
				// exception.
				Trace.Instance.TraceError(new Exception(name + " failed", ex));
			}
		}

		/// <summary>
		/// Runs the callback on the thread pool under the same guard as <see cref="DoAction"/>.
		/// </summary>
		public static void QueueUserWorkItem(WaitCallback callback, string name)
		{
			// Exceptions never reach the pool, where an unhandled one would end the process.
			ThreadPool.QueueUserWorkItem(state => DoAction(() => callback(state), name));
		}
	}
}
