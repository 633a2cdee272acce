/*
 * Read-only summary of a snap-in or module: name, versions and SnapinType.
 */
namespace weltaZo.PowerShell.Utils
{
    public interface IMonadSnapinSimpleInfo
    {
        string Name { get; }

        string PSVersion { get; }

        SnapinType Type { get; }

        string Version { get; }
    }
}
