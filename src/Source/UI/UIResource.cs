using System.Drawing;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// The images embedded in the assembly.
	/// </summary>
	internal static class UIResource
	{
		internal static Image fensatix_logo_small_red_white_a => Load("fensatix_logo_small_red_white_a.png");

		private static Image Load(string name)
		{
			// Each get decodes a new Image; an unknown name gives a null stream, which throws.
			return Image.FromStream(typeof(UIResource).Assembly.GetManifestResourceStream(name));
		}
	}
}
