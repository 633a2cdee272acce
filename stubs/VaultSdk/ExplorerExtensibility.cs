// Stand-in for the Vault SDK's Explorer extensibility assembly (the host's, not served): the
// extension interface that the Explorer loaders implement and the types its members name.
using System.Collections.Generic;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>
	/// What the client calls on each Explorer extension it loads.
	/// </summary>
	public interface IExplorerExtension
	{
		void OnStartup(IApplication application);
		void OnShutdown(IApplication application);
		void OnLogOn(IApplication application);
		void OnLogOff(IApplication application);
		IEnumerable<CommandSite> CommandSites();
		IEnumerable<DetailPaneTab> DetailTabs();
#if NET
		IEnumerable<DockPanel> DockPanels();
#endif
		IEnumerable<CustomEntityHandler> CustomEntityHandlers();
		IEnumerable<string> HiddenCommands();
	}

	/// <summary>
	/// The client application that the extension is started in.
	/// </summary>
	public interface IApplication
	{
	}

	public class CommandSite
	{
	}

	public class DetailPaneTab
	{
	}

	public class CustomEntityHandler
	{
	}

	public class DockPanel
	{
	}
}
