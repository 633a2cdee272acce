/*
 * Abstracts a PowerShell session for callers: reading and writing variables, listing aliases,
 * functions, drives, modules and child items under a path, and entering or leaving nested prompts.
 */
namespace weltaZo.PowerShell.Utils
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Management.Automation;
    using System.Management.Automation.Runspaces;
    using System.Runtime.CompilerServices;

    public interface IPSExecutionContext
    {
        // Methods
        void EnterNestedPrompt();
        void ExitNestedPrompt();
        Collection<PSObject> GetChildItems(string path, bool recurse);
        /// <summary>
        /// Yields the concrete MonadSnapinSimpleInfo type, not the IMonadSnapinSimpleInfo
        /// interface.
        /// </summary>
        IEnumerable<MonadSnapinSimpleInfo> GetModules();
        IDictionary<string, PSVariable> GetPSVariablesAtScope(string scope);
        object GetVariableValue(string name);
        void SetVariableValue(string name, object value);

        // Properties
        IDictionary<string, AliasInfo> AllAliases { get; }
        IDictionary AllFunctions { get; }
        IDictionary<string, PSVariable> AllVariables { get; }
        /// <summary>
        /// Same keys as variables, but values come wrapped as PSObject rather than PSVariable.
        /// </summary>
        IDictionary<string, PSObject> AllVariablesEx { get; }
        InternalBinder ContextBinder { get; }
        string Platform { get; }
        Collection<PSDriveInfo> PSDrives { get; }
        IDictionary<string, PSVariable> Variables { get; }
    }
}
