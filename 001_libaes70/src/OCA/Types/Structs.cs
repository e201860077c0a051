using System;
using System.Net.Sockets;

namespace ZalvaLix.AES70
{
	// Encoded PDU with body for queueing to send.
	struct EncodedPDU
	{
		public byte type;
		public byte[] data;
	}

	// AES70 message header
	struct MessageHeader
	{
		public UInt32 length; // Whole message, including header.
		public UInt16 count; // Number of PDUs.
		public byte type; // PDU type
	}

	/// <summary>
	/// A byte array with a read position and an end: the unread data is buffer[pos..end).
	/// A mutable struct; the default value is an empty buffer.
	/// </summary>
	public struct byte_buffer
	{
		public byte[] buffer;
		public uint pos;
		public uint end;

		public byte_buffer()
		{
			buffer = null;
			pos = 0;
			end = 0;
		}

		public byte_buffer(byte[] data) : this(data, 0, (uint)data.Length) { }

		public byte_buffer(byte[] data, uint pos, uint end)
		{
			buffer = data;
			this.pos = pos;
			this.end = end;
		}

		public uint GetLength()
		{
			return end - pos;
		}

		/// <summary>
		/// Returns a buffer that holds the unread data of this one followed by that of the other.
		/// </summary>
		public byte_buffer Append(byte_buffer other)
		{
			// When one side is empty, the other buffer is returned as is and shares its array.
			// Only a non-empty pair gets a new array.
			if (other.GetLength() == 0)
				return this;
			if (GetLength() == 0)
				return other;
			var data = new byte[GetLength() + other.GetLength()];
			Buffer.BlockCopy(buffer, (int)pos, data, 0, (int)GetLength());
			Buffer.BlockCopy(other.buffer, (int)other.pos, data, (int)GetLength(), (int)other.GetLength());
			return new byte_buffer(data);
		}

		/// <summary>
		/// Makes sure that at least the given number of bytes are free after end.
		/// </summary>
		public void MakeSpace(uint bytes)
		{
			// Existing space is reused without compacting. A new array holds exactly the unread
			// bytes plus the requested amount.
			if (buffer != null && buffer.Length - end >= bytes)
				return;
			var data = new byte[GetLength() + bytes];
			if (buffer != null)
				Buffer.BlockCopy(buffer, (int)pos, data, 0, (int)GetLength());
			// end must be computed from the old pos before pos is reset to 0.
			end = GetLength();
			pos = 0;
			buffer = data;
		}

		/// <summary>
		/// Reads once from the stream into the free space. The read completes before the method returns,
		/// so that this copy of the struct sees the new end.
		/// </summary>
		public Task ReadAsync(Stream stream)
		{
			MakeSpace(1);
			// A return of 0 (end of stream) leaves end unchanged.
			end += (uint)stream.Read(buffer, (int)end, buffer.Length - (int)end);
			return Task.CompletedTask;
		}

		public async Task<uint> WriteAsync(Stream stream)
		{
			uint length = GetLength();
			await stream.WriteAsync(buffer, (int)pos, (int)length);
			return length;
		}

		public async Task<uint> WriteAsync(UdpClient client)
		{
			return (uint)await client.SendAsync(Get(), (int)GetLength());
		}

		public IAsyncResult BeginReceive(Socket socket, SocketFlags flags, AsyncCallback callback, object state)
		{
			// The caller must ensure buffer is non-null with space after end, as ReadAsync does
			// through MakeSpace.
			return socket.BeginReceive(buffer, (int)end, buffer.Length - (int)end, flags, callback, state);
		}

		public int EndReceive(Socket socket, IAsyncResult result, out SocketError error)
		{
			int received = socket.EndReceive(result, out error);
			// Only the struct copy this is called on sees the new end.
			end += (uint)received;
			return received;
		}

		public byte[] Get()
		{
			return buffer == null ? Array.Empty<byte>() : buffer.AsSpan((int)pos, (int)GetLength()).ToArray();
		}

		public void Clear()
		{
			// Keeps the array, so later reads reuse its capacity.
			pos = end = 0;
		}
	}
}
