/*
 * Holds a message payload string fixed at construction; MsgSenderAppender fills it with a rendered
 * log event.
 */
using Newtonsoft.Json;

namespace powerJobs.Common.IPC {
	public class Message : IMessage {
		private readonly string _data;

		#region Constructors
		public Message(string data) {
			_data = data;
		}
		#endregion

		#region Properties
		public string Data => _data;
		#endregion
	}
}
