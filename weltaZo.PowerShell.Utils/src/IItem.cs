namespace weltaZo.PowerShell.Utils
{
    using System;

    /// <summary>
    /// Tree item contract; identity, value and parent link come from the inherited interfaces.
    /// </summary>
    public interface IItem : IIDItem, IContainsValue, IContainsParentID
    {
        IItem CreateCopy(IItem item, bool bSilent);

        Guid ChartPresetID { get; set; }

        Guid DefaultActionID { get; set; }

        string Description { get; set; }

        bool IsDefault { get; set; }

        string Name { get; set; }

        NodeTypeEnum NodeType { get; set; }

        string Type { get; set; }
    }
}
