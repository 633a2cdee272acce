/*
 * Declares sending a message; MsgSender pushes it over ZeroMQ.
 */
namespace powerJobs.Common.IPC {
	public interface IMsgSender {
		void Send(IMessage message);
	}
}
