namespace weltaZo.PowerShell.Utils
{
    using System;

    /// <summary>
    /// Links a tree item to its parent by the parent's identity.
    /// </summary>
    public interface IContainsParentID
    {
        Guid ParentID { get; set; }
    }
}
