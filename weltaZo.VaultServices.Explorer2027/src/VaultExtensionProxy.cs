using Autodesk.Connectivity.Explorer.Extensibility;
using weltaZo.VaultServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// Forwards each explorer extension call by reflection to the extension loaded from the NetCore
/// folder, so the host only ever sees this proxy type.
/// </summary>
public class VaultExtensionProxy : IExplorerExtension
{
    /// <summary>
    /// An instance of the actual extension. Could be any IExplorerExtension or IWebServiceExtension implementation.
    /// </summary>
    private readonly object _actualVaultExtension;

    /// <summary>
    /// Tracks whether an extension method is invoked -- so that the correct version of any needed SDK library is loaded when
    /// the NetCoreLoader proxy is loaded within the .NET Core runtime of e.g. Vault Client. Meanwhile, the loader also needs
    /// to support scenarios where the loader is loaded within the .NET Framework runtime of e.g. Inventor using the .NET
    /// Core runtime host.
    /// </summary>
    private bool _isActualVaultExtensionCurrentlyInvoked;

    #region Load The Actual Vault Extension That Was Built For .NET Core

    /// <summary>
    /// Loads the net core DLL file as main Autodesk Vault extension.
    /// </summary>
    public VaultExtensionProxy()
    {
        // The product attribute of this assembly names the DLL to load; if it is missing, the name
        // becomes empty and the final load fails.
        var thisAssembly = Assembly.GetExecutingAssembly();

        // In NetCore/ folder is a DLL file having the same name as the loader.
        // The assembly name is automatically enriched with "NetCore" folder, during the build process. What is needed in this
        // context, is the assembly name w/o any directory and file extension.
        var actualVaultExtensionAssemblyName = thisAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
        // Built by string concatenation with a backslash, so this path form assumes Windows
        // separators.
        var extensionDir = Path.GetDirectoryName(thisAssembly.Location) + @"\NetCore";

        var loadContext = AssemblyLoadContext.GetLoadContext(thisAssembly);

        // The DLL is loaded automatically by Inventor itself, when resolving the class should be instantiated, without checking
        // whether an AssemblyLoadContext has already been created. As "LoadFromAssemblyPath(..)" only will load a DLL, if it
        // has not been loaded by the runtime so far, the automatically loaded DLL is incorrectly re-used. To prevent this issue,
        // create a new AssemblyLoadContext, if the runtime has loaded the assembly implicitly, without any AssemblyLoadContext,
        // instead of explicitly using an AssemblyLoadContext.
        if (loadContext.Name == "Default") {
            // Collectible, so the context and everything loaded into it can be unloaded once no
            // references remain.
            loadContext = new AssemblyLoadContext(actualVaultExtensionAssemblyName + "-ExtensionLoader", isCollectible: true);
        }

        // Every DLL in the folder is preloaded into the context, so the extension's dependencies
        // resolve from there and not from the host process.
        foreach (var additionalDLL in Directory.GetFiles(extensionDir, "*.dll"))
        {
            try
            {
                // Native or otherwise non-managed DLLs throw here; skipping them keeps one bad
                // file from stopping the whole load.
                loadContext.LoadFromAssemblyPath(additionalDLL);
            }
            catch(Exception)
            {
                // A managed DLL could not be loaded, ignoring it.
                continue;
            }
        }

        // The main assembly was probably already loaded by the loop above; loading the same path
        // again here returns the assembly for that name.
        var actualVaultExtensionAssembly = loadContext.LoadFromAssemblyPath($"{extensionDir}\\{actualVaultExtensionAssemblyName}.dll");



        _actualVaultExtension = CreateActualExtensionInstance(actualVaultExtensionAssembly);
    }
    /// <summary>
    /// Sets the invocation flag while the instance is created, because creation can already trigger
    /// dependency resolution.
    /// </summary>
    private object CreateActualExtensionInstance(Assembly actualVaultExtensionAssembly)
    {
        _isActualVaultExtensionCurrentlyInvoked = true;

