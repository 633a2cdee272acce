/*
 * Bundles the services a job run needs: license manager, Vault connection, environment variables
 * and the job list. Every value is fixed at construction, and each property returns the stored
 * reference as it is.
 */
using System.Collections.Generic;
using weltaZo.Utils;
using powerJobs.Common.Vault;

namespace powerJobs.Common {
	public class PjEnvironment : IEnvironment {
		private ILicenseManager _licenseManager;
		private IVaultConnection _vaultConnection;
		private IEnvironmentVariables _environmentVariables;
		private IEnumerable<IJobInfo> _jobInfos;

		#region Constructors
		/// <summary>
		/// The jobs are taken from the factory once, here.
		/// </summary>
		public PjEnvironment(ILicenseManager licenseManager, IVaultConnection vaultConnection, IEnvironmentVariables environmentVariables, IJobInfoFactory jobInfoFactory) {
			_licenseManager = licenseManager;
			_vaultConnection = vaultConnection;
			_environmentVariables = environmentVariables;
			// With JobFactory, GetJobs returns a deferred LINQ query, so only the query is stored
			// and each enumeration of JobInfos scans the jobs directory again.
			_jobInfos = jobInfoFactory.GetJobs();
		}
		#endregion

		#region Properties
		public ILicenseManager LicenseManager => _licenseManager;
		public IVaultConnection Connection => _vaultConnection;
		public IEnvironmentVariables Variables => _environmentVariables;
		public IEnumerable<IJobInfo> JobInfos => _jobInfos;
		#endregion
	}
}
