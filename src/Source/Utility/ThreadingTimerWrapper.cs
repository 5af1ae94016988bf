using System.Threading;
using Fensatix.Interact.Threading;

namespace Fensatix.Interact.Utility
{
	/// <summary>
	/// A <see cref="Timer"/>, created stopped, that traces what its callback throws.
	/// </summary>
	public class ThreadingTimerWrapper
	{
		private readonly Timer timer;

		public ThreadingTimerWrapper(TimerCallback callback, string name)
		{
			// Infinite due time and period: nothing runs until Change; failures are traced under
			// name.
			timer = new Timer(state => ThreadPoolWrapper.DoAction(() => callback(state), name), null, Timeout.Infinite, Timeout.Infinite);
		}

		public void Change(int dueTime, int period)
		{
			// A period of Timeout.Infinite runs the callback once.
			timer.Change(dueTime, period);
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}
}
