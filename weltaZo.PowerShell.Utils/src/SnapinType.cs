/*
 * Kinds of PowerShell extension; Snapin is zero, the enum's default.
 */
namespace weltaZo.PowerShell.Utils
{
    public enum SnapinType
    {
        Snapin,
        Module,
        DynamicModule
    }
}
