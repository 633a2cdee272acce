using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VaultServices.Tests
{
	internal static class Sample
	{
		public static readonly string Directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples");

		/// <summary>
		/// Copies the loader's product DLL to the backslash path that its proxy builds: under Mono
		/// MONO_IOMAP=all maps it, under .NET on Linux the names hold the backslashes. The folder
		/// itself stays empty there, so the proxy's preloading loads nothing twice.
		/// </summary>
		public static void LayOut(Assembly loader, string subfolder)
		{
			var loaderDirectory = Path.GetDirectoryName(loader.Location);
			var product = loader.GetCustomAttribute<AssemblyProductAttribute>().Product;
			System.IO.Directory.CreateDirectory(loaderDirectory + @"\" + subfolder);
			File.Copy(Path.Combine(Directory, product + ".dll"), loaderDirectory + @"\" + subfolder + @"\" + product + ".dll", true);
		}

		/// <summary>
		/// The lines that the sample extensions write while the action runs.
		/// </summary>
		public static string[] Output(Action action)
		{
			var console = Console.Out;
			var output = new StringWriter();
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
		}
	}
}
