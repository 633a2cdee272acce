/*
 * Tests how the job environment finds jobs, modules and the job handler DLL from three process
 * environment variables. Each test gets its own temporary root folder. The constructor points the
 * variables at paths under that root without creating any folder, and Dispose clears the variables
 * and deletes the root. A test lays out only the folders and files it needs before it builds the
 * environment.
 */
using System;
using System.IO;
using System.Linq;
using powerJobs.Common;
using Xunit;

// The tests share the process environment and the registry.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace powerJobs.Common.Tests {
	public sealed class EnvironmentTests : IDisposable {
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own empty folder; the
		/// "N" format gives 32 hex digits with no hyphens.
		/// </summary>
		private readonly string _root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

		/// <summary>
		/// Only the variables are set here; AMissingJobsFolderFails depends on the jobs folder not
		/// existing yet.
		/// </summary>
		public EnvironmentTests() {
			Environment.SetEnvironmentVariable("POWERJOBS_JOBS_DIR", Path.Combine(_root, "jobs"));
			Environment.SetEnvironmentVariable("POWERJOBS_MODULE_DIR", Path.Combine(_root, "modules"));
			Environment.SetEnvironmentVariable("POWERJOBS_JOBHANDLER_DLL", Path.Combine(_root, "handler", "Handler.dll"));
		}

		/// <summary>
		/// Setting a variable to null removes it from the process, so values don't leak into the
		/// next test.
		/// </summary>
		public void Dispose() {
			foreach (var name in new[] { "POWERJOBS_JOBS_DIR", "POWERJOBS_MODULE_DIR", "POWERJOBS_JOBHANDLER_DLL" })
				Environment.SetEnvironmentVariable(name, null);
			Directory.Delete(_root, true);
		}

		/// <summary>
		/// The same variables object goes to both the environment and its JobFactory, so both read
		/// the same locations.
		/// </summary>
		private static PjEnvironment CreateEnvironment() {
			var variables = new PowerJobsEnvironmentVariables(new SystemImpl());
			return new PjEnvironment(null, null, variables, new JobFactory(variables));
		}

		[Fact]
		public void JobsAreTheScriptsOfTheJobsDirectoryInAnyCase() {
			var jobs = Directory.CreateDirectory(Path.Combine(_root, "jobs")).FullName;
			// Only Export.ps1 and Print.PS1 should become jobs: the extension match ignores case
			// and skips .settings, .txt and .ps1xml.
			foreach (var name in new[] { "Export.ps1", "Export.settings", "Print.PS1", "notes.txt", "tool.ps1xml" })
				File.WriteAllText(Path.Combine(jobs, name), "");

			// Sorting by name makes found[0] Export and found[1] Print.
			var found = CreateEnvironment().JobInfos.OrderBy(j => j.Name).ToList();

			Assert.Equal(new[] { "Export", "Print" }, found.Select(j => j.Name));
			Assert.Equal(Path.Combine(jobs, "Export.ps1"), found[0].JobFile.FullName);
			Assert.True(found[0].SettingsFile.Exists);
			// The settings path is derived from the job name even when the file is absent, so
			// Print gets Print.settings with Exists false.
			Assert.Equal(Path.Combine(jobs, "Print.settings"), found[1].SettingsFile.FullName);
			Assert.False(found[1].SettingsFile.Exists);
		}

		[Fact]
		public void LocationsComeFromTheProcessEnvironment() {
			var variables = new PowerJobsEnvironmentVariables(new SystemImpl());

			Assert.Equal(Path.Combine(_root, "jobs"), variables.JobsDirectory.FullName);
			Assert.Equal(Path.Combine(_root, "modules"), variables.ModuleDirectory.FullName);
			Assert.Equal("Handler.dll", variables.JobHandlerDll.Name);
			// The handler directory is the folder that holds the configured DLL.
			Assert.Equal(Path.Combine(_root, "handler"), variables.GetHandlerDirectory().FullName);
		}

		[Fact]
		public void AMissingJobsFolderFails() {
			// The constructor already throws when the jobs folder is missing.
			Assert.Throws<DirectoryNotFoundException>(() => CreateEnvironment());
		}
	}
}
