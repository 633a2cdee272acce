/*
 * Puts the Win32 registry behind IRegistryUtils. Each method opens or creates a subkey under
 * HKEY_CURRENT_USER or HKEY_LOCAL_MACHINE and passes the raw RegistryKey through Wrap, so callers
 * get either an IRegistryKey or null.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

namespace powerJobs.Common.Registry {
	/// <summary>
	/// Opens keys of the current user's and the local machine's hives; a missing key gives null.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class RegistryUtils : IRegistryUtils {
		#region Public methods
		public IRegistryKey CurrentUserOpenSubkey(string name) => Wrap(Microsoft.Win32.Registry.CurrentUser.OpenSubKey(name));
		/// <summary>
		/// Passing true opens the key for writing; the one-argument overload opens it read-only.
		/// </summary>
		public IRegistryKey CurrentUserOpenSubkey(string name, bool writable) => Wrap(Microsoft.Win32.Registry.CurrentUser.OpenSubKey(name, writable));
		/// <summary>
		/// CreateSubKey opens the key if it already exists and creates it otherwise.
		/// </summary>
		public IRegistryKey CurrentUserCreateSubKey(string name) => Wrap(Microsoft.Win32.Registry.CurrentUser.CreateSubKey(name));
		public IRegistryKey LocalMachineOpenSubkey(string name) => Wrap(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(name));
		public IRegistryKey LocalMachineOpenSubkey(string name, bool writable) => Wrap(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(name, writable));
		#endregion

		#region Private methods
		/// <summary>
		/// The null check keeps a missing key as null instead of wrapping null in a
		/// RegistryKeyImpl.
		/// </summary>
		private static IRegistryKey Wrap(RegistryKey key) => key != null ? new RegistryKeyImpl(key) : null;
		#endregion
	}
}
