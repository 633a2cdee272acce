/*
 * Declares the shared services of a run: license manager, Vault connection, environment variables
 * and known jobs.
 */
using System.Collections.Generic;
using weltaZo.Utils;
using powerJobs.Common.Vault;

namespace powerJobs.Common {
	public interface IEnvironment {
		ILicenseManager LicenseManager {
			get;
		}
		IVaultConnection Connection {
			get;
		}
		IEnvironmentVariables Variables {
			get;
		}
		IEnumerable<IJobInfo> JobInfos {
			get;
		}
	}
}
