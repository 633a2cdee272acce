/*
 * Declares an empty static Utils class in the common namespace.
 */
namespace powerJobs.Common {
	public static class Utils {
	}
}
