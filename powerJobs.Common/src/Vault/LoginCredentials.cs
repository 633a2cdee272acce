/*
 * Declares login credentials with private server, user, password, decrypt-flag and vault fields.
 */
using System.Security.Cryptography;

namespace powerJobs.Common.Vault {
	public class LoginCredentials {
		private string _server;
		private string _user;
		private string _passwd;
		private bool _decrypt;
		private string _vault;
	}
}
