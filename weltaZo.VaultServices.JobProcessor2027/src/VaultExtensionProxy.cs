/*
 * Forwards Job Processor handler calls to an extension object that lives in assemblies under a
 * NetCore folder beside this assembly. The constructor picks a load context, preloads every DLL in
 * that folder, then loads the assembly named by the product attribute and creates the extension
 * from it. Each IJobHandler member then calls the method of the same name on that object by
 * reflection and rethrows any exception raised inside it. For web service extensions, missing SDK
 * references are first loaded from the Vault client install folder through VaultClientResolver.
 */
using Autodesk.Connectivity.JobProcessor.Extensibility;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

public class VaultExtensionProxy : IJobHandler
{
    /// <summary>
    /// Created once in the constructor and held as object because its type comes from a separately
    /// loaded assembly, so every call to it goes through reflection.
    /// </summary>
    private readonly object _actualVaultExtension;
    /// <summary>
    /// Set true only while the constructor lookup or a forwarded call is running, and reset in
    /// finally blocks.
    /// </summary>
    private bool _isActualVaultExtensionCurrentlyInvoked = false;

    public VaultExtensionProxy()
    {
        var executingAssembly = Assembly.GetExecutingAssembly();
        var assemblyName = executingAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product; // allows different wrapper extensions name to be the same as actual extension assemblies name loaded from NetCore sub-dir
        // The folder is built with a backslash, so an assembly in C:\Ext gives C:\Ext\NetCore.
        var directory = Path.GetDirectoryName(executingAssembly.Location) + "\\NetCore";

        var enclosingLoadContext = AssemblyLoadContext.GetLoadContext(executingAssembly);
        // If this assembly sits in the default context, a new collectible context named after the
        // product holds the extension; otherwise the extension shares the context that already
        // holds this proxy.
        var actualVaultExtensionAssemblyLoadContext = enclosingLoadContext.Name == "Default" 
            ? new AssemblyLoadContext(assemblyName + "-ExtensionLoader", isCollectible: true) 
            : enclosingLoadContext;

        // Preloading every DLL lets the extension's dependencies resolve from the same context,
        // and a file that fails to load is skipped so the rest still load.
        foreach (var file in Directory.GetFiles(directory, "*.dll"))
        {
            try
            {
                actualVaultExtensionAssemblyLoadContext.LoadFromAssemblyPath(file);
            }
            catch { }
        }

        // The main assembly must be named after the product, as in NetCore\<product>.dll.
        var actualVaultExtensionAssembly = actualVaultExtensionAssemblyLoadContext.LoadFromAssemblyPath(directory + "\\" + assemblyName + ".dll");
        _actualVaultExtension = CreateActualExtensionInstance(actualVaultExtensionAssembly);
    }

    /// <summary>Scans the supplied assembly for a Vault extension class and creates an instance of the first one found.</summary>
    private object CreateActualExtensionInstance(Assembly actualVaultExtensionAssembly)
    {
        _isActualVaultExtensionCurrentlyInvoked = true;
        try
        {
            // The first interface of this proxy's type decides whether SDK references are loaded
            // first and how the target class is chosen.
            var vaultExtensionType = GetType().GetInterfaces()[0];
            if(vaultExtensionType.Name == "IWebServiceExtension")
            {
                TryLoadMissingVaultSdkReferencesIfRunningOutsideVaultClientOrInventor(actualVaultExtensionAssembly);
            }

            // Explorer extensions are matched by base class name and all others by assignability
            // to the interface. The first public class that matches is created with its
            // parameterless constructor. If none matches, null reaches CreateInstance, which
            // throws.
            return Activator.CreateInstance(actualVaultExtensionAssembly.GetExportedTypes()
                .Where(t => t.IsClass)
                .Where(t => vaultExtensionType.Name == "IExplorerExtension"
                ? t.BaseType.FullName == "weltaZo.VaultServices.ExplorerExtensionBase" // If IExplorerExtension will use class that derives from ExplorerExtensionBase
                : vaultExtensionType.IsAssignableFrom(t))
                .FirstOrDefault());
        }
        finally
        {
            _isActualVaultExtensionCurrentlyInvoked = false;
        }
    }

    private T InvokeActualExtensionMethod<T>(string method, params object[] arguments)
    {
        _isActualVaultExtensionCurrentlyInvoked = true;
        try
        {
            // Looks up the public method by name on the runtime type; void methods return null,
            // which the object-typed callers discard.
            return (T)_actualVaultExtension.GetType().GetMethod(method).Invoke(_actualVaultExtension, arguments);
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException; // If the loaded assembly throws an exception, we need to rethrow it as the original exception type
        }
        finally
        {
            _isActualVaultExtensionCurrentlyInvoked = false;
        }
    }

    private static void TryLoadMissingVaultSdkReferencesIfRunningOutsideVaultClientOrInventor( Assembly actualVaultExtensionAssembly)
    {
        var sdkResolver = new weltaZo.VaultServices.VaultClientResolver();
        foreach (var assemblyReference in actualVaultExtensionAssembly.GetReferencedAssemblies()
            .Where(r => r.FullName.EndsWith("PublicKeyToken=215b0879a7566597") && !AppDomain.CurrentDomain.GetAssemblies().Any(a => !a.IsDynamic && a.GetName().Name == r.Name))) // only Autodesk.* assemblies that are not already loaded and is a Vault SDK one
        {
            // A reference is loaded from the client install folder only when the runtime check
            // passes. If the check fails or the load throws, an error goes to the console and the
            // loop moves on.
            if (sdkResolver.IsCompatibleWithCurrentDotNetRuntime())
            {
                try
                {
                    _ = Assembly.LoadFrom(Path.Combine(sdkResolver.InstallDirectory, assemblyReference.Name + ".dll"));
                    continue;
                }
                catch (Exception)
                {
                }
            }

            Console.WriteLine($"Error: Could not load {assemblyReference.Name}.dll referenced by {actualVaultExtensionAssembly.GetName().Name}.dll. A compatible target-framework version of the assembly must be loaded, in order to use the extension outside of Vault Client or Inventor.");
        }
    }

    public JobOutcome Execute(IJobProcessorServices context, IJob job)
    {
        // The result is unboxed to this assembly's JobOutcome, so the extension must return that
        // same type.
        return InvokeActualExtensionMethod<JobOutcome>(nameof(Execute), context, job);
    }

    public bool CanProcess(string jobType)
    {
        return InvokeActualExtensionMethod<bool>(nameof(CanProcess), jobType);
    }

    public void OnJobProcessorStartup(IJobProcessorServices context)
    {
        _ = InvokeActualExtensionMethod<object>(nameof(OnJobProcessorStartup), context);
    }

    public void OnJobProcessorShutdown(IJobProcessorServices context)
    {
        _ = InvokeActualExtensionMethod<object>(nameof(OnJobProcessorShutdown), context);
    }

    public void OnJobProcessorWake(IJobProcessorServices context)
    {
        _ = InvokeActualExtensionMethod<object>(nameof(OnJobProcessorWake), context);
    }

    public void OnJobProcessorSleep(IJobProcessorServices context)
    {
        _ = InvokeActualExtensionMethod<object>(nameof(OnJobProcessorSleep), context);
    }

}
