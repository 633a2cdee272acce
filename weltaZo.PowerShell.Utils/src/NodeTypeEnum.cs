/*
 * Tree node kinds; NotDefined equals zero, the default for unset fields.
 */
namespace weltaZo.PowerShell.Utils
{
    using System;

    public enum NodeTypeEnum
    {
        NotDefined = 0,
        Root = 1,
        Folder = 2,
        Script = 3,
        CmdLet = 4,
        Action = 5,
        Filter = 6
    }
}
