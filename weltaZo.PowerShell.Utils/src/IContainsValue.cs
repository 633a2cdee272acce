namespace weltaZo.PowerShell.Utils
{
    /// <summary>
    /// Gives a tree item its value.
    /// </summary>
    public interface IContainsValue
    {
        object Value { get; set; }
    }
}
