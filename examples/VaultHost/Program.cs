// Host example: does what the client and the Job Processor do with a loader. It lays out each
// loader's sample extension in the subfolder that the loader reads, creates the loader's
// VaultExtensionProxy as the host would, calls every member and prints what comes back.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Connectivity.Explorer.Extensibility;
#if NET
using Autodesk.Connectivity.JobProcessor.Extensibility;
#endif

internal static class Program
{
	private static readonly string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;

	private static void Main()
	{
#if NET
		RunExplorerExtension(CreateProxy<IExplorerExtension>("weltaZo.VaultServices.Explorer2027", "NetCore"));
		RunJobHandler(CreateProxy<IJobHandler>("weltaZo.VaultServices.JobProcessor2027", "NetCore"));
#else
		RunExplorerExtension(CreateProxy<IExplorerExtension>("weltaZo.VaultServices.Explorer2024", "NetFramework"));
#endif
	}

	/// <summary>
	/// Copies the loader's product DLL to the path that the loader builds (a backslash path: under
	/// Mono MONO_IOMAP=all maps it, under .NET on Linux the names hold the backslashes), then loads
	/// the loader and creates its proxy.
	/// </summary>
	private static T CreateProxy<T>(string loaderName, string subfolder)
	{
		var loaderDirectory = Path.Combine(BaseDirectory, "Extensions", loaderName);
		var loader = Assembly.LoadFrom(Path.Combine(loaderDirectory, loaderName + ".dll"));
		var product = loader.GetCustomAttribute<AssemblyProductAttribute>().Product;
		Directory.CreateDirectory(loaderDirectory + @"\" + subfolder);
		File.Copy(Path.Combine(BaseDirectory, "Samples", product + ".dll"), loaderDirectory + @"\" + subfolder + @"\" + product + ".dll", true);

		Console.WriteLine($"== {loaderName} loads {subfolder}\\{product}.dll");
		return (T)Activator.CreateInstance(loader.GetExportedTypes().Single(t => typeof(T).IsAssignableFrom(t)));
	}

	private static void RunExplorerExtension(IExplorerExtension extension)
	{
		var application = new HostApplication();
		extension.OnStartup(application);
		extension.OnLogOn(application);
		Console.WriteLine($"CommandSites: {extension.CommandSites().Count()}");
		Console.WriteLine($"DetailTabs: {extension.DetailTabs().Count()}");
#if NET
		Console.WriteLine($"DockPanels: {extension.DockPanels()?.Count().ToString() ?? "null"}");
#endif
		Console.WriteLine($"CustomEntityHandlers: {extension.CustomEntityHandlers().Count()}");
		Console.WriteLine($"HiddenCommands: {string.Join(", ", extension.HiddenCommands())}");
		extension.OnLogOff(application);
		try
		{
			extension.OnLogOff(application);
		}
		catch (Exception ex)
		{
			Console.WriteLine($"OnLogOff again threw {ex.GetType().FullName}: {ex.Message}");
		}
		extension.OnShutdown(application);
	}

	private class HostApplication : IApplication
	{
	}

#if NET
	private static void RunJobHandler(IJobHandler handler)
	{
		var services = new HostServices();
		handler.OnJobProcessorStartup(services);
		handler.OnJobProcessorWake(services);
		Console.WriteLine($"CanProcess(Sample.CreatePdf): {handler.CanProcess("Sample.CreatePdf")}");
		Console.WriteLine($"CanProcess(Other.Job): {handler.CanProcess("Other.Job")}");
		Console.WriteLine($"Execute: {handler.Execute(services, new HostJob())}");
		handler.OnJobProcessorSleep(services);
		handler.OnJobProcessorShutdown(services);
	}

	private class HostServices : IJobProcessorServices
	{
	}

	private class HostJob : IJob
	{
	}
#endif
}
