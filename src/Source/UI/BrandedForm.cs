using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// A form with the thin brand-coloured strip along its top.
	/// </summary>
	public class BrandedForm : Form
	{
		protected Panel brandingPanel = new Panel { Dock = DockStyle.Top, Height = 6, BackColor = Color.FromArgb(200, 16, 46) };

		public BrandedForm()
		{
			// Added here, before any subclass constructor adds its own controls.
			Controls.Add(brandingPanel);
		}
	}
}
