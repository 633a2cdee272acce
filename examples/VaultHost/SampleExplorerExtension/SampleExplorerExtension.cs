// Sample Explorer extension for the host example and the tests: the class that an Explorer loader
// finds by its base type, writing each call it gets to the console.
using System;
using System.Collections.Generic;
using Autodesk.Connectivity.Explorer.Extensibility;
using weltaZo.VaultServices;

public class SampleExplorerExtension : ExplorerExtensionBase
{
	private bool _loggedOn;

	public void OnStartup(IApplication application) => Console.WriteLine("SampleExplorerExtension.OnStartup");
	public void OnShutdown(IApplication application) => Console.WriteLine("SampleExplorerExtension.OnShutdown");

	public void OnLogOn(IApplication application)
	{
		_loggedOn = true;
		Console.WriteLine("SampleExplorerExtension.OnLogOn");
	}

	public void OnLogOff(IApplication application)
	{
		if (!_loggedOn)
			throw new InvalidOperationException("Not logged on.");
		_loggedOn = false;
		Console.WriteLine("SampleExplorerExtension.OnLogOff");
	}

	public IEnumerable<CommandSite> CommandSites() => new[] { new CommandSite() };
	public IEnumerable<DetailPaneTab> DetailTabs() => new[] { new DetailPaneTab(), new DetailPaneTab() };
	public IEnumerable<CustomEntityHandler> CustomEntityHandlers() => new CustomEntityHandler[0];
	public IEnumerable<string> HiddenCommands() => new[] { "File.Print", "File.Export" };
}
