using log4net;
using PostSharp.Patterns.Diagnostics;

namespace powerJobs.Common {
	[Log(AttributeExclude = true)]
	public class SystemImpl : ISystem {
		/// <summary>
		/// Logger named after the declaring type.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}
