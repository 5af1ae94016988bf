using System.Windows.Forms;

namespace Fensatix.Interact.UI.Framework
{
	/// <summary>
	/// The base of the main Interact window.
	/// </summary>
	public class BaseFramework : BrandedForm
	{
		/// <summary>
		/// Ends the program's message loop after a failed start has been traced and tracked.
		/// </summary>
		public static void HandleException()
		{
			// Ends only the calling thread's message loop and closes that thread's forms.
			Application.ExitThread();
		}
	}
}
