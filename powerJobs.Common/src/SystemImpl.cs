/*
 * Reads process environment variables for ISystem through Environment.GetEnvironmentVariable. It
 * logs the name and the result at debug level, and logs any exception at fatal level before
 * rethrowing it.
 */
using System;
using System.Globalization;
using log4net;
using PostSharp.Patterns.Diagnostics;

namespace powerJobs.Common {
	[Log(AttributeExclude = true)]
	public class SystemImpl : ISystem {
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		#region Public methods
		public string GetEnvironmentVariable(string name) {
			try {
				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "GetEnvironmentVariable(name: {0})", name);

				// Returns null when the variable is not set for the process.
				var result = Environment.GetEnvironmentVariable(name);

				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "GetEnvironmentVariable = {0} ()", result);

				return result;
			}
			catch (Exception ex) {
				if (Log.IsFatalEnabled)
					Log.Fatal("GetEnvironmentVariable failed with exception", ex);
				throw;
			}
		}
		#endregion
	}
}
