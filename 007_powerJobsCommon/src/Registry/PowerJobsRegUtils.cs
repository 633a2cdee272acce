using JetBrains.Annotations;
using log4net;
using Microsoft.Win32;
using powerJobs.Common.Registry;

namespace powerJobs.Common.Registry {
	/// <summary>
	/// Registry key abstraction; call Dispose to release the handle.
	/// </summary>
	public interface IRegistryKey {
		object GetValue(string name, object defaultValue);
		void SetValue(string name, string value);
		void Dispose();
	}
	public class PowerJobsRegUtils : IPowerJobsRegUtils {
		/// <summary>
		/// Relative path under a hive; the trailing backslash lets subkey names be appended
		/// directly.
		/// </summary>
		private const string PowerJobsKey = @"Software\weltaZo s.r.l.\powerJobs\";
		private readonly IRegistryUtils _registryUtils;

		private static readonly ILog Log = LogManager.GetLogger(typeof(PowerJobsRegUtils));
	}
}
