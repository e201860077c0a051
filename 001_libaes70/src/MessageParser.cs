using System;
using System.Threading.Tasks;
using System.IO;

using System.Net.Sockets;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// Accumulates received bytes and decodes one complete message per Parse call. Bytes of later
	/// messages stay buffered for the following calls.
	/// </summary>
	public class MessageParser
	{
		private byte_buffer buffer;
		/// <summary>
		/// These 9 bytes are the protocol version, length, PDU type and count; the sync byte is not
		/// included.
		/// </summary>
		private const uint MSG_HEADER_SIZE = sizeof(ushort) + sizeof(uint) + 1 + sizeof(ushort);

		/// <summary>
		/// Feed raw bytes into the parser. The data gets added to any data currently in the buffer.
		/// </summary>
		/// <param name="data">The data to add.</param>
		/// <param name="length">The number of bytes to use from data.</param>
		public void Feed(byte[] data, uint length)
		{
			buffer = buffer.Append(new byte_buffer(data, 0, length));
		}

		/// <summary>
		/// Feed raw bytes into the parser. The data gets added to any data currently in the buffer.
		/// </summary>
		/// <param name="data">The data to add.</param>
		public void Feed(byte[] data)
		{
			buffer = buffer.Append(new byte_buffer(data));
		}

		/// <summary>
		/// Returns the number of bytes in the buffer.
		/// </summary>
		/// <returns>The length.</returns>
		public uint GetLength()
		{
			return buffer.GetLength();
		}

		/// <summary>
		/// Try to parse a full message.
		///
		/// There is loops, not recursion, because I assume partial messages are not that common,
		/// so I do not want to put lots of code on the like recursive stack each call.
		/// </summary>
		/// <returns>A list of the parsed PDUs or null if there is not enough data.</returns>
		public PDUType[] Parse()
		{
			// The sync byte and full header must be present before any field is read.
			if (buffer.GetLength() < 1 + MSG_HEADER_SIZE)
				return null;

			byte[] data = buffer.buffer;
			uint pos = buffer.pos;
			uint end = buffer.end;

			if (data[pos++] != (byte)Sync.OCP1)
				throw new ProtocolError("Invalid sync value.");

			/*
			 * Decode header.
			 */
			pos = OCP1.DecodeUInt16(data, pos, out ushort prot_version);
			// The length field counts the header without the sync byte plus the PDUs, so 29 means
			// 20 bytes of PDUs.
			pos = OCP1.DecodeUInt32(data, pos, out uint bytes);
			if (bytes < MSG_HEADER_SIZE)
				throw new ProtocolError("Message too small.");

			/*
			 * Is there enough bytes in the buffer?
			 */
			pos = OCP1.DecodeUInt8(data, pos, out byte type);
			pos = OCP1.DecodeUInt16(data, pos, out ushort count);
			// Returning null leaves buffer.pos untouched, so the next call decodes this header
			// again once more bytes have arrived.
			if (end - pos + MSG_HEADER_SIZE < bytes)
				return null;
			// Bound the decoders to this message so they cannot read into the next one.
			end = pos + bytes - MSG_HEADER_SIZE;
			if (count == 0)
				throw new ProtocolError("Received an empty message.");

			var pdus = new PDUType[count];

			switch (type)
			{
				case Command.PDUTypeValue:
					{
						for (ushort i = 0; i < count; i++)
						{
							pos = Command.OCP1Decode(data, pos, end, out Command command);
							pdus[i] = command;
						}
					}
					break;
				case CommandRrq.PDUTypeValue:
					{
						for (ushort i = 0; i < count; i++)
						{
							pos = CommandRrq.OCP1Decode(data, pos, end, out var commandrrq);
							pdus[i] = commandrrq;
						}
					}
					break;
				case Notification.PDUTypeValue:
					{
						for (ushort i = 0; i < count; i++)
						{
							pos = Notification.OCP1Decode(data, pos, end, out var notification);
							pdus[i] = notification;
						}
					}
					break;
				case Response.PDUTypeValue:
					{
						for (ushort i = 0; i < count; i++)
						{
							pos = Response.OCP1Decode(data, pos, end, out var response);
							pdus[i] = response;
						}
					}
					break;
				case Keepalive.PDUTypeValue:
					if (count != 1)
						throw new ProtocolError("Reveiced message with more than one Keepalive packet.");
					pos = Keepalive.OCP1Decode(data, pos, end, out var keepalive);
					pdus[0] = keepalive;
					break;
				default:
					throw new ProtocolError("Received an unsupported PDU type.");
			}

			// The PDUs must consume exactly the length the header announced.
			if (end != pos)
				throw new ProtocolError("Trailing garbage bytes in message.");

			// The message is consumed only here, after it fully decoded; any exception above
			// leaves buffer.pos where it was.
			buffer.pos = pos;

			return pdus;
		}

		public PDUType[] Parse(byte[] data)
		{
			Feed(data);
			return Parse();
		}

		/// <summary>
		/// Read data from the stream at least once and then try to parse a message until there is enough data.
		/// </summary>
		/// <param name="stream">The so far unused read stream.</param>
		/// <returns>A list of parsed PDUs or null if the Stream is closed.</returns>
		public async Task<PDUType[]> ReadAsync(Stream stream)
		{
			// Reads at most 16 * 256 = 4096 bytes per call.
			var received = new byte_buffer(new byte[16 * 256], 0, 0);
			await received.ReadAsync(stream);
			buffer = buffer.Append(received);

			// Parse also returns null when only part of a message has arrived. Further complete
			// messages already in the buffer need more Parse calls.
			return Parse();
		}

		public IAsyncResult BeginReceive(Socket socket, SocketFlags socketFlags, AsyncCallback callback, object state)
		{
			buffer.MakeSpace(16 * 256);
			return buffer.BeginReceive(socket, socketFlags, callback, state);
		}

		public int EndReceive(Socket socket, IAsyncResult result, out SocketError error)
		{
			return buffer.EndReceive(socket, result, out error);
		}
	}
}
