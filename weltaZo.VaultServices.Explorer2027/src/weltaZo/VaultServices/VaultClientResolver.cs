using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace weltaZo.VaultServices
{
    /// <summary>
    /// Finds the Vault Client installation for one fixed version and makes its SDK and native DLLs
    /// loadable in this process.
    /// </summary>
    public class VaultClientResolver : IVaultClientResolver
    {
        /// <summary>
        /// Versions >= 2026 run within .NET 8, while older ones run within .NET Framework.
        /// </summary>
        public int Version => 2027;

        /// <summary>
        /// Maps the product year to the version suffix used in the registry key names; an unmapped
        /// year gives null and the lookup below fails.
        /// </summary>
        private string SdkVersion => Version switch
        {
            2024 => "29.0",
            2025 => "30.0",
            2026 => "31.0",
            2027 => "32.0",
            _ => null,
        };



        /// <summary>
        /// Returns the installation directory of the Vault Client (e.g. C:\Program Files\Autodesk\Vault Professional 2024\Explorer)
        /// </summary>
        public string InstallDirectory { get => Path.GetDirectoryName(ExecutableLocation); }

        /// <summary>
        /// Caches the resolved Vault Client executable location, while the extension is loaded.
        /// </summary>
        private static string _exeLocation;

        /// <summary>
        /// When using AssemblyLoadContexts only DLLs in the extension folder itself are loaded, so that DLLs which 
        /// e.g. Vault Client loads are not (owing to the .NET Runtime always preferring an AssemblyLoadContext's DLL over the 
        /// process' already loaded DLLs) accidentally used by an extension as well. Aside from prerequisite DLLs bundled with an
        /// extension any Vault SDK DLL that the extension uses must specifically loaded from the current Vault Client installation
        /// directory. This set contains the file names of the relevant Vault SDK DLLs.
        /// </summary>
        private readonly HashSet<string> AdskAssembliesToLoadFromClientInstallDirectory = new HashSet<string>();

        /// <summary>
        /// Attempts to locate explorer.exe (i.e. the Vault Client) using registry keys, which the Vault Client installer provides.
        /// </summary>
        internal string ExecutableLocation
        {
            get
            {
                // The cache is static but the version is per instance; the first resolved path is
                // reused for every instance.
                if (_exeLocation == null)
                {
                    // Professional is tried before Basic, so Professional wins when both are
                    // installed.
                    var explorerLocation = GetProductFromRegistry($"Autodesk Vault Professional {SdkVersion}")
                        ?? GetProductFromRegistry($"Autodesk Vault Basic {SdkVersion}");

                    // A registry entry that points to a missing file counts as not installed.
                    if (explorerLocation == null || !File.Exists(explorerLocation)) 
                        throw new Exception("Vault Client not installed!");

                    _exeLocation = explorerLocation;
                }

                return _exeLocation;
            }
        }

        /// <summary>
        /// Checks different modes of the registry key, for a given product.
        /// - 64bit Key default
        /// - 32bit Key Wow6432Node
        /// </summary>
        private static string GetProductFromRegistry(string productRegistryKey)
        {
            // The 64-bit view is tried first, then the Wow6432Node view; the cast fails if the
            // value is not a string.
            return (string)Microsoft.Win32.Registry.GetValue($"HKEY_LOCAL_MACHINE\\SOFTWARE\\Autodesk\\PLM\\{productRegistryKey}", "Executable", null)
                ?? (string)Microsoft.Win32.Registry.GetValue($"HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Autodesk\\PLM\\{productRegistryKey}", "Executable", null);
        }

        /// <summary>
        /// Checks whether the Vault Client installed on the machine is compatible with the current .NET runtime. Vault Client 
        /// up to its 2025 version runs within the .NET Framework runtime, while Vault Client 2026 and subsequent versions run
        /// within .NET 8. If an extension's .NET runtime version is incompatible with the Vault Client currently in use, most
        /// extensibility features won't function, causing the extension to not work as expected. This method inquires whether 
        /// the type "System.Runtime.Loader.AssemblyLoadContext" is available in the current thread's context, in order to
        /// determine whether the current runtime is .NET Framework or .NET 8.
        /// </summary>
        /// <returns><see langword="true"/>, if the Vault Client installed on the machine is compatible with the current .NET runtime.</returns>
        public bool IsCompatibleWithCurrentDotNetRuntime()
        {
            // AssemblyLoadContext exists only on .NET Core and later, so its absence means the
            // process runs on .NET Framework.
            var isDotNetFrameworkRuntime = Type.GetType("System.Runtime.Loader.AssemblyLoadContext, System.Runtime.Loader") == null;
            // For example, Version 2027 is compatible only if the loader type is present.
            if (Version <= 2025) return isDotNetFrameworkRuntime;
            else return !isDotNetFrameworkRuntime;
        }

        /// <summary>
        /// Redirects loads of all Vault SDK dependencies to load the assemblies from the install directory of the currently resolved
        /// Vault Client.
        /// </summary>
        public void RedirectSdkAssemblyLoadsToInstallDirectory()
        {
            RedirectAssemblyLoadToInstallDirectory(@"Autodesk.Connectivity.Explorer.Extensibility.dll");
            RedirectAssemblyLoadToInstallDirectory(@"Autodesk.Connectivity.Explorer.ExtensibilityTools.dll");
            RedirectAssemblyLoadToInstallDirectory(@"Autodesk.Connectivity.Extensibility.Framework.dll");
            RedirectAssemblyLoadToInstallDirectory(@"Autodesk.Connectivity.WebServices.dll");
            RedirectAssemblyLoadToInstallDirectory(@"Autodesk.DataManagement.Client.Framework.dll");
            RedirectAssemblyLoadToInstallDirectory(@"Autodesk.DataManagement.Client.Framework.Forms.dll");
            RedirectAssemblyLoadToInstallDirectory(@"Autodesk.DataManagement.Client.Framework.Vault.dll");
            RedirectAssemblyLoadToInstallDirectory(@"Autodesk.DataManagement.Client.Framework.Vault.Forms.dll");
        }

        /// <summary>
        /// Redirects load of a single Vault SDK dependency to load the assembly from the install directory of the currently resolved
        /// Vault Client.
        /// </summary>
        /// <param name="assembly">The file name of the assembly whose load is to be redirected to the load from the resolved Vault Client's install directory.</param>
        public void RedirectAssemblyLoadToInstallDirectory(string assembly)
        {
            // The set drops duplicate file names.
            AdskAssembliesToLoadFromClientInstallDirectory.Add(assembly);

            // Removing the handler before adding it keeps it registered once, however many
            // assemblies are redirected.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(OnAdskAssemblyResolveLoadFromVaultClientDirectory);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAdskAssemblyResolveLoadFromVaultClientDirectory);
        }

        /// <summary>
        /// Event handler for <see cref="AppDomain.AssemblyResolve"/>, in order to redirect assembly loading of relevant libraries
        /// to the corresponding DLL files located in the Vault client's installation directory.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="args">Specifies the name of the assembly that has not been found and should be resolved by the event handler.</param>
        private Assembly OnAdskAssemblyResolveLoadFromVaultClientDirectory(object sender, ResolveEventArgs args)
        {
            // Matching uses the simple name only and is case-sensitive; version and public key are
            // ignored.
            var assemblyName = new AssemblyName(args.Name).Name;
            var dllFileToLoad = AdskAssembliesToLoadFromClientInstallDirectory.FirstOrDefault(a => Path.GetFileNameWithoutExtension(a).Equals(assemblyName));

            if (dllFileToLoad == null) return null;

            // Returning null on failure lets other resolve handlers or the default failure path
            // take over.
            try { return Assembly.LoadFrom(Path.Combine(InstallDirectory, dllFileToLoad)); }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Ensures that any native libraries that the Vault Client installation folder contains and that Vault Client or an extension
        /// loads implicitly using P/Invoke e.g. Native C++ libraries like Autodesk.Vault.LocalExplorerLauncher.dll are found. By default
        /// the search for native libraries is performed only in the process' working directory, system and Windows directories and the
        /// Vault Client installation folder is not considered despite being provided as environment variable.
        /// </summary>
        public void EnsureNativeAssembliesSearchedInInstallDirectory()
        {
            var searchPaths = Environment.GetEnvironmentVariable("PATH");

            // The check ignores case; the install directory is put first, so it is searched before
            // the existing entries.
            if (!searchPaths.Split(Path.PathSeparator).Contains(InstallDirectory, StringComparer.InvariantCultureIgnoreCase))
                Environment.SetEnvironmentVariable("PATH", InstallDirectory + Path.PathSeparator + searchPaths);
        }
    }
}
