using System;
using System.Drawing;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Utility;

namespace Fensatix.Interact.UI.Framework
{
	/// <summary>
	/// The main Interact window.
	/// </summary>
	public class Framework : BaseFramework
	{
		private Configuration config;
		private DisplaySettingsSaver displaySettingsSaver;
		/// <summary>
		/// Null when Initialize stopped on a bad configuration; ExitInteract checks for that.
		/// </summary>
		private ServiceHost syncHost;

		public Framework()
		{
			Text = "Fensatix Interact";
			ClientSize = new Size(800, 600);
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="Initialize"/> built all that the window needs.
		/// </summary>
		public bool IsInitialized { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the configuration could not be read.
		/// </summary>
		public bool ConfigFailedToLoad { get; private set; }

		/// <summary>
		/// The screens that the window is shown on.
		/// </summary>
		private static string CurrentDisplay => string.Join(";", Screen.AllScreens.Select(screen => screen.Bounds));

		/// <summary>
		/// Builds what the window needs: the configuration, the display settings saver and the Sync messenger host.
		/// </summary>
		public void Initialize()
		{
			try
			{
				config = Configuration.Load(Configuration.DefaultPath);
			}
			catch (Exception ex)
			{
				// A bad file leaves the window uninitialized; the caller reads ConfigFailedToLoad.
				Trace.Instance.TraceError(ex);
				ConfigFailedToLoad = true;
				return;
			}

			displaySettingsSaver = new DisplaySettingsSaver(config);
			syncHost = FakeMessenger.Create(new FakeDialerSystemFacade());
			// Set last, so true means every field above is built.
			IsInitialized = true;
		}

		/// <summary>
		/// Starts what the window runs, and puts it at its saved layout when asked.
		/// </summary>
		/// <param name="restoreLayout">Whether to restore the saved layout.</param>
		public StartupResult startup(bool restoreLayout)
		{
			// Needs a successful Initialize: config and displaySettingsSaver are used unchecked.
			displaySettingsSaver.Start();

			WindowLayoutData layout = config.WindowLayout;
			// Restores only on the same screens, e.g. "{X=0,Y=0,Width=1920,Height=1080}" joined by
			// ";" for each screen.
			if (restoreLayout && layout != null && config.DisplayLayout == CurrentDisplay)
			{
				// Without Manual, the start position would override these bounds when shown.
				StartPosition = FormStartPosition.Manual;
				Bounds = new Rectangle(layout.X, layout.Y, layout.Width, layout.Height);
				// State last, so a maximized window keeps these bounds to restore to.
				WindowState = layout.State;
			}

			try
			{
				syncHost.Open();
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceError(ex);
				return new StartupResult(false);
			}
			return new StartupResult(true);
		}

		/// <summary>
		/// Releases what <see cref="startup"/> started.
		/// </summary>
		/// <param name="exitApplication">Whether to end the program too.</param>
		public void ExitInteract(bool exitApplication)
		{
			// Closes only an opened host; a faulted one throws on Close.
			if (syncHost?.State == CommunicationState.Opened)
				syncHost.Close();
			displaySettingsSaver?.Stop();

			if (exitApplication)
				Application.Exit();
		}

		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);
			SaveDisplaySettings();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Also fires from the constructor's ClientSize, before the saver exists; hence the
			// null check below.
			SaveDisplaySettings();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Releases the pipe and the saver before handlers of FormClosed run.
			ExitInteract(false);
			base.OnFormClosed(e);
		}

		private void SaveDisplaySettings()
		{
			// A minimized window's bounds are not its real place, so nothing is saved.
			if (WindowState == FormWindowState.Minimized)
				return;
			// Maximized, RestoreBounds keeps the normal size to save.
			Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
			displaySettingsSaver?.SaveSettings(
				new WindowLayoutData { X = bounds.X, Y = bounds.Y, Width = bounds.Width, Height = bounds.Height, State = WindowState },
				CurrentDisplay);
		}
	}

	/// <summary>
	/// The result of <see cref="Framework.startup"/>.
	/// </summary>
	public class StartupResult
	{
		public StartupResult(bool success)
		{
			Success = success;
		}

		/// <summary>
		/// Gets a value indicating whether the window may be shown.
		/// </summary>
		public bool Success { get; }
	}
}
