/*
 * Starts the program: on this STA thread it runs the Windows Forms message loop under a startup
 * context given the splash and the main window.
 */
using System;
using System.Windows.Forms;

using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI;

namespace App.Bootstrap
{
	/// <summary>
	/// The program's entry point.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			PgmInitSplash splash = new PgmInitSplash("Initializing Fensatix Interact");
			Application.Run(new StartupContext(splash, new Framework()));
		}
	}
}