        try 
        { 
            // Takes the first interface this proxy implements; that is IExplorerExtension here, so
            // the proxy's declared interfaces decide which type gets picked.
            var vaultExtensionType = GetType().GetInterfaces().First();

            // Workaround for an Assembly Load Context resolution regression. See
            // https://forge.autodesk.com/blog/assembly-load-context-based-plugin-and-web-service-extension-loader for a detailed
            // explanation.
            if (vaultExtensionType.Name == "IWebServiceExtension") {
                // Only web service extensions can run in processes where the Vault SDK is not
                // already loaded, so only they get this extra step.
                TryLoadMissingVaultSdkReferencesIfRunningOutsideVaultClientOrInventor(actualVaultExtensionAssembly);
            }

            // If no exported class matches, Activator receives null and throws, so the constructor
            // fails instead of leaving a null extension.
            return Activator.CreateInstance(
                actualVaultExtensionAssembly.GetExportedTypes()
                    .Where(t => t.IsClass)
                    .FirstOrDefault(t =>  vaultExtensionType.Name == "IExplorerExtension"
                        ? t.BaseType!.FullName == "weltaZo.VaultServices.ExplorerExtensionBase"
                        : vaultExtensionType.IsAssignableFrom(t))
            );
        }
        finally { _isActualVaultExtensionCurrentlyInvoked = false; }
    }

    /// <summary>
    /// Looks up the method by name only, so an overloaded method on the extension would make
    /// GetMethod throw an ambiguity error.
    /// </summary>
    private T InvokeActualExtensionMethod<T>(string method, params object[] arguments)
    {
        _isActualVaultExtensionCurrentlyInvoked = true;

        // Unwraps the reflection wrapper so callers see the extension's own exception; rethrowing
        // it this way loses the original stack trace.
        try { return (T)_actualVaultExtension.GetType().GetMethod(method).Invoke(_actualVaultExtension, arguments); }
        catch(TargetInvocationException ex) { throw ex.InnerException; }
        finally { _isActualVaultExtensionCurrentlyInvoked = false; }
    }

    private static void TryLoadMissingVaultSdkReferencesIfRunningOutsideVaultClientOrInventor(Assembly actualVaultExtensionAssembly)
    {
        var vaultClientResolver = new VaultClientResolver();

        // Picks only references signed with this public key token that no non-dynamic assembly in
        // the domain already provides by simple name.
        foreach (var referencedSdkAssembly in actualVaultExtensionAssembly.GetReferencedAssemblies()
                     .Where(r => r.FullName.EndsWith("PublicKeyToken=215b0879a7566597") &&
                                 !AppDomain.CurrentDomain.GetAssemblies().Any(a => !a.IsDynamic && a.GetName().Name == r.Name)))
        {
            // Loading from the install directory only helps when the installed client targets the
            // same runtime family as this process.
            if (vaultClientResolver.IsCompatibleWithCurrentDotNetRuntime()) 
            { 
                try 
                { 
                    Assembly.LoadFrom(Path.Combine(vaultClientResolver.InstallDirectory, $"{referencedSdkAssembly.Name}.dll"));
                    // Skips the error message below once the load has worked.
                    continue;
                }
                catch (Exception)
                {
                    // When failing to load e.g. a native C++ library the managed API references
                }
            }

            // Load failures are reported on the console rather than thrown, so extension creation
            // still goes ahead.
            Console.WriteLine($"Error: Could not load {referencedSdkAssembly.Name}.dll referenced by {actualVaultExtensionAssembly.GetName().Name}.dll. " +
                $"A compatible target-framework version of the assembly must be loaded, in order to use the extension outside of Vault Client or Inventor.");
        }
    }

    #endregion
    #region Invoke Actual Extensions Methods

    public void OnStartup(IApplication application) => InvokeActualExtensionMethod<object>(nameof(OnStartup), application);

    public void OnShutdown(IApplication application) => InvokeActualExtensionMethod<object>(nameof(OnShutdown), application);

    public void OnLogOn(IApplication application) => InvokeActualExtensionMethod<object>(nameof(OnLogOn), application);

    public void OnLogOff(IApplication application) => InvokeActualExtensionMethod<object>(nameof(OnLogOff), application);

    public IEnumerable<CommandSite> CommandSites() => InvokeActualExtensionMethod<IEnumerable <CommandSite>>(nameof(CommandSites));

    public IEnumerable<DetailPaneTab> DetailTabs() => InvokeActualExtensionMethod<IEnumerable<DetailPaneTab>>(nameof(DetailTabs));

    /// <summary>
    /// Dock panels are never forwarded; the host always gets null here.
    /// </summary>
    public IEnumerable<DockPanel> DockPanels() => null;

    public IEnumerable<CustomEntityHandler> CustomEntityHandlers() => InvokeActualExtensionMethod<IEnumerable<CustomEntityHandler>>(nameof (CustomEntityHandlers));

    public IEnumerable<string> HiddenCommands() => InvokeActualExtensionMethod<IEnumerable<string>>(nameof (HiddenCommands));

    #endregion
}
