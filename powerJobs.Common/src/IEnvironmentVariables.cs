namespace powerJobs.Common {
	/// <summary>
	/// Locations that come from arguments when given, otherwise from the registry.
	/// </summary>
	public interface IEnvironmentVariables {
		/// <summary>
		/// Gets the jobs directory from the registry when not explicitly arguments provided.
		/// </summary>
		IDirectoryInfo JobsDirectory {
			get;
		}

		/// <summary>
		/// Gets the module directory from the registry when not explicitly arguments provided.
		/// </summary>
		IDirectoryInfo ModuleDirectory {
			get;
		}
		/// <summary>
		/// Gets the DLL to use to handle PowerShell jobs from the registry when not explicitly arguments provided.
		/// </summary>
		IFileInfo JobHandlerDll {
			get;
		}
		/// <summary>
		/// Returns a directory rather than a cached property, so it may be resolved on each call.
		/// </summary>
		IDirectoryInfo GetHandlerDirectory();
	}
}
