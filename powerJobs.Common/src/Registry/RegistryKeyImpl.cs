/*
 * Adapts a Microsoft.Win32 RegistryKey to IRegistryKey by forwarding each call. OpenSubKey wraps
 * the opened child key in a new adapter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

namespace powerJobs.Common.Registry {
	[ExcludeFromCodeCoverage]
	public class RegistryKeyImpl : IRegistryKey, IDisposable {
		private readonly RegistryKey _key;

		#region Constructors
		public RegistryKeyImpl(RegistryKey key) {
			_key = key;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Opens the subkey read-only; null when it does not exist.
		/// </summary>
		public IRegistryKey OpenSubKey(string name) => _key.OpenSubKey(name) is RegistryKey key ? new RegistryKeyImpl(key) : null;
		/// <summary>
		/// Returns null when the value is missing; the overload below returns defaultValue instead.
		/// </summary>
		public object GetValue(string name) => _key.GetValue(name);
		public object GetValue(string name, object defaultValue) => _key.GetValue(name, defaultValue);
		public void SetValue(string name, string value) => _key.SetValue(name, value);
		/// <summary>
		/// Disposing the adapter closes the wrapped key, so each adapter owns its key.
		/// </summary>
		public void Dispose() => _key.Dispose();
		#endregion
	}
}
