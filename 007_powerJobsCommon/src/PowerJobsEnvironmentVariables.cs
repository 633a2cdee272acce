namespace powerJobs.Common {
	/// <summary>
	/// Resolves settings through ISystem, caching each result in its field.
	/// </summary>
	public class PowerJobsEnvironmentVariables : IEnvironmentVariables {
		private readonly ISystem _system;
		private IDirectoryInfo _jobsDirectory;
		private IDirectoryInfo _moduleDirectory;
		private IFileInfo _jobHandlerDll;
	}
}
