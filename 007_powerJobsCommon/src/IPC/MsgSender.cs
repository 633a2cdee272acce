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
	}
}
