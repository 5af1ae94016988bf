using System;
using System.Diagnostics;
using System.Threading;

namespace Fensatix.Interact.Threading
{
	/// <summary>
	/// A background thread that runs its action once each time it is triggered; triggers that
	/// come while the action runs or pauses fold into one later run.
	/// </summary>
	public class SingleMindedTriggeredExecutionThread : IDisposable
	{
		private readonly object lockObj = new object();
		private readonly Action action;
		private readonly Thread thread;
		/// <summary>
		/// Holds at most one pending run, so any number of triggers before the thread takes it
		/// count once.
		/// </summary>
		private bool triggered;
		private bool disposed;

		public SingleMindedTriggeredExecutionThread(Action action, string name)
		{
			this.action = action;
			thread = new Thread(Run) { Name = name, IsBackground = true };
			thread.Start();
		}

		/// <summary>
		/// Gets or sets the time in milliseconds that the thread waits after each run.
		/// </summary>
		public int PauseBetweenExecutions { get; set; }

		/// <summary>
		/// Wakes the thread to run the action.
		/// </summary>
		public void TriggerExecution()
		{
			lock (lockObj)
			{
				triggered = true;
				Monitor.Pulse(lockObj);
			}
		}

		/// <summary>
		/// Ends the thread once a pending run is done.
		/// </summary>
		public void Dispose()
		{
			lock (lockObj)
			{
				disposed = true;
				Monitor.Pulse(lockObj);
			}
			// Waits for a run in progress, so this must not be called from the action.
			thread.Join();
		}

		private void Run()
		{
			while (true)
			{
				lock (lockObj)
				{
					while (!triggered && !disposed)
						Monitor.Wait(lockObj);
					// A pending trigger still runs once before Dispose ends the loop.
					if (!triggered)
						return;
					// Cleared before the run, so a trigger during it sets it again and gives
					// exactly one more run.
					triggered = false;
				}

				// Runs outside the lock, so TriggerExecution and Dispose never wait for the
				// action.
				ThreadPoolWrapper.DoAction(action, thread.Name);

				Stopwatch pause = Stopwatch.StartNew();
				lock (lockObj)
				{
					// Dispose cuts the pause short; a trigger during it only sets the flag.
					while (!disposed && pause.ElapsedMilliseconds < PauseBetweenExecutions)
						Monitor.Wait(lockObj, PauseBetweenExecutions - (int)pause.ElapsedMilliseconds);
				}
			}
		}
	}
}
