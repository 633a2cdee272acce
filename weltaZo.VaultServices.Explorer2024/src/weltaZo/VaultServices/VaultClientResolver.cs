using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace weltaZo.VaultServices
{
	public interface IVaultClientResolver
	{
		int Version { get; }

		string InstallDirectory { get; }

		/// <summary>
		/// Redirects SDK assembly loading to the installation directory of the Vault Client
		/// </summary>
		void RedirectSdkAssemblyLoadsToInstallDirectory();

		/// <summary>
		/// Redirects all assembly load attempts for the given SDK assembly file name to the installation directory of the Vault Client
		/// </summary>
		void RedirectAssemblyLoadToInstallDirectory(string assemblyFileName);

		/// <summary>
		/// Ensures Vault Client's native SDK assemblies (i.e. written in unmanaged C++) are searched in the installation directory of the Vault Client
		/// </summary>
		void EnsureNativeAssembliesSearchedInInstallDirectory();
	}

	public class VaultClientResolver : IVaultClientResolver
	{
		private static string _exeLocation;

		/// <summary>
		/// The client version is fixed here; it selects the SDK registry key and the runtime
		/// compatibility check.
		/// </summary>
		public int Version => 2024;
		/// <summary>
		/// Maps the client version to the SDK version used in the registry key, e.g. 2024 gives
		/// "29.0"; unlisted versions give null.
		/// </summary>
		private string SdkVersion => Version switch
		{
			2024 => "29.0",
			2025 => "30.0",
			2026 => "31.0",
			2027 => "32.0",
			_ => null
		};

		public string InstallDirectory => Path.GetDirectoryName(ExecutableLocation);
		internal string ExecutableLocation
		{
			get
			{
				// The path is cached statically for the process after the first successful lookup;
				// a failed lookup throws and is retried on the next access.
				if (_exeLocation == null)
				{
					// Professional is preferred over Basic when both are installed.
					var exeLocation = GetProductFromRegistry($@"Autodesk Vault Professional {SdkVersion}") ?? GetProductFromRegistry($@"Autodesk Vault Basic {SdkVersion}");
					// Throws when neither key has an executable value or the file it names does
					// not exist.
					if (exeLocation == null || !File.Exists(exeLocation))
					{
						throw new Exception("Vault Client not installed!");
					}
					_exeLocation = exeLocation;
				}
				return _exeLocation;
			}
		}
		/// <summary>
		/// Checks the 64-bit registry view first, then the 32-bit Wow6432Node view.
		/// </summary>
		private static string GetProductFromRegistry(string productRegistryKey) =>
			(string)Registry.GetValue($@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\PLM\{productRegistryKey}", "Executable", null)
			?? (string)Registry.GetValue($@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Autodesk\PLM\{productRegistryKey}", "Executable", null);

		/// <summary>
		/// Older SDKs was targeting .NET Framework 4.8 and up, newer SDKs are targeting .NET, starting with 5, 6, 8.
		/// Under the assumptions of this code, other SDK versions are not supported (never existed targeting other frameworks).
		/// </summary>
		public bool IsCompatibleWithCurrentDotNetRuntime() => (Version <= 2025) == (Type.GetType("System.Runtime.Loader.AssemblyLoadContext, System.Runtime.Loader") == null);

		private readonly HashSet<String> AdskAssembliesToLoadFromClientInstallDirectory = new HashSet<string>();
		public void RedirectSdkAssemblyLoadsToInstallDirectory()
		{
			RedirectAssemblyLoadToInstallDirectory("Autodesk.Connectivity.Explorer.Extensibility.dll");
			RedirectAssemblyLoadToInstallDirectory("Autodesk.Connectivity.Explorer.ExtensibilityTools.dll");
			RedirectAssemblyLoadToInstallDirectory("Autodesk.Connectivity.Extensibility.Framework.dll");
			RedirectAssemblyLoadToInstallDirectory("Autodesk.Connectivity.WebServices.dll");
			RedirectAssemblyLoadToInstallDirectory("Autodesk.DataManagement.Client.Framework.dll");
			RedirectAssemblyLoadToInstallDirectory("Autodesk.DataManagement.Client.Framework.Forms.dll");
			RedirectAssemblyLoadToInstallDirectory("Autodesk.DataManagement.Client.Framework.Vault.dll");
			RedirectAssemblyLoadToInstallDirectory("Autodesk.DataManagement.Client.Framework.Vault.Forms.dll");
		}

		// Assembly lookup uses the name before first comma as lookup key.
		// If the very same assembly file exists in the current directory and subfolders, it will be found first to avoid multiple loads.
		public void RedirectAssemblyLoadToInstallDirectory(string assembly)
		{
			AdskAssembliesToLoadFromClientInstallDirectory.Add(assembly);
			// Removing before adding keeps a single handler registration however often this method
			// runs.
			AppDomain.CurrentDomain.AssemblyResolve -= OnAdskAssemblyResolveLoadFromVaultClientDirectory; // guarantee this event is still only registered once
			AppDomain.CurrentDomain.AssemblyResolve += OnAdskAssemblyResolveLoadFromVaultClientDirectory;
		}

		private Assembly OnAdskAssemblyResolveLoadFromVaultClientDirectory(object sender, ResolveEventArgs args)
		{
			var assemblyName = new AssemblyName(args.Name).Name;
			// Matches the simple name against registered file names without extension, so only
			// registered files are redirected.
			var assemblyFileName = AdskAssembliesToLoadFromClientInstallDirectory.FirstOrDefault(a => Path.GetFileNameWithoutExtension(a).Equals(assemblyName));
			if (assemblyFileName == null)
				return null;
			try
			{
				return Assembly.LoadFrom(Path.Combine(InstallDirectory, assemblyFileName));
			}
			catch (Exception) { } // Ignore any exception and just return null - .NET will find other possibilities to deal with the missing assembly.
			return null;
		}

		// Native assemblies are assemblies written in unmanaged C++, and thus are identified as Win32 DLLs.
		public void EnsureNativeAssembliesSearchedInInstallDirectory()
		{
            const string env = "PATH";
			var paths = Environment.GetEnvironmentVariable(env);
			// Prepends the install folder only when PATH lacks it, compared case-insensitively, so
			// repeated calls add nothing; this throws if PATH is unset.
			if (!paths.Split(Path.PathSeparator).Contains(InstallDirectory, StringComparer.InvariantCultureIgnoreCase))
				Environment.SetEnvironmentVariable(env, $"{InstallDirectory}{Path.PathSeparator}{paths}");
		}
	}
}
