#if NET
extern alias Explorer2027;
#endif
using System;
using System.Linq;
using Autodesk.Connectivity.Explorer.Extensibility;
using Xunit;
#if NET
using System.Runtime.Loader;
using ExplorerProxy = Explorer2027::VaultExtensionProxy;
#else
using ExplorerProxy = global::VaultExtensionProxy;
#endif

namespace VaultServices.Tests
{
	/// <summary>
	/// The Explorer loaders: Explorer2024 (net48, NetFramework subfolder) and Explorer2027 (net8.0, NetCore subfolder, own load context).
	/// </summary>
	public class ExplorerProxyTests
	{
#if NET
		private const string Subfolder = "NetCore";
#else
		private const string Subfolder = "NetFramework";
#endif
		private readonly IApplication _application = new Application();

		static ExplorerProxyTests() => Sample.LayOut(typeof(ExplorerProxy).Assembly, Subfolder);

		[Fact]
		public void Proxy_LoadsProductExtensionAndForwardsEveryCall()
		{
			IExplorerExtension extension = new ExplorerProxy();

			var calls = Sample.Output(() =>
			{
				extension.OnStartup(_application);
				extension.OnLogOn(_application);
				extension.OnLogOff(_application);
				extension.OnShutdown(_application);
			});

			Assert.Equal(new[] { "OnStartup", "OnLogOn", "OnLogOff", "OnShutdown" }.Select(c => "SampleExplorerExtension." + c), calls);
			Assert.Single(extension.CommandSites());
			Assert.Equal(2, extension.DetailTabs().Count());
			Assert.Empty(extension.CustomEntityHandlers());
			Assert.Equal(new[] { "File.Print", "File.Export" }, extension.HiddenCommands());
#if NET
			Assert.Null(extension.DockPanels());
			Assert.Contains(AssemblyLoadContext.All, c => c.IsCollectible && c.Name == "SampleExplorerExtension-ExtensionLoader"
				&& c.Assemblies.Any(a => a.GetName().Name == "SampleExplorerExtension"));
#endif
		}

		[Fact]
		public void Proxy_RethrowsTheExtensionsOwnException()
		{
			IExplorerExtension extension = new ExplorerProxy();

			var exception = Assert.Throws<InvalidOperationException>(() => extension.OnLogOff(_application));

			Assert.Equal("Not logged on.", exception.Message);
		}

		private class Application : IApplication
		{
		}
	}
}
