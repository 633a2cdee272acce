namespace weltaZo.PowerShell.Utils
{
    /// <summary>
    /// The binder of an execution context; the contracts name it and use none of its members.
    /// </summary>
    public class InternalBinder
    {
    }
}
