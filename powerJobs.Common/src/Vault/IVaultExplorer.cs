/*
 * Finds the client's executable file and the directory it is installed in.
 */
namespace powerJobs.Common.Vault
{
    public interface IVaultExplorer
    {
        IFileInfo GetExecutable();
        IDirectoryInfo GetInstallDirectory();
    }
}
