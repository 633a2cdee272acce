using System;
using System.Globalization;
using log4net;
using powerJobs.Common.IPC;
using powerJobs.Common.Registry;
using ZeroMQ;

namespace powerJobs.Common.IPC {
	/// <summary>
	/// Sends messages over ZeroMQ, with endpoint settings read from the registry.
	/// </summary>
	public class MsgSender : IMsgSender {
		private readonly IPowerJobsRegUtils _powerJobsRegUtils;
		private static readonly ILog Log = LogManager.GetLogger(typeof(MsgSender));
		/// <summary>
		/// Name of the product key's value that holds the receiver's endpoint, e.g. tcp://127.0.0.1:5556.
		/// </summary>
		private const string EndpointValueName = "Endpoint";

		#region Constructors
		public MsgSender(IPowerJobsRegUtils powerJobsRegUtils) {
			_powerJobsRegUtils = powerJobsRegUtils;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Pushes the message's data as one frame; the socket is closed afterwards and delivers what
		/// is still queued.
		/// </summary>
		public void Send(IMessage message) {
			try {
				if (Log.IsDebugEnabled)
					Log.DebugFormat(CultureInfo.InvariantCulture, "Send(message: {0})", message);

				using (var socket = new ZSocket(ZSocketType.PUSH)) {
					socket.Connect((string)_powerJobsRegUtils.GetValue(EndpointValueName));
					socket.Send(new ZFrame(message.Data));
				}
			}
			catch (Exception ex) {
				if (Log.IsFatalEnabled)
					Log.Fatal("Send failed with exception", ex);
				throw;
			}
		}
		#endregion
	}
}
