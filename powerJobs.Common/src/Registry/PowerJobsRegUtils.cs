using System;
using System.Globalization;
using JetBrains.Annotations;
using log4net;
using Microsoft.Win32;
using powerJobs.Common.Registry;

namespace powerJobs.Common.Registry {
	/// <summary>
	/// Registry key abstraction; call Dispose to release the handle.
	/// </summary>
	public interface IRegistryKey : IDisposable {
		IRegistryKey OpenSubKey(string name);
		object GetValue(string name);
		object GetValue(string name, object defaultValue);
		void SetValue(string name, string value);
	}
	public class PowerJobsRegUtils : IPowerJobsRegUtils {
		/// <summary>
		/// Relative path under a hive; the trailing backslash lets subkey names be appended
		/// directly.
		/// </summary>
		private const string PowerJobsKey = @"Software\weltaZo s.r.l.\powerJobs\";
		private readonly IRegistryUtils _registryUtils;

		private static readonly ILog Log = LogManager.GetLogger(typeof(PowerJobsRegUtils));

		#region Constructors
		public PowerJobsRegUtils(IRegistryUtils registryUtils) {
			_registryUtils = registryUtils;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Creates (or opens writable) the subkey of the product key in the current user's hive.
		/// </summary>
		public IRegistryKey CreateSubKey(string keyName) {
			try {
				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "CreateSubKey(keyName: {0})", keyName);

				var result = _registryUtils.CurrentUserCreateSubKey(PowerJobsKey + keyName);

				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "CreateSubKey = {0} ()", result);

				return result;
			}
			catch (Exception ex) {
				if (Log.IsFatalEnabled)
					Log.Fatal("CreateSubKey failed with exception", ex);
				throw;
			}
		}

		/// <summary>
		/// Opens the subkey of the product key read-only; null when it does not exist.
		/// </summary>
		public IRegistryKey OpenSubKey(string keyName) {
			try {
				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "OpenSubKey(keyName: {0})", keyName);

				var result = _registryUtils.CurrentUserOpenSubkey(PowerJobsKey + keyName);

				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "OpenSubKey = {0} ()", result);

				return result;
			}
			catch (Exception ex) {
				if (Log.IsFatalEnabled)
					Log.Fatal("OpenSubKey failed with exception", ex);
				throw;
			}
		}

		/// <summary>
		/// Reads a value of the product key itself; null when the key or the value does not exist.
		/// </summary>
		public object GetValue(string name) {
			try {
				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "GetValue(name: {0})", name);

				object result;
				using (var key = _registryUtils.CurrentUserOpenSubkey(PowerJobsKey)) {
					result = key?.GetValue(name);
				}

				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "GetValue = {0} ()", result);

				return result;
			}
			catch (Exception ex) {
				if (Log.IsFatalEnabled)
					Log.Fatal("GetValue failed with exception", ex);
				throw;
			}
		}
		#endregion
	}
}
