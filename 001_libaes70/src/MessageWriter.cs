using System;
using System.Threading.Tasks;
using System.IO;
using System.Net.Sockets;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// Collects encoded messages in one buffer until a write sends them. lock(this) guards the
	/// buffer swap, append and clear.
	/// </summary>
	public class MessageWriter
	{
		private byte_buffer buffer;
		private const uint MSG_HEADER_SIZE = sizeof(ushort) + sizeof(uint) + 1 + sizeof(ushort);

		public ushort ProtocolVersion;

		public MessageWriter(ushort ProtocolVersion = 1)
		{
			this.ProtocolVersion = ProtocolVersion;
		}

		/// <summary>
		/// Returns the length needed to encode the provided PDUs. Including the synchronization byte.
		/// </summary>
		/// <param name="pdus">The PDUs that you wish to calculate the minimum storage for.</param>
		/// <returns>Encode length.</returns>
		private static uint EncodedLength(PDUType[] pdus)
		{
			uint bytes = MSG_HEADER_SIZE;
			if (pdus == null || pdus.Length == 0)
				throw new Exception("Cannot send empty message.");
			// The count field in the header is a ushort.
			if (pdus.Length > ushort.MaxValue)
				throw new Exception("Messages cannot contain more than USHORT_MAX pdus.");
			byte pduType = pdus[0].GetPDUType();
			foreach (var pdu in pdus)
			{
				if (pduType != pdu.GetPDUType())
					throw new ProtocolError("Messages can only contain one PDU type.");
				bytes += pdu.OCP1EncodedLength();
			}
			// One 20-byte PDU gives 9 + 20 + 1 = 30.
			bytes += 1; // Ensure encoding spaces for sync byte.
			return bytes;
		}

		/// <summary>
		/// Encodes a message header to the buffer and returns the position after the header.
		/// </summary>
		/// <param name="dst">The destination to encode to.</param>
		/// <param name="pos">The postion in the destination to encode the header.</param>
		/// <param name="type">The PDU type of the message.</param>
		/// <param name="count">The number of PDUs in the message.</param>
		/// <param name="bytes">The length of the message to encode.</param>
		/// <param name="ProtocolVersion">The protocol version of the device the message is intended for.</param>
		/// <returns>New postion in the buffer after the written data.</returns>
		public static uint EncodeHeaderTo(byte[] dst, uint pos, byte type, ushort count, uint bytes, ushort ProtocolVersion = 1)
		{
			dst[pos++] = (byte)Sync.OCP1;
			pos = OCP1.EncodeUInt16(dst, pos, ProtocolVersion);
			// bytes includes the sync byte but the field excludes it, so 30 is written as 29,
			// which is what MessageParser expects.
			pos = OCP1.EncodeUInt32(dst, pos, bytes - 1); // Length field.
			pos = OCP1.EncodeUInt8(dst, pos , type);
			pos = OCP1.EncodeUInt16(dst, pos, count);
			return pos;
		}

		/// <summary>
		/// Encodes a whole message to the the buffer and returns the position after the message.
		/// </summary>
		/// <param name="buffer">The destination buffer to encode to.</param>
		/// <param name="pos">The position in the buffer to start the encode at.</param>
		/// <param name="pdus">The pdus to encode to the buffer.</param>
		/// <param name="bytes">The size of the message in bytes.</param>
		/// <param name="ProtocolVersion">The protocol version of the device the message is intended for.</param>
		/// <returns>Position after the encoded message in the buffer.</returns>
		private static uint EncodeMessageTo(byte[] buffer, uint pos, PDUType[] pdus, uint bytes, ushort ProtocolVersion = 1)
		{
			// Relies on EncodedLength having already rejected empty and mixed-type arrays.
			byte pduType = pdus[0].GetPDUType(); // Type of the PDU array is given from the first PDU.
			ushort count = (ushort)pdus.Length;
			pos = EncodeHeaderTo(buffer, pos, pduType, count, bytes, ProtocolVersion);
			foreach (var pdu in pdus)
				pos = pdu.OCP1Encode(buffer, pos);
			return pos;
		}

		/// <summary>
		/// Encode a message to a byte buffer and return it.
		/// </summary>
		/// <param name="pdus">The PDUs to encode.</param>
		/// <returns>Encoded message with sync element.</returns>
		public static byte[] EncodeMessage(PDUType[] pdus)
		{
			uint bytes = EncodedLength(pdus);
			var buf = new byte[bytes];
			// This static path always encodes protocol version 1; the instance ProtocolVersion is
			// used only by CreateMessage.
			EncodeMessageTo(buf, 0, pdus, bytes);
			return buf;
		}

		/// <summary>
		/// Encode pdus into a message that gets queued for transmission.
		/// </summary>
		/// <param name="pdus">The PDUs to encode.</param>
		public void CreateMessage(PDUType[] pdus)
		{
			/*
			 * Encode the message to the buffer.
			 */
			uint bytes = EncodedLength(pdus);
			// The length is computed outside the lock because it reads only pdus.
			lock (this)
			{
				buffer.MakeSpace(bytes + 1);
				uint pos = buffer.end;
				pos = EncodeMessageTo(buffer.buffer, pos, pdus, bytes, ProtocolVersion);
				// end moves only after the whole message is written, so a partial message is never
				// part of the buffer's content.
				buffer.end = pos;
			}
		}

		/// <summary>
		/// Write the queued messages to the provided stream and remove them from
		/// the queue.
		///
		/// If the stream closed or throws exceptions, this method rethrows it
		/// without clearing the queue.
		/// </summary>
		/// <param name="stream">The stream to write the messages to.</param>
		public async Task<uint> WriteAsync(Stream stream)
		{
			byte_buffer buf;
			// Take a copy of the buffer and clear the original so that others can create messages.
			lock (this)
			{
				// Swap under the lock and write outside it, so CreateMessage is not blocked during
				// I/O.
				buf = buffer;
				if (buf.GetLength() == 0)
					return 0;
				buffer = new byte_buffer();
			}
			try
			{
				return await buf.WriteAsync(stream);
			}
			catch (Exception)
			{
				/*
				 * There was an exception in the write, restore the buffer.
				 */
				lock (this)
				{
					// The unsent data goes in front of any messages created during the failed
					// write, which keeps the send order.
					buffer = buf.Append(buffer);
				}
				throw;
			}
		}

		public async Task<uint> WriteAsync(UdpClient client)
		{
			byte_buffer buf;
			// Take a copy of the buffer and clear the original so that others can create messages.
			lock (this)
			{
				buf = buffer;
				if (buf.GetLength() == 0)
					return 0;
				buffer = new byte_buffer();
			}
			try
			{
				return await buf.WriteAsync(client);
			}
			catch (Exception)
			{
				/*
				 * There was an exception in the write, restore the buffer.
				 */
				lock (this)
				{
					buffer = buf.Append(buffer);
				}
				throw;
			}
		}

		/// <summary>
		/// Creates the message and writes it to the stream.
		/// </summary>
		/// <param name="stream">The stream to write the message to.</param>
		/// <param name="pdus">The pdus that form the message.</param>
		public Task<uint> WriteAsync(Stream stream, PDUType[] pdus)
		{
			// This also sends any messages queued earlier, ahead of this one.
			CreateMessage(pdus);
			return WriteAsync(stream);
		}

		/// <summary>
		/// Returns the internal buffer length.
		/// </summary>
		/// <returns>Internal buffer length.</returns>
		public uint GetLength()
		{
			return buffer.GetLength();
		}

		/// <summary>
		/// Obsolete, since packet byte_buffer is just sent as is. Use with caution.
		/// </summary>
		/// <returns>Internal buffer contents.</returns>
		public byte[] GetPackets()
		{
			lock (this)
			{
				// Get and Clear run under one lock, so no message created in between can be lost.
				byte[] buf = buffer.Get(); // Allocates and blocks copies stuff.
				buffer.Clear();
				return buf;
			}
		}
	}
}
