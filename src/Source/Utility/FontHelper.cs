using System.Drawing;

namespace Fensatix.Interact.Utility
{
	/// <summary>
	/// Creates the fonts of the Interact windows.
	/// </summary>
	public class FontHelper
	{
		public static FontHelper Instance { get; } = new FontHelper();

		private FontHelper()
		{
		}

		public Font CreateFont(FontStyle style, float size)
		{
			// Each call returns a new Font, which the caller must dispose.
			return new Font(FontFamily.GenericSansSerif, size, style);
		}
	}
}
