using System;
using System.Threading;
using System.Windows.Forms;

using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI;
using Fensatix.Interact.Threading;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace App.Bootstrap
{
	/// <summary>
	/// Standard Interact System application start-up class. 
	/// </summary>
	internal class StartupContext : ApplicationContext
	{
        /// <summary>
        /// Time in milliseconds that the framework needs to be able to start.
        /// </summary>
        private const int InitializeTimeoutMs = 30000;

		/// <summary>
		/// The framework started handle open in the main Interact form when it 
		/// is completed loading.
		/// </summary>
        private Framework framework;

        /// <summary>
        /// Signalled once the splash screen has been closed.
        /// </summary>
        private AutoResetEvent splashClosedEvent;

        /// <summary>
        /// The start-up splash screen.
        /// </summary>
        private readonly PgmInitSplash splash;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartupContext"/> class.
        /// </summary>
        /// <param name="splash">the Startup Interact splash screen.</param>
        /// <param name="framework">A reference to the framework.</param>
        public StartupContext(PgmInitSplash splash, Framework framework)
            : base(splash)
        {
            // With base(splash) the splash is the context's main form, so closing it raises
            // OnMainFormClosed with the splash as sender.
            this.framework = framework;

            // Starts unsignalled; only CloseSplash sets it, and the single WaitOne in
            // OnMainFormClosed consumes the signal.
            splashClosedEvent = new AutoResetEvent(false);

            this.splash = splash;

            System.ComponentModel.BackgroundWorker loadWorker = new System.ComponentModel.BackgroundWorker();
            loadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(OnLoadWorkerDoWork);
            loadWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnLoadWorkerCompleted);
            loadWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs once DoWork has returned; closing the splash is handed to ThreadPoolWrapper rather
        /// than done on the completion thread.
        /// </summary>
        void OnLoadWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Trace.Instance.TraceVerbose("OnLoadWorkerCompleted Enter");
            ThreadPoolWrapper.DoAction(CloseSplash, "Initialize Interact");
        }

        /// <summary>
        /// Handles the DoWork event of the backgroundWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The DoWork event data.</param>
        void OnLoadWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Trace.Instance.TraceVerbose("OnLoadWorkerDoWork Enter");
            ThreadPoolWrapper.DoAction(InitializeFramework, "Initialize Interact");
        }

        /// <summary>
        /// Raises the <see cref="M:System.Windows.Forms.ApplicationContext.OnMainFormClosed(System.Object,System.EventArgs)"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnMainFormClosed(object sender, System.EventArgs e)
        {
            Trace.Instance.TraceVerbose("OnMainFormClosed Enter");

            // The base class would end the message loop when its main form closes, so for the
            // splash it is not called and the framework is swapped in or the failure is handled.
            if (sender is PgmInitSplash)
            {
                // wait once for 30 seconds
                if (!splashClosedEvent.WaitOne(InitializeTimeoutMs) || !framework.IsInitialized)
                {
                    // Reached when the 30000 ms wait ran out or the framework is not initialized.
                    // Each cause is thrown and caught only so it is traced and tracked with its
                    // own exception type and stack trace.
                    try
                    {
                        // The wait timed out although the framework now reports initialized; the
                        // message reads 30 seconds (30000 / 1000).
                        if (framework.IsInitialized)
                            throw new AlreadyInitializedException();

                        if (framework.ConfigFailedToLoad)
                            throw new ConfigLoadFailedException();
                        throw new NotInitializedException();

                    }
                    catch (Exception ex)
                    {
                        Trace.Instance.TraceError(ex);
                        AppCenterWrapper.TrackHandledException(ex, "StartUp TimeOut Failure", null);
                    }

                    // On this path MainForm stays the splash and the framework is never shown.
                    BaseFramework.HandleException();
                }
                else
                {
                    // Must precede Show: once the framework is the main form, closing it reaches
                    // base.OnMainFormClosed and ends the application.
                    MainForm = framework;

                    // A failed startup exits instead of showing the form.
                    if (framework.startup(true).Success)
                        MainForm.Show();
                    else
                        framework.ExitInteract(true);
                }
            }
            else
                base.OnMainFormClosed(sender, e); // call the base class
        }

        void InitializeFramework()
        {
            // Below-normal priority lets threads at normal priority, such as the one painting the
            // splash, run ahead of initialization.
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            framework.Initialize();
        }

        void CloseSplash()
        {
            Trace.Instance.TraceVerbose("CloseSplash Enter");
            splash.ForceClose();
            // Set only after the close was requested; a splash closed any other way leaves the
            // event unset, so OnMainFormClosed waits the full timeout and reports failure.
            splashClosedEvent.Set();
        }

        /// <summary>
        /// Raised when the framework reports that it is not initialized.
        /// </summary>
        private class NotInitializedException : Exception
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NotInitializedException"/> class.
            /// </summary>
            public NotInitializedException()
                : base("Framework not initialized bad indicator")
            {
            }
        }

        /// <summary>
        /// Raised when the configuration failed to load.
        /// </summary>
        private class ConfigLoadFailedException : Exception
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ConfigLoadFailedException"/> class.
            /// </summary>
            public ConfigLoadFailedException()
                : base("ConfigFailedToLoad bad indicator")
            {
            }
        }

        /// <summary>
        /// Raised when the wait for the framework timed out although it reports being initialized.
        /// </summary>
        private class AlreadyInitializedException : Exception
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="AlreadyInitializedException"/> class.
            /// </summary>
            public AlreadyInitializedException()
                : base(string.Format("Waited {0} seconds for framework to initialize.", InitializeTimeoutMs / 1000))
            {
            }
        }
    }
}
