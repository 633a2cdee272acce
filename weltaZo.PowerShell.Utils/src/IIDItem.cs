namespace weltaZo.PowerShell.Utils
{
    using System;

    /// <summary>
    /// Gives a tree item its identity.
    /// </summary>
    public interface IIDItem
    {
        Guid ID { get; set; }
    }
}
