using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Fensatix.Interact.Tests
{
	/// <summary>
	/// Mono binds Windows Forms' synchronization context to the first thread that creates it,
	/// so each start of the program in a test run goes through this one thread.
	/// </summary>
	public class UiThread
	{
		private readonly BlockingCollection<Task> work = new BlockingCollection<Task>();

		public UiThread()
		{
			Thread thread = new Thread(() =>
			{
				// Runs each queued task in order on this one thread.
				foreach (Task task in work.GetConsumingEnumerable())
					task.RunSynchronously();
			}) { IsBackground = true };
			// The apartment must be set before Start; it can't be changed after.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// Installed first, so every later task on this thread finds the same context.
			Start(() => SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext())).Wait();
		}

		public Task Start(Action action)
		{
			Task task = new Task(action);
			work.Add(task);
			return task;
		}
	}

	[CollectionDefinition("Windows Forms")]
	public class WindowsFormsCollection : ICollectionFixture<UiThread>
	{
	}
}
