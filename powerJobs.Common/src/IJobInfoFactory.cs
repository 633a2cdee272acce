/*
 * Declares the source of the jobs available to an environment.
 */
using System.Collections.Generic;

namespace powerJobs.Common {
	public interface IJobInfoFactory {
		IEnumerable<IJobInfo> GetJobs();
	}
}
