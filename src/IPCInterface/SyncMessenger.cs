using System.Collections.Generic;
using System.ServiceModel;

namespace IPCInterface
{
	/// <summary>
	/// The service that Interact Sync calls on Interact's named pipe.
	/// </summary>
	[ServiceContract]
	public interface SyncMessenger
	{
		/// <summary>
		/// Keys name the action's parameters, such as phonenumber in the tests.
		/// </summary>
		[OperationContract]
		void PerformParameterizedAction(Dictionary<string, string> parameters);

		/// <summary>
		/// The JSON carries the same parameters as one object.
		/// </summary>
		[OperationContract]
		void PerformJsonAction(string json);
	}
}
