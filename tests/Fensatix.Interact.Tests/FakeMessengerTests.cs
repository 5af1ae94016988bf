/*
 * Checks the messenger when there is no dialer. A parameter set holding only a phone number shows
 * nothing. A larger set, or a JSON action, opens the Interact Sync box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.UI;
using IPCInterface;
using Xunit;

namespace Fensatix.Interact.Tests
{
	[Collection("Windows Forms")]
	public class FakeMessengerTests
	{
		[Fact]
		public void LoneCallMeIsIgnoredAndAnyOtherActionNeedsPro()
		{
			ServiceHost host = FakeMessenger.Create(new FakeDialerSystemFacade());
			SyncMessenger messenger = (SyncMessenger)host.SingletonInstance;

			messenger.PerformParameterizedAction(new Dictionary<string, string> { { "phonenumber", "5551234" } });
			// The wait gives a box time to appear before the test checks that none is open.
			Thread.Sleep(1000);
			Assert.DoesNotContain(StartupTests.OpenForms(), form => form.Text == "Interact Sync");

			CloseSyncNeedsPro(() => messenger.PerformParameterizedAction(
				new Dictionary<string, string> { { "phonenumber", "5551234" }, { "name", "Ann" } }));
			CloseSyncNeedsPro(() => messenger.PerformJsonAction("{\"phonenumber\":\"5551234\"}"));
		}

		private static void CloseSyncNeedsPro(Action action)
		{
			action();
			Form box = StartupTests.WaitFor(() => StartupTests.OpenForms().FirstOrDefault(form => form.Text == "Interact Sync"));
			// The box belongs to another thread, so it is closed through Invoke; the next wait
			// returns once it has left the open forms.
			box.Invoke((MethodInvoker)box.Close);
			StartupTests.WaitFor(() => StartupTests.OpenForms().Contains(box) ? null : box);
		}
	}
}
