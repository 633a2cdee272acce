/*
 * Declares a contract exposing an integer version, an install directory path, and three void setup
 * operations, one of which takes a file name.
 */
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
