using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Connectivity.Explorer.Extensibility;
using weltaZo.VaultServices;

public class VaultExtensionProxy : IExplorerExtension
{
	/// <summary>
	/// Created once in the constructor; every interface member forwards to this object.
	/// </summary>
	private readonly object _actualVaultExtension;
	/// <summary>
	/// Set to true while the instance is being created and during each forwarded call. A finally
	/// block resets it, even when the call throws.
	/// </summary>
	private bool _isActualVaultExtensionCurrentlyInvoked = false;

	public VaultExtensionProxy()
	{
		var executingAssembly = Assembly.GetExecutingAssembly();
		var extensionName = executingAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
		var netFrameworkAssemblyFolder = Path.GetDirectoryName(executingAssembly.Location) + @"\NetFramework";

		// Pre-Load all .NET Framework dependencies.
		foreach (var assemblyFile in Directory.GetFiles(netFrameworkAssemblyFolder, "*.dll"))
		{
			try
			{
				Assembly.LoadFrom(assemblyFile);
			}
			catch
			{
				// Due to unwanted dependencies, this might fails for some and assuming not necessary in .NET Framework
			}
		}

		// The file name comes from the product attribute: a product "Foo" loads
		// NetFramework\Foo.dll.
		var actualVaultExtensionAssembly = Assembly.LoadFrom($@"{netFrameworkAssemblyFolder}\{extensionName}.dll");

		_actualVaultExtension = CreateActualExtensionInstance(actualVaultExtensionAssembly);
	}

	/// <summary>
	/// Creates an instance of the actual extension implementation.
	/// Which type we load depends on the extension interface implemented by this proxy.
	/// </summary>
	private object CreateActualExtensionInstance(Assembly actualVaultExtensionAssembly)
	{
		_isActualVaultExtensionCurrentlyInvoked = true;
		try
		{
			// The first interface decides two things: whether SDK references are loaded first, and
			// which rule picks the class below.
			var vaultExtensionType = GetType().GetInterfaces()[0];

			if (vaultExtensionType.Name == "IWebServiceExtension")
			{
				TryLoadMissingVaultSdkReferencesIfRunningOutsideVaultClientOrInventor(actualVaultExtensionAssembly);
			}

			// For IExplorerExtension, this picks the first exported class whose direct base type
			// has that full name. Otherwise it picks the first class assignable to the interface.
			// The chosen class needs a public parameterless constructor.
			return Activator.CreateInstance(
				actualVaultExtensionAssembly.GetExportedTypes()
					.Where(t => t.IsClass)
					.FirstOrDefault(t => vaultExtensionType.Name == nameof(IExplorerExtension)
						? t.BaseType.FullName == "weltaZo.VaultServices.ExplorerExtensionBase"
						: vaultExtensionType.IsAssignableFrom(t)
				));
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
			// The method is found by name alone. For void methods, the result is null and casts to
			// object.
			return (T)_actualVaultExtension.GetType().GetMethod(method).Invoke(_actualVaultExtension, arguments);
		}
		catch (TargetInvocationException targetInvocation)
		{
			// The extension's own exception is rethrown, so callers don't see the reflection
			// wrapper.
			throw targetInvocation.InnerException;
		}
		finally
		{
			_isActualVaultExtensionCurrentlyInvoked = false;
		}
	}

	/// <summary>
	/// Attempts to load any missing Vault SDK references from the installation directory of the installed Vault Client,
	/// if we are running "standalone" outside of Vault Client or Inventor.
	/// </summary>
	private static void TryLoadMissingVaultSdkReferencesIfRunningOutsideVaultClientOrInventor(Assembly actualVaultExtensionAssembly)
	{
		var vaultClient = new VaultClientResolver();

		// Vault SDK assemblies are signed using the Autodesk Inc key
		var missingVaultSdkAssemblyReferences = actualVaultExtensionAssembly.GetReferencedAssemblies().Where(r	=>
			r.FullName.EndsWith("PublicKeyToken=215b0879a7566597")
				&& !AppDomain.CurrentDomain.GetAssemblies().Any(a => !a.IsDynamic && a.GetName().Name == r.Name)
		);

		// Only Vault SDK references whose simple name matches no already loaded, non-dynamic
		// assembly are handled here.
		foreach (var assemblyReference in missingVaultSdkAssemblyReferences)
		{
			// The install directory is tried only when the client's SDK targets the same runtime
			// family as the current process.
			if (vaultClient.IsCompatibleWithCurrentDotNetRuntime())
			{
				var vaultSdkAssemblyPath = Path.Combine(vaultClient.InstallDirectory, $"{assemblyReference.Name}.dll");

				try
				{
					Assembly.LoadFrom(vaultSdkAssemblyPath);
					// A successful load skips the error message below.
					continue;
				}
				catch (Exception) { // ignore and use the failure-handling below
				}
			}
			// Reached when the runtime doesn't match or the load throws.
			Console.WriteLine($"Error: Could not load {assemblyReference.Name}.dll referenced by {actualVaultExtensionAssembly.GetName().Name}.dll. A compatible target-framework version of the assembly must be loaded, in order to use the extension outside of Vault Client or Inventor.");
		}
	}

	/// <summary>
	/// The lifecycle methods discard whatever the extension returns.
	/// </summary>
	public void OnStartup(IApplication application) => InvokeActualExtensionMethod<object>(nameof(OnStartup), application);
	public void OnShutdown(IApplication application) => InvokeActualExtensionMethod<object>(nameof(OnShutdown), application);
    public void OnLogOn(IApplication application) => InvokeActualExtensionMethod<object>(nameof(OnLogOn), application);
	public void OnLogOff(IApplication application) => InvokeActualExtensionMethod<object>(nameof(OnLogOff), application);

	/// <summary>
	/// These results are cast straight to the declared type, so a different return type throws
	/// InvalidCastException.
	/// </summary>
	public IEnumerable<CommandSite> CommandSites() => InvokeActualExtensionMethod<IEnumerable<CommandSite>>(nameof(CommandSites));
	public IEnumerable<DetailPaneTab> DetailTabs() => InvokeActualExtensionMethod<IEnumerable<DetailPaneTab>>(nameof(DetailTabs));
	public IEnumerable<CustomEntityHandler> CustomEntityHandlers() => InvokeActualExtensionMethod<IEnumerable<CustomEntityHandler>>(nameof(CustomEntityHandlers));
	public IEnumerable<string> HiddenCommands() => InvokeActualExtensionMethod<IEnumerable<string>>(nameof(HiddenCommands));
}
