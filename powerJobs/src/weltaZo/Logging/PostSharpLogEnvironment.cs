using System.Reflection;
using PostSharp.Aspects;
using PostSharp.Patterns.Diagnostics;
using PostSharp.Patterns.Diagnostics.Backends.Log4Net;
using log4net;
using log4net.Config;

namespace weltaZo.Logging
{
    public static class PostSharpLogEnvironment
    {
        
        /// <summary>
        /// Runs when the module loads, ahead of any other code in this assembly.
        /// </summary>
        [ModuleInitializer(0)]
        public static void Initialize()
        {
            // Set the backend before any logged method runs, so every logged call goes through
            // log4net with exception details.
            LoggingServices.DefaultBackend = new Log4NetBackend
            {
                Options =
                {
                    // https://doc.postsharp.net/logging-exception-details
                    IncludeExceptionDetails = true,
                    GetLogger = ts => LogManager.GetLogger(ts.SourceType.Assembly, ts.SourceType)
                }
            };

            // this logger is to make log4net load the config from original location first, else not source type specific logger can be found (powerJobs.UI.Notifications)
            LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        }
    }
}
