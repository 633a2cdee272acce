/*
 * Declares the Vault client lookup: its version, its install folder, and ways to load managed and
 * native files from there.
 */
using System;

namespace weltaZo.VaultServices
{
    public interface IVaultClientResolver
    {
        int Version { get; }
        string InstallDirectory { get; }
        void RedirectSdkAssemblyLoadsToInstallDirectory();
        void RedirectAssemblyLoadToInstallDirectory(string assemblyFileName);
        void EnsureNativeAssembliesSearchedInInstallDirectory();
    }
}
