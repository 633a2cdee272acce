namespace weltaZo.VaultServices
{
    /// <summary>
    /// Base type of the Explorer extension class that VaultExtensionProxy looks up by its full name and creates.
    /// </summary>
    public abstract class ExplorerExtensionBase
    {
    }
}
