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
}
