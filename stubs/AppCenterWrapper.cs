// Stand-in for the App Center crash-reporting wrapper: App Center's SDK is not served and its
// service can't be reached, so a tracked exception is written to the trace instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Utility;

namespace Fensatix.Interact.Utility
{
	public static class AppCenterWrapper
	{
		public static void TrackHandledException(Exception ex, string reason, IDictionary<string, string> properties)
		{
			string details = properties == null ? "" : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
			Trace.Instance.TraceInformation($"Tracked handled exception ({reason}): {ex.Message}{details}");
		}
	}
}
