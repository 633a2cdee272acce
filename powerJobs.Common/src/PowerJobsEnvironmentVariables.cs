/*
 * Resolves the jobs directory, the module directory and the job handler DLL from process
 * environment variables read through ISystem. Each property reads its variable on first access and
 * caches the wrapper, so later changes to the variable are not seen.
 */
namespace powerJobs.Common {
	public class PowerJobsEnvironmentVariables : IEnvironmentVariables {
		private readonly ISystem _system;
		private IDirectoryInfo _jobsDirectory;
		private IDirectoryInfo _moduleDirectory;
		private IFileInfo _jobHandlerDll;
		private const string JobsDirectoryVariable = "POWERJOBS_JOBS_DIR";
		private const string ModuleDirectoryVariable = "POWERJOBS_MODULE_DIR";
		private const string JobHandlerDllVariable = "POWERJOBS_JOBHANDLER_DLL";

		#region Constructors
		public PowerJobsEnvironmentVariables(ISystem system) {
			_system = system;
		}
		#endregion

		#region Properties
		/// <summary>
		/// If the variable is unset, null reaches the System.IO.DirectoryInfo constructor, which
		/// throws ArgumentNullException; nothing is cached then, so the next access reads the
		/// variable again.
		/// </summary>
		public IDirectoryInfo JobsDirectory => _jobsDirectory ?? (_jobsDirectory = new DirectoryInfo(new System.IO.DirectoryInfo(_system.GetEnvironmentVariable(JobsDirectoryVariable))));
		public IDirectoryInfo ModuleDirectory => _moduleDirectory ?? (_moduleDirectory = new DirectoryInfo(new System.IO.DirectoryInfo(_system.GetEnvironmentVariable(ModuleDirectoryVariable))));
		public IFileInfo JobHandlerDll => _jobHandlerDll ?? (_jobHandlerDll = new FileInfo(_system.GetEnvironmentVariable(JobHandlerDllVariable)));
		#endregion

		#region Public methods
		/// <summary>
		/// For example, POWERJOBS_JOBHANDLER_DLL set to C:\pj\handler.dll gives the directory
		/// C:\pj.
		/// </summary>
		public IDirectoryInfo GetHandlerDirectory() => JobHandlerDll.Directory;
		#endregion
	}
}
