using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

namespace powerJobs.Common.Registry {
	/// <summary>
	/// Delegates to a Microsoft.Win32 RegistryKey.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class RegistryKeyImpl : IRegistryKey, IDisposable {
		private readonly RegistryKey _key;
	}
}
