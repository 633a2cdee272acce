// Lists the jobs of the folder named by the environment and looks up the Vault client, as a job
// host does at start.
using System;
using powerJobs.Common;
using powerJobs.Common.Registry;
using powerJobs.Common.Vault;
using weltaZo.Logging;

internal static class Program {
	private static void Main() {
		// The weaver ran this when the module loaded.
		PostSharpLogEnvironment.Initialize();

		var variables = new PowerJobsEnvironmentVariables(new SystemImpl());
		var environment = new PjEnvironment(null, null, variables, new JobFactory(variables));
		Console.WriteLine("Jobs in " + environment.Variables.JobsDirectory.FullName + ":");
		foreach (var job in environment.JobInfos) {
			Console.WriteLine("  " + job.Name + ": " + job.JobFile.Name + ", settings " + job.SettingsFile.Name + (job.SettingsFile.Exists ? "" : " (none)"));
		}
		Console.WriteLine("Modules: " + environment.Variables.ModuleDirectory.FullName);
		Console.WriteLine("Job handler " + environment.Variables.JobHandlerDll.Name + " in " + environment.Variables.GetHandlerDirectory().FullName);

		var vaultExplorer = new CachingVaultExplorer(new VaultExplorer(new RegistryUtils()));
		var executable = vaultExplorer.GetExecutable();
		Console.WriteLine(executable == null
			? "Vault client: not installed"
			: "Vault client: " + executable.FullName + " in " + vaultExplorer.GetInstallDirectory().FullName);
	}
}
