/*
 * Runs the whole program through Program.Main on the shared UI thread, with the settings file in a
 * fresh temporary folder. Each test checks one part of starting and closing the program. The
 * splash is gone once the main window shows, and an unreadable file ends the program with a traced
 * error and a tracked exception. A moved window comes back at the next start even when it was
 * minimized in between. Parallel runs are off because all the tests share one UI thread and the
 * static settings path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Bootstrap;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI;
using Xunit;
using MainWindow = Fensatix.Interact.UI.Framework.Framework;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fensatix.Interact.Tests
{
	[Collection("Windows Forms")]
	public class StartupTests : IDisposable
	{
		private readonly string configPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Configuration.xml");
		private readonly UiThread ui;

		public StartupTests(UiThread ui)
		{
			this.ui = ui;
			// Main loads from Configuration.DefaultPath, so setting it here gives each test its
			// own file.
			Configuration.DefaultPath = configPath;
		}

		public void Dispose()
		{
			if (Directory.Exists(Path.GetDirectoryName(configPath)))
				Directory.Delete(Path.GetDirectoryName(configPath), true);
		}

		[Fact]
		public void MainWindowOpensOnceSplashHasClosed()
		{
			bool splashOpen = true;
			RunProgram(window => splashOpen = OpenForms().OfType<PgmInitSplash>().Any());
			Assert.False(splashOpen);
		}

		[Fact]
		public async Task UnreadableConfigurationIsTracedTrackedAndEndsProgram()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(configPath));
			File.WriteAllText(configPath, "not xml");
			StringWriter trace = new StringWriter();
			TextWriter stdout = Console.Out;
			// The trace writes to Console.Out, so redirecting it captures the lines; Synchronized
			// guards writes from other threads.
			Console.SetOut(TextWriter.Synchronized(trace));
			try
			{
				Task program = ui.Start(Program.Main);
				// WhenAny returns the program task only if Main ends within ten seconds.
				Assert.Same(program, await Task.WhenAny(program, Task.Delay(10000)));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Contains("ConfigFailedToLoad bad indicator", trace.ToString());
			Assert.Contains("Tracked handled exception (StartUp TimeOut Failure)", trace.ToString());
		}

		[Fact]
		public void MovedWindowIsRestoredAtNextStartButNotMinimized()
		{
			RunProgram(window => window.Location = new Point(120, 90));
			RunProgram(window =>
			{
				window.WindowState = FormWindowState.Minimized;
				// Minimizing may take effect later, so events are pumped for up to five seconds
				// until the state shows.
				for (int i = 0; i < 50 && window.WindowState != FormWindowState.Minimized; i++, Thread.Sleep(100))
					Application.DoEvents();
			});
			Point restored = Point.Empty;
			FormWindowState state = FormWindowState.Minimized;
			RunProgram(window =>
			{
				restored = window.Location;
				state = window.WindowState;
			});
			Assert.Equal(new Point(120, 90), restored);
			// SaveDisplaySettings skips a minimized window, so the third start gets the first
			// run's normal layout.
			Assert.Equal(FormWindowState.Normal, state);
		}

		internal static Form[] OpenForms()
		{
			return Application.OpenForms.Cast<Form>().ToArray();
		}

		internal static T WaitFor<T>(Func<T> find) where T : class
		{
			// Polls up to a hundred times, 100 ms apart, about ten seconds, and then throws.
			for (int i = 0; i < 100; i++, Thread.Sleep(100))
			{
				try
				{
					T found = find();
					if (found != null)
						return found;
				}
				catch (InvalidOperationException)
				{
					// the open forms changed while they were read
				}
			}
			throw new TimeoutException();
		}

		private void RunProgram(Action<MainWindow> whileShown)
		{
			Task program = ui.Start(Program.Main);
			MainWindow window = WaitFor(() => OpenForms().OfType<MainWindow>().FirstOrDefault(form => form.Visible));
			window.Invoke((MethodInvoker)(() =>
			{
				whileShown(window);
				// Closing the window inside the same Invoke ends Main, and the wait below checks
				// that it does.
				window.Close();
			}));
			Assert.True(program.Wait(10000), "closing the main window ends the program");
		}
	}
}
