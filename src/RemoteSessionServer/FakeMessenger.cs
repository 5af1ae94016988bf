/*
 * Hosts one service object on a named pipe that takes parameterized and JSON action requests.
 * Apart from a request holding only a phone number, each request is answered by queuing the
 * facade's ShowSyncNeedsProMessage on the thread pool. Create sets the IPC logger, traces the sync
 * details and returns the ServiceHost without opening it.
 */
using System.Collections.Generic;
using IPCInterface;
using System.ServiceModel;
using Fensatix.Interact.Threading;
using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Single instance mode lets the host use the one FakeMessenger that Create passes in.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class FakeMessenger : SyncMessenger, IPCDialer
	{
		private readonly FakeDialerSystemFacade system;

		private FakeMessenger(FakeDialerSystemFacade system)
		{
			this.system = system;
		}

		public void PerformParameterizedAction(Dictionary<string, string> parameters)
		{
			// A request whose only key is "phonenumber" is dropped without showing any message.
			if (IsCallMeParameters(parameters))
				return;

			// The message runs on a pool thread, not on the thread that received the call.
			ThreadPoolWrapper.QueueUserWorkItem(state => system.ShowSyncNeedsProMessage(), "Handle Parameterized URI");
		}

		private static bool IsCallMeParameters(IDictionary<string, string> parameters)
		{
			return IsPhoneNumberParameter(parameters);
		}

		private static bool IsPhoneNumberParameter(IDictionary<string, string> parameters)
		{
			// A dictionary holding "phonenumber" plus any other key fails the count check and gets
			// the message.
			return parameters.Count == 1 && parameters.ContainsKey("phonenumber");
		}

		public void PerformJsonAction(string json)
		{
			ThreadPoolWrapper.QueueUserWorkItem(state => system.ShowSyncNeedsProMessage(), "Handle JSON");
		}

		public static ServiceHost Create(FakeDialerSystemFacade system)
		{
			IPCHelper.MessageLogger = Trace.Instance.TraceVerbose;

			Trace.Instance.TraceInformation("Sync Registry Key Name:" + IPCHelper.HklmInteractSyncKeyName);
			Trace.Instance.TraceInformation("Sync Installed Version: " + IPCHelper.GetInstalledSyncVersion());
			Trace.Instance.TraceInformation("Sync Install Revision:  " + IPCHelper.GetSyncInstallRevision());
			Trace.Instance.TraceInformation("Sync Pipe URI:          " + IPCHelper.PipeNameUri);

			var host = new ServiceHost(new FakeMessenger(system), new System.Uri(IPCHelper.PipeNameUri));
			// The endpoint address is relative to the pipe base URI; the trace below logs the two
			// joined.
			host.AddServiceEndpoint(typeof(SyncMessenger), new NetNamedPipeBinding(), IPCHelper.PipeNameExtension);

			Trace.Instance.TraceInformation($"Sync Win32.NET.Pipe:   {IPCHelper.PipeNameUri}{IPCHelper.PipeNameExtension}");

			return host;
		}
	}
}
