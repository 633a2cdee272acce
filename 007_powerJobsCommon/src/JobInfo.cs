namespace powerJobs.Common {
	/// <summary>
	/// Describes one job, derived from its script file.
	/// </summary>
	public class JobInfo : IJobInfo {
		private IFileInfo _jobFile;
	}
}
