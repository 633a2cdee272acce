/*
 * Locates the installed Vault client and makes its folder a source for SDK assembly loads. The
 * folder comes from the executable path stored in the registry for the fixed version, looked up
 * once and cached in a static field shared by all instances. Redirect calls record file names and
 * register an AssemblyResolve handler that loads matching names from that folder, and the PATH
 * change does the same for native libraries. Any member that needs the folder throws when no
 * client is found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace weltaZo.VaultServices
{
    public class VaultClientResolver : IVaultClientResolver
    {
        /// <summary>
        /// Holds the file names, with extension, that the resolve handler may serve; a name added
        /// twice is stored once.
        /// </summary>
        private readonly HashSet<string> AdskAssembliesToLoadFromClientInstallDirectory = new HashSet<string>();

        private static string _exeLocation;

        public int Version => 2027;
        /// <summary>
        /// Maps the product year to the SDK number used in registry key names; for example, 2027
        /// gives "32.0" and an unlisted year gives null.
        /// </summary>
        private string SdkVersion => Version switch
        {
            2024 => "29.0",
            2025 => "30.0",
            2026 => "31.0",
            2027 => "32.0",
            _ => null,
        };
        public string InstallDirectory => Path.GetDirectoryName(ExecutableLocation);
        internal string ExecutableLocation
        {
            get
            {
                if (_exeLocation == null)
                {
                    // Professional is tried before Basic; with 2027 the first key is "Autodesk
                    // Vault Professional 32.0".
                    var productLocation = GetProductFromRegistry("Autodesk Vault Professional " + this.SdkVersion) ?? GetProductFromRegistry("Autodesk Vault Basic " + this.SdkVersion);
                    // Throws when neither key has a value or the recorded executable is missing;
                    // nothing is cached in that case, so a later call looks again.
                    if (productLocation is not (string exeLocation) || !File.Exists(exeLocation))
                        throw new Exception("Vault Client not installed!");

                    _exeLocation = exeLocation;
                }

                return _exeLocation;
            }
        }

        /// <summary>
        /// The 64-bit registry view is read first, then the 32-bit view under Wow6432Node;
        /// Registry.GetValue gives null when the key or value is absent.
        /// </summary>
        private static string GetProductFromRegistry(string productRegistryKey) => (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\PLM\" + productRegistryKey, "Executable", null)
                                                                            ?? (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Autodesk\PLM\" + productRegistryKey, "Executable", null);

        public bool IsCompatibleWithCurrentDotNetRuntime()
        {
            // True when the AssemblyLoadContext type resolves in the running runtime.
            bool runningOnNet8OrGreater = Type.GetType("System.Runtime.Loader.AssemblyLoadContext, System.Runtime.Loader") != null;
            bool vaultRequiresAtLeastNet8 = Version >= 2026;
            // Returns true only when both flags agree; with Version 2027 the requirement is true,
            // so the loader type must resolve.
            return vaultRequiresAtLeastNet8 == runningOnNet8OrGreater;
        }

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

        public void RedirectAssemblyLoadToInstallDirectory(string assembly)
        {
            this.AdskAssembliesToLoadFromClientInstallDirectory.Add(assembly);
            // Removing the handler before adding it keeps a single registration however many times
            // this is called.
            AppDomain.CurrentDomain.AssemblyResolve -= OnAdskAssemblyResolveLoadFromVaultClientDirectory; // ensure that event handler is only added once
            AppDomain.CurrentDomain.AssemblyResolve += OnAdskAssemblyResolveLoadFromVaultClientDirectory; // add event handler to resolve/load referenced assemblies path from registry
        }

        private Assembly OnAdskAssemblyResolveLoadFromVaultClientDirectory(object sender, ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args.Name).Name;
            // Matches the requested simple name to a stored file name, case-sensitively;
            // "Autodesk.Connectivity.WebServices, Version=..." matches
            // "Autodesk.Connectivity.WebServices.dll".
            var assemblyFileName = this.AdskAssembliesToLoadFromClientInstallDirectory.FirstOrDefault(a => Path.GetFileNameWithoutExtension(a).Equals(assemblyName));
            if (assemblyFileName == null)
                return null;

            try
            {
                return Assembly.LoadFrom(Path.Combine(this.InstallDirectory, assemblyFileName));
            }
            catch (Exception)
            {
            }

            // Returning null, also after a failed load, leaves the request to other handlers or to
            // the normal load failure.
            return null;
        }

        public void EnsureNativeAssembliesSearchedInInstallDirectory()
        {
            // append client bin directory to PATH so native dependeices are searched for in the client install directory
            string path = System.Environment.GetEnvironmentVariable("PATH");
            // The comparison ignores case, so the folder is prepended only once per process.
            if (!path.Split(Path.PathSeparator).Contains(InstallDirectory, StringComparer.InvariantCultureIgnoreCase))
            {
                System.Environment.SetEnvironmentVariable("PATH", InstallDirectory + Path.PathSeparator + path);
            }
        }
    }
}
