// Stand-in for the ZeroMQ namespace of clrzmq4 (not served): the socket, socket type and frame that
// powerJobs.Common's MsgSender calls. NetMQ (served) drops a message under Mono when its socket closes
// right after sending, so this socket speaks ZMTP 3.0 (NULL security) itself over a blocking TCP
// connection, which any ZeroMQ or NetMQ peer reads, and on Dispose closes only after the peer has read
// everything that was sent.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace ZeroMQ {
	public enum ZSocketType {
		PUSH
	}

	/// <summary>
	/// One message part; text is carried as UTF-8.
	/// </summary>
	public class ZFrame {
		public ZFrame(string str) {
			Data = Encoding.UTF8.GetBytes(str);
		}

		internal byte[] Data { get; }
	}

	/// <summary>
	/// A socket of the given type connected to one tcp://host:port endpoint.
	/// </summary>
	public class ZSocket : IDisposable {
		private const byte LongFrame = 0x02;
		private const byte CommandFrame = 0x04;
		private readonly ZSocketType _socketType;
		private TcpClient _client;
		private NetworkStream _stream;

		public ZSocket(ZSocketType socketType) {
			_socketType = socketType;
		}

		/// <summary>
		/// Connects and does the greeting and READY handshake, so sent frames go out as messages.
		/// </summary>
		public void Connect(string endpoint) {
			var address = new Uri(endpoint);
			_client = new TcpClient(address.Host, address.Port);
			_stream = _client.GetStream();
			// Signature, version 3.0, mechanism NULL, as-server 0, filler.
			var greeting = new byte[64];
			greeting[0] = 0xFF;
			greeting[9] = 0x7F;
			greeting[10] = 3;
			Encoding.ASCII.GetBytes("NULL", 0, 4, greeting, 12);
			_stream.Write(greeting, 0, greeting.Length);
			Read(greeting.Length);
			var socketType = Encoding.ASCII.GetBytes(_socketType.ToString());
			var ready = new MemoryStream();
			ready.WriteByte(5);
			ready.Write(Encoding.ASCII.GetBytes("READY"), 0, 5);
			ready.WriteByte(11);
			ready.Write(Encoding.ASCII.GetBytes("Socket-Type"), 0, 11);
			ready.Write(new byte[] { 0, 0, 0, (byte)socketType.Length }, 0, 4);
			ready.Write(socketType, 0, socketType.Length);
			WriteFrame(CommandFrame, ready.ToArray());
			// The peer's READY command.
			var flags = Read(1)[0];
			Read((flags & LongFrame) != 0 ? (int)ToLength(Read(8)) : Read(1)[0]);
		}

		public void Send(ZFrame frame) => WriteFrame(0, frame.Data);

		/// <summary>
		/// Ends the sending side and waits for the peer to close, so that it has read every message.
		/// </summary>
		public void Dispose() {
			if (_client == null)
				return;
			_client.Client.Shutdown(SocketShutdown.Send);
			var buffer = new byte[256];
			while (_stream.Read(buffer, 0, buffer.Length) > 0) {
			}
			_client.Close();
			_client = null;
		}

		private void WriteFrame(byte flags, byte[] body) {
			var header = new MemoryStream();
			if (body.Length > byte.MaxValue) {
				header.WriteByte((byte)(flags | LongFrame));
				for (var shift = 56; shift >= 0; shift -= 8)
					header.WriteByte((byte)((long)body.Length >> shift));
			}
			else {
				header.WriteByte(flags);
				header.WriteByte((byte)body.Length);
			}
			header.Write(body, 0, body.Length);
			_stream.Write(header.ToArray(), 0, (int)header.Length);
		}

		private byte[] Read(int count) {
			var buffer = new byte[count];
			for (var read = 0; read < count;) {
				var received = _stream.Read(buffer, read, count - read);
				if (received == 0)
					throw new IOException("The peer closed the connection during the handshake.");
				read += received;
			}
			return buffer;
		}

		private static long ToLength(byte[] bigEndian) {
			long length = 0;
			foreach (var b in bigEndian)
				length = (length << 8) | b;
			return length;
		}
	}
}
