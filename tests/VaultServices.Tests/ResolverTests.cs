#if NET
extern alias Explorer2027;
extern alias JobProcessor2027;
#endif
using System;
using System.IO;
using System.Reflection;
using Xunit;
#if !NET
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Microsoft.Win32;
using weltaZo.VaultServices;
#endif

namespace VaultServices.Tests
{
	/// <summary>
	/// Each loader's VaultClientResolver. Under Mono (Explorer2024) the client is registered in the real registry; under .NET on
	/// Linux (JobProcessor2027, Explorer2027) the registry throws, so there the resolver's cached executable location is set instead.
	/// </summary>
	public class ResolverTests : IDisposable
	{
		public static TheoryData<Type, string> Resolvers => new TheoryData<Type, string>
		{
#if NET
			{ typeof(JobProcessor2027::weltaZo.VaultServices.VaultClientResolver), "SampleJobHandler" },
			{ typeof(Explorer2027::weltaZo.VaultServices.VaultClientResolver), "SampleExplorerExtension" },
#else
			{ typeof(VaultClientResolver), "RedirectProbe" },
#endif
		};

		private readonly string _installDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private readonly string _path = Environment.GetEnvironmentVariable("PATH");

		public ResolverTests()
		{
			foreach (var resolver in Resolvers)
				SetExecutableLocation((Type)resolver[0], null);
			Directory.CreateDirectory(_installDirectory);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("PATH", _path);
#if !NET
			foreach (var key in new[] { Professional, Basic, ProfessionalWow })
				Registry.LocalMachine.DeleteSubKeyTree(key, false);
#endif
			Directory.Delete(_installDirectory, true);
		}

		private static void SetExecutableLocation(Type resolver, string location) =>
			resolver.GetField("_exeLocation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, location);

		private static string CreateExecutable(string directory)
		{
			Directory.CreateDirectory(directory);
			var executable = Path.Combine(directory, "Vault.exe");
			File.WriteAllText(executable, "");
			return executable;
		}

		/// <summary>
		/// Installs a client in the install directory and creates the resolver that is to find it.
		/// </summary>
		private dynamic Install(Type resolver)
		{
			var executable = CreateExecutable(_installDirectory);
#if NET
			SetExecutableLocation(resolver, executable);
#else
			Register(Professional, executable);
#endif
			return Activator.CreateInstance(resolver);
		}

		[Theory, MemberData(nameof(Resolvers))]
		public void IsCompatibleWithCurrentDotNetRuntime_HoldsForTheRuntimeThePartTargets(Type resolver, string _)
		{
			Assert.True((bool)((dynamic)Activator.CreateInstance(resolver)).IsCompatibleWithCurrentDotNetRuntime());
		}

		[Theory, MemberData(nameof(Resolvers))]
		public void RedirectAssemblyLoad_LoadsOnlyRegisteredNamesFromInstallDirectory(Type resolver, string assemblyName)
		{
			var client = Install(resolver);
			var file = Path.Combine(_installDirectory, assemblyName + ".dll");
#if NET
			File.Copy(Path.Combine(Sample.Directory, assemblyName + ".dll"), file);
#else
			// Mono answers a load by name with an assembly of that name loaded before from anywhere, so the
			// redirected one is compiled here.
			new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { OutputAssembly = file }, "class Probe {}");
#endif

			client.RedirectAssemblyLoadToInstallDirectory("Other.dll");
			Assert.Throws<FileNotFoundException>(() => Assembly.Load(assemblyName));

			client.RedirectAssemblyLoadToInstallDirectory(assemblyName + ".dll");
			Assert.Equal(file, Assembly.Load(assemblyName).Location);
		}

		[Theory, MemberData(nameof(Resolvers))]
		public void EnsureNativeAssembliesSearchedInInstallDirectory_PrependsItToPathOnce(Type resolver, string _)
		{
			var client = Install(resolver);

			client.EnsureNativeAssembliesSearchedInInstallDirectory();
			client.EnsureNativeAssembliesSearchedInInstallDirectory();

			var paths = Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator);
			Assert.Equal(_installDirectory, paths[0]);
			Assert.Single(paths, _installDirectory);
		}

#if !NET
		private const string Professional = @"SOFTWARE\Autodesk\PLM\Autodesk Vault Professional 29.0";
		private const string Basic = @"SOFTWARE\Autodesk\PLM\Autodesk Vault Basic 29.0";
		private const string ProfessionalWow = @"SOFTWARE\Wow6432Node\Autodesk\PLM\Autodesk Vault Professional 29.0";

		private static void Register(string key, string executable)
		{
			using (var registryKey = Registry.LocalMachine.CreateSubKey(key))
				registryKey.SetValue("Executable", executable);
		}

		/// <summary>
		/// Registers each key with its own client; the first key is the one expected to be found.
		/// </summary>
		[Theory]
		[InlineData(Professional, Basic)]
		[InlineData(ProfessionalWow, Basic)]
		[InlineData(Professional, ProfessionalWow)]
		public void InstallDirectory_ComesFromTheFirstClientFound(params string[] keys)
		{
			for (var i = 0; i < keys.Length; i++)
				Register(keys[i], CreateExecutable(Path.Combine(_installDirectory, i.ToString())));

			Assert.Equal(Path.Combine(_installDirectory, "0"), new VaultClientResolver().InstallDirectory);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void InstallDirectory_ThrowsWhenNoClientIsInstalled(bool registeredExecutableIsGone)
		{
			if (registeredExecutableIsGone)
				Register(Professional, Path.Combine(_installDirectory, "Vault.exe"));

			var exception = Assert.Throws<Exception>(() => new VaultClientResolver().InstallDirectory);

			Assert.Equal("Vault Client not installed!", exception.Message);
		}
#endif
	}
}
