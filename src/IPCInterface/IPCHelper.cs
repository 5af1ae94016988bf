using System;
using Microsoft.Win32;

namespace IPCInterface
{
	/// <summary>
	/// What Interact and Interact Sync share: Sync's registry key and the named pipe.
	/// </summary>
	public static class IPCHelper
	{
		/// <summary>
		/// Interact Sync's key under HKEY_LOCAL_MACHINE.
		/// </summary>
		public const string HklmInteractSyncKeyName = @"SOFTWARE\Fensatix\Interact Sync";

		/// <summary>
		/// The base address of the named pipe.
		/// </summary>
		public const string PipeNameUri = "net.pipe://localhost/Fensatix/Interact/";

		/// <summary>
		/// The address of the Sync endpoint, relative to <see cref="PipeNameUri"/>.
		/// </summary>
		public const string PipeNameExtension = "Sync";

		/// <summary>
		/// Gets or sets what the helper logs through.
		/// </summary>
		public static Action<string> MessageLogger { get; set; }

		public static string GetInstalledSyncVersion()
		{
			return GetSyncValue("Version");
		}

		public static string GetSyncInstallRevision()
		{
			return GetSyncValue("Revision");
		}

		/// <summary>
		/// A missing key or value gives an empty string, never null, and is logged through
		/// MessageLogger when one is set.
		/// </summary>
		private static string GetSyncValue(string name)
		{
			// OpenSubKey gives null when the key is absent, hence the null-conditional call below.
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(HklmInteractSyncKeyName))
			{
				object value = key?.GetValue(name);
				if (value == null)
					MessageLogger?.Invoke($"No {name} under HKLM\\{HklmInteractSyncKeyName}: Sync is not installed");
				// A non-string value, such as a DWORD, comes back as its text.
				return value?.ToString() ?? string.Empty;
			}
		}
	}
}
