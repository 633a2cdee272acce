using System.Reflection;
using log4net;
using PostSharp.Aspects;
using PostSharp.Patterns.Diagnostics;
using PostSharp.Patterns.Diagnostics.Backends.Log4Net;

namespace weltaZo.Logging {
	/// <summary>
	/// Routes PostSharp diagnostic logging through log4net for the whole module.
	/// </summary>
	public static class PostSharpLogEnvironment {
		#region Public methods
		/// <summary>
		/// Configures the logger for logging via log4net
		/// </summary>
		[ModuleInitializer(0)]
		public static void Initialize() {
			//The default logging profile uses System.Diagnostics for back-end. This can be modified.
			var backend = new Log4NetBackend();

			//log exceptions with addition source information
			//see http://doc.postsharp.net/diagnostic-backends-options
			backend.Options.IncludeExceptionDetails = true;

			//The back-end needs to know which logger was requested.
			backend.Options.GetLogger = loggingTypeSource => LogManager.GetLogger(loggingTypeSource.SourceType.Assembly, loggingTypeSource.SourceType);

			//Set the back-end as default back-end
			// In the extremely unlikely case someone else already set another default back-end, we need to override his.
			LoggingServices.DefaultBackend = backend;

			//to force the creation of the default logger go through the referenced project DLLs copied to the output folder
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		}
		#endregion
	}
}
