/*
 * Tests the settings saver and the trigger thread. A new layout reaches the file once the saver
 * stops, and a layout equal to the loaded one leaves the file unwritten. Triggers that arrive
 * during a run fold into one further run.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Threading;
using Fensatix.Interact.UI;
using Xunit;

namespace Fensatix.Interact.Tests
{
	public class DisplaySettingsSaverTests
	{
		[Fact]
		public void ChangedLayoutIsWrittenAndUnchangedOneIsNot()
		{
			// The random folder does not exist yet, so Load finds no file and starts from default
			// settings.
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Configuration.xml");
			DisplaySettingsSaver saver = new DisplaySettingsSaver(Configuration.Load(path));
			saver.SaveSettings(new WindowLayoutData { X = 10, Y = 20, Width = 300, Height = 200, State = FormWindowState.Maximized }, "screens");
			saver.Stop();

			Configuration saved = Configuration.Load(path);
			WindowLayoutData layout = saved.WindowLayout;
			Assert.Equal(new object[] { 10, 20, 300, 200, FormWindowState.Maximized }, new object[] { layout.X, layout.Y, layout.Width, layout.Height, layout.State });
			Assert.Equal("screens", saved.DisplayLayout);

			// With the file deleted, the test can tell whether the second save, equal to the
			// loaded layout, writes anything.
			File.Delete(path);
			saver = new DisplaySettingsSaver(saved);
			saver.SaveSettings(new WindowLayoutData { X = 10, Y = 20, Width = 300, Height = 200, State = FormWindowState.Maximized }, "screens");
			saver.Stop();
			Assert.False(File.Exists(path));
			Directory.Delete(Path.GetDirectoryName(path));
		}

		[Fact]
		public void TriggersDuringARunFoldIntoOneLaterRun()
		{
			int runs = 0;
			ManualResetEvent running = new ManualResetEvent(false);
			ManualResetEvent release = new ManualResetEvent(false);
			SingleMindedTriggeredExecutionThread thread = new SingleMindedTriggeredExecutionThread(() =>
			{
				Interlocked.Increment(ref runs);
				running.Set();
				release.WaitOne();
			}, "Test Thread");

			thread.TriggerExecution();
			running.WaitOne();
			// Both triggers come while the first run blocks on release, so they set one flag and
			// give a single further run, two in all.
			thread.TriggerExecution();
			thread.TriggerExecution();
			release.Set();
			// Run returns only when no trigger is pending, and Join waits, so the second run ends
			// before the count is read.
			thread.Dispose();
			Assert.Equal(2, runs);
		}
	}
}
