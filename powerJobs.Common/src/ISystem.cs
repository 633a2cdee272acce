/*
 * Declares reading a process environment variable by name; SystemImpl implements it.
 */
namespace powerJobs.Common {
	public interface ISystem {
		string GetEnvironmentVariable(string name);
	}
}
