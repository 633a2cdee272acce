/*
 * Forwards log4net events to another process. Each appended event is rendered by the appender's
 * layout, wrapped in a Message and handed to an IMsgSender. The parameterless constructor wires in
 * a MsgSender that reads its endpoint from the product registry key through PowerJobsRegUtils and
 * RegistryUtils. A failed send is logged as fatal and rethrown to log4net.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using log4net.Appender;
using log4net;
using log4net.Core;
using powerJobs.Common.IPC;
using powerJobs.Common.Registry;

namespace powerJobs.Common {
	public class MsgSenderAppender : AppenderSkeleton {
		internal static ILog Log;
		internal IMsgSender MsgSender;

		[ExcludeFromCodeCoverage]
		public MsgSenderAppender() : base() {
			// Log is static, so every new appender instance replaces the one logger shared by all
			// instances.
			Log = LogManager.GetLogger(GetType());
			MsgSender = new MsgSender(new PowerJobsRegUtils(new RegistryUtils()));
		}

		#region Protected methods
		/// <summary>
		/// Sends the event as rendered by the appender's layout.
		/// </summary>
		protected override void Append(LoggingEvent loggingEvent) {
			try {
				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "Append(loggingEvent: {0})", loggingEvent);

				MsgSender.Send(new Message(RenderLoggingEvent(loggingEvent)));
			}
			catch (Exception ex) {
				if (Log.IsFatalEnabled)
					Log.Fatal("Append failed with exception", ex);
				throw;
			}
		}
		#endregion

		#region Private methods
		private static bool IsThisAppender(IAppender f) => f.GetType() == typeof (MsgSenderAppender);
		#endregion
	}
}
