/*
 * Frames TCP messages as a four-byte length in machine byte order followed by the payload, with
 * strings sent as UTF-16. Receiving reads that prefix first, then loops until the whole payload
 * arrives. connectToServer keeps retrying until a connection succeeds.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace Ixveren {
	class NetworkUtility {
		static byte[] receive(TcpClient client, int length, int timeout) {
			var stream = client.GetStream();
			stream.ReadTimeout = timeout;
			var data = new byte[length];
			// length counts the bytes still missing, so each read writes at data.Length-length;
			// e.g. for 10 bytes with 4 already read, the next read fills offset 4 onward for up to
			// 6 bytes.
			while(0 < length) {
				var read = stream.Read(data, data.Length-length, length);
				if(read == 0) throw new System.IO.EndOfStreamException("The connection was closed before the message arrived.");
				length -= read;
			}
			return data;
		}
		public static byte[] receive(TcpClient client, int timeout = -1) {
			return receive(client, BitConverter.ToInt32(receive(client, 4, timeout), 0), timeout);
		}
		public static string receiveString(TcpClient client, int timeout = -1) {
			var data = receive(client, timeout);
			return Encoding.Unicode.GetString(data, 0, data.Length);
		}
		public static void send(TcpClient client, byte[] data) {
			var stream = client.GetStream();

			var length = BitConverter.GetBytes(data.Length);
			stream.Write(length, 0, length.Length);
			stream.Write(data, 0, data.Length);
		}
		public static void send(TcpClient client, string message) {
			send(client, Encoding.Unicode.GetBytes(message));
		}
		public static TcpClient connectToServer(string host, int port) {
			while(true) {
				var client = new TcpClient();
				client.NoDelay = true;
				var connecting = client.BeginConnect(host, port, null, null);
				// Each attempt waits one second; a timeout or a failed EndConnect closes that
				// client and retries with a new one.
				if(connecting.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1)))  {
					try {
						client.EndConnect(connecting);
						Console.WriteLine("Connected by the server.");
						return client;
					} catch(SocketException) { }
				}
				client.Close();
			}
		}
	}
}
