using Fensatix.Interact.Data;
using Fensatix.Interact.Threading;

namespace Fensatix.Interact.UI
{
	public class DisplaySettingsSaver
	{
		private readonly object lockObj = new object();
		private readonly Configuration config;
		private WindowLayoutData window;
		private string display;

		private readonly SingleMindedTriggeredExecutionThread saveThread;

		public DisplaySettingsSaver(Configuration config)
		{
			this.config = config;
			window = this.config.WindowLayout;
			display = this.config.DisplayLayout;

			saveThread = new SingleMindedTriggeredExecutionThread(SaveSettings, "Save Thread") { PauseBetweenExecutions = 1000 };
		}

		/// <summary>
		/// Start the display settings saver.
		/// </summary>
		public void Start()
		{
		}

		/// <summary>
		/// Stop the display settings saver and its save thread.
		/// </summary>
		public void Stop()
		{
			saveThread.Dispose();
		}

		private void SaveSettings()
		{
			lock (lockObj)
			{
				config.SaveDisplay(window, display);
			}
		}

		/// <summary>
		/// Save all fo the display settings 
		/// </summary>
		/// <param name="window"></param>
		/// <param name="display"></param>
		public void SaveSettings(WindowLayoutData window, string display)
		{
			lock (lockObj)
			{
				// Saving is skipped only when both window and display are unchanged; a null stored
				// window always saves.
				if (this.window != null && this.window.AreEqual(window))
				{
					if (this.display == display)
						return;
				}

				this.window = window;
				this.display = display;

				// The save thread calls SaveSettings(), which takes the same lock, so it writes a
				// matching window and display pair.
				saveThread.TriggerExecution();
			}
		}
	}
}
