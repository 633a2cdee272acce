/*
 * Declares a message that carries its payload as a string.
 */
namespace powerJobs.Common.IPC {
	public interface IMessage {
		string Data
		{
			get;
		}
	}
}
