/*
 * Holds the main window's bounds and state as settable properties for the XML settings file;
 * AreEqual compares all five by value and needs a non-null argument.
 */
using System.Windows.Forms;

namespace Fensatix.Interact.Data
{
	/// <summary>
	/// The main window's bounds and state.
	/// </summary>
	public class WindowLayoutData
	{
		public int X { get; set; }

		public int Y { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public FormWindowState State { get; set; }

		public bool AreEqual(WindowLayoutData other)
		{
			return X == other.X && Y == other.Y && Width == other.Width && Height == other.Height && State == other.State;
		}
	}
}
