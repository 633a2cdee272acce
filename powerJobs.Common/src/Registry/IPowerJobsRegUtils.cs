/*
 * Declares access to subkeys and values under the product's registry key.
 */
namespace powerJobs.Common.Registry {
	public interface IPowerJobsRegUtils {
		IRegistryKey CreateSubKey(string keyName);
		IRegistryKey OpenSubKey(string keyName);
		object GetValue(string name);
	}
}
