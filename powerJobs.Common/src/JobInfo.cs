namespace powerJobs.Common {
	/// <summary>
	/// Describes one job, derived from its script file.
	/// </summary>
	public class JobInfo : IJobInfo {
		private const string SettingsFileExtension = ".settings";
		private IFileInfo _jobFile;

		#region Constructors
		public JobInfo(IFileInfo jobFile) {
			_jobFile = jobFile;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The script's file name without its extension.
		/// </summary>
		public string Name => System.IO.Path.GetFileNameWithoutExtension(_jobFile.Name);
		public IFileInfo JobFile => _jobFile;
		/// <summary>
		/// The file beside the script with the same name and the extension ".settings"; it may not exist.
		/// </summary>
		public IFileInfo SettingsFile => new FileInfo(System.IO.Path.ChangeExtension(_jobFile.FullName, SettingsFileExtension));
		#endregion
	}
}
