/*
 * Declares a Vault session: login and logout, a connection for another vault, and adding a job.
 */
namespace powerJobs.Common.Vault {
	public interface IVaultConnection {
		void Login(LoginCredentials credentials);
		void Logout();
		IVaultConnection GetConnectionForVault(string vaultname);
		void AddJob(string jobName, string description, int priority);
		LoginCredentials Credentials {
			get;
		}
	}
}
