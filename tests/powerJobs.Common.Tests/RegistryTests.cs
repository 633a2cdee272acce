/*
 * Tests the product registry helpers and the lookup of the installed Vault client. The helpers
 * read and write a unique test subkey under the current user's product key. The Vault lookup reads
 * edition keys under the local machine's PLM key. Dispose removes the test subkey, both edition
 * keys and any product keys left empty, so tests don't see each other's data. The caching explorer
 * is tested with a counting stub instead of the registry.
 */
using System;
using System.IO;
using Microsoft.Win32;
using powerJobs.Common.Registry;
using powerJobs.Common.Vault;
using Xunit;

namespace powerJobs.Common.Tests {
	public sealed class RegistryTests : IDisposable {
		internal const string ProductKey = @"Software\weltaZo s.r.l.\powerJobs";
		private const string PlmKey = @"SOFTWARE\Autodesk\PLM";
		private const string Professional = "Autodesk Vault Professional 23.0";
		private const string Workgroup = "Autodesk Vault Workgroup 23.0";
		/// <summary>
		/// The GUID makes the subkey unique per test instance.
		/// </summary>
		private readonly string _subKey = "test-" + Guid.NewGuid().ToString("N");

		public void Dispose() {
			// With throwOnMissingSubKey false, Dispose also works for tests that created nothing;
			// plm is null when the PLM key does not exist.
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(ProductKey + @"\" + _subKey, false);
			using (var plm = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(PlmKey, true)) {
				plm?.DeleteSubKeyTree(Professional, false);
				plm?.DeleteSubKeyTree(Workgroup, false);
			}
			RemoveEmptyKeys(Microsoft.Win32.Registry.CurrentUser, ProductKey);
		}

		/// <summary>
		/// Removes the key and its parents below the hive's top level while they hold nothing.
		/// </summary>
		internal static void RemoveEmptyKeys(RegistryKey hive, string path) {
			// The loop cuts the last path segment each round and stops at a path without a
			// backslash, so the hive's top-level key stays. Example: "Software\weltaZo
			// s.r.l.\powerJobs" deletes powerJobs, then "Software\weltaZo s.r.l.", then stops at
			// "Software".
			for (; path.Contains(@"\"); path = path.Substring(0, path.LastIndexOf('\\'))) {
				using (var key = hive.OpenSubKey(path)) {
					// A key that can't be opened counts as empty. The first key holding anything
					// ends the walk, so the keys above it stay too.
					if (key != null && key.SubKeyCount + key.ValueCount > 0)
						return;
				}
				// Passing false keeps a missing key from throwing.
				hive.DeleteSubKey(path, false);
			}
		}

		private static void AddEdition(string edition, string executable) {
			using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(PlmKey + @"\" + edition)) {
				// A null executable leaves an edition key with no Executable value.
				if (executable != null)
					key.SetValue("Executable", executable);
			}
		}

		[Fact]
		public void ProductKeyIsCreatedOpenedAndRead() {
			var regUtils = new PowerJobsRegUtils(new RegistryUtils());

			using (var created = regUtils.CreateSubKey(_subKey))
				created.SetValue("Folder", "jobs");

			using (var opened = regUtils.OpenSubKey(_subKey))
				Assert.Equal("jobs", opened.GetValue("Folder"));
			// A missing subkey and a missing value both come back as null, not as an exception.
			Assert.Null(regUtils.OpenSubKey(_subKey + "-missing"));
			Assert.Null(regUtils.GetValue(_subKey + "-no-such-value"));
		}

		[Theory]
		[InlineData(true, "/opt/professional/Connectivity.VaultPro.exe")]
		[InlineData(false, "/opt/workgroup/Connectivity.VaultWkg.exe")]
		public void TheFirstListedEditionWithAKeyGivesTheClient(bool professional, string expected) {
			// With professional true both editions exist and Professional wins; with false only
			// Workgroup exists. The install directory is the folder of the chosen executable.
			if (professional)
				AddEdition(Professional, "/opt/professional/Connectivity.VaultPro.exe");
			AddEdition(Workgroup, "/opt/workgroup/Connectivity.VaultWkg.exe");
			var explorer = new VaultExplorer(new RegistryUtils());

			Assert.Equal(expected, explorer.GetExecutable().FullName);
			Assert.Equal(Path.GetDirectoryName(expected), explorer.GetInstallDirectory().FullName);
		}

		[Fact]
		public void NoEditionKeyMeansNotInstalled() {
			// The PLM key exists here but has no edition subkeys.
			Microsoft.Win32.Registry.LocalMachine.CreateSubKey(PlmKey).Dispose();
			var explorer = new VaultExplorer(new RegistryUtils());

			Assert.Null(explorer.GetExecutable());
			Assert.Null(explorer.GetInstallDirectory());
		}

		[Fact]
		public void AnEditionKeyWithoutExecutableIsSkipped() {
			// The Professional key exists but has no Executable value, so the lookup falls through
			// to Workgroup.
			AddEdition(Professional, null);
			AddEdition(Workgroup, "/opt/workgroup/Connectivity.VaultWkg.exe");

			Assert.Equal("/opt/workgroup/Connectivity.VaultWkg.exe", new VaultExplorer(new RegistryUtils()).GetExecutable().FullName);
		}

		[Fact]
		public void TheCachingExplorerAsksTheInnerOnce() {
			var inner = new CountingExplorer();
			var explorer = new CachingVaultExplorer(inner);

			Assert.Same(explorer.GetExecutable(), explorer.GetExecutable());
			Assert.Same(explorer.GetInstallDirectory(), explorer.GetInstallDirectory());
			// Each method is called twice but reaches the inner explorer once, giving 2 calls in
			// total. Assert.Same shows the cached object is returned again.
			Assert.Equal(2, inner.Calls);
		}

		private sealed class CountingExplorer : IVaultExplorer {
			public int Calls;
			public IFileInfo GetExecutable() {
				Calls++;
				return new FileInfo("/opt/vault/Connectivity.VaultPro.exe");
			}
			public IDirectoryInfo GetInstallDirectory() {
				Calls++;
				return new DirectoryInfo(new System.IO.DirectoryInfo("/opt/vault"));
			}
		}
	}
}
