using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// What the Sync messenger shows in the edition without a dialer.
	/// </summary>
	public class FakeDialerSystemFacade
	{
		/// <summary>
		/// Tells the user that Interact Sync needs Interact Pro.
		/// </summary>
		public void ShowSyncNeedsProMessage()
		{
			// Show blocks the calling thread until the box is closed; tests find the box by this
			// title.
			MessageBox.Show("Interact Sync needs Interact Pro.", "Interact Sync", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
