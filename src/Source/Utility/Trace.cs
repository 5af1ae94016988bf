using System;

namespace Fensatix.Utility
{
	/// <summary>
	/// The program's trace: time-stamped lines, each with its level, on standard output.
	/// </summary>
	public class Trace
	{
		/// <summary>
		/// The one trace of the program.
		/// </summary>
		public static Trace Instance { get; } = new Trace();

		private Trace()
		{
		}

		public void TraceVerbose(string message)
		{
			Write("Verbose", message);
		}

		public void TraceInformation(string message)
		{
			Write("Information", message);
		}

		public void TraceError(Exception ex)
		{
			Write("Error", ex.ToString());
		}

		private static void Write(string level, string message)
		{
			// Local time to milliseconds; Console.Out is swapped by tests to capture these lines.
			Console.Out.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}");
		}
	}
}
