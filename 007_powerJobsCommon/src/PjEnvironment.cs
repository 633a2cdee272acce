using System.Collections.Generic;
using weltaZo.Utils;
using powerJobs.Common.Vault;

namespace powerJobs.Common {
	/// <summary>
	/// Default IEnvironment holding the services supplied to it.
	/// </summary>
	public class PjEnvironment : IEnvironment {
		private ILicenseManager _licenseManager;
		private IVaultConnection _vaultConnection;
		private IEnvironmentVariables _environmentVariables;
		private IEnumerable<IJobInfo> _jobInfos;
	}
}
