using System.Diagnostics.CodeAnalysis;
using log4net.Appender;
using log4net;
using powerJobs.Common.IPC;

namespace powerJobs.Common {
	/// <summary>
	/// log4net appender that hands rendered events to an IMsgSender so another process can show
	/// them.
	/// </summary>
	public class MsgSenderAppender : AppenderSkeleton {
		internal static ILog Log;
		internal IMsgSender MsgSender;

		[ExcludeFromCodeCoverage]
		public MsgSenderAppender() : base() {
			// The static logger is reassigned by every new instance.
			Log = LogManager.GetLogger(GetType());
		}

		#region Private methods
		/// <summary>
		/// Compares exact type, so subclasses of this appender are not matched.
		/// </summary>
		private static bool IsThisAppender(IAppender f) => f.GetType() == typeof (MsgSenderAppender);
		#endregion
	}
}
