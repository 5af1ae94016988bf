using System.Drawing;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// The colours of the Interact theme.
	/// </summary>
	public static class ThemeSupport
	{
		/// <summary>
		/// Fixed values; each get builds the same colour.
		/// </summary>
		public static Color FaintText => Color.FromArgb(124, 151, 171);

		public static Color WindowBackground => Color.White;
	}
}
