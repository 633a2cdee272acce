/*
 * Describes a job by its name, script file and settings file.
 */
namespace powerJobs.Common {
	public interface IJobInfo {
		string Name {
			get;
		}
		IFileInfo JobFile {
			get;
		}
		IFileInfo SettingsFile
		{
			get;
		}
	}
}
