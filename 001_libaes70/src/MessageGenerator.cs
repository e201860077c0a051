using System;
using System.Linq;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// Holds PDUs that are already encoded and packs them into packets of messages. Each message
	/// holds PDUs of one type only.
	/// </summary>
	public class MessageGenerator
	{
		private ConcurrentQueue<EncodedPDU> queue = new ConcurrentQueue<EncodedPDU>();

		/// <summary>
		/// The number of enqueued PDUs.
		/// </summary>
		public int Count { get => queue.Count; }

		/// <summary>
		/// Encode the PDU and enqueue it as EncodedPDU.
		/// </summary>
		/// <param name="pdu">The PDU to encode.</param>
		public void Add(PDUType pdu)
		{
			var data = new byte[pdu.OCP1EncodedLength()];

			pdu.OCP1Encode(data, 0);

			EncodedPDU epdu;
			epdu.type = pdu.GetPDUType();
			epdu.data = data;

			queue.Enqueue(epdu);
		}

		/// <summary>
		/// Generate a packed message and empty packet as much of the enqueued PDUs as possible.
		///
		/// First it tries to fit as many same type PDUs in a message as the provided limit allows.
		/// Then repeats that as much as the packet limit allows.
		///
		/// Returns null if nothing is enqueued.
		///
		/// </summary>
		/// <param name="message_limit">The maximum allowable message size.</param>
		/// <param name="packet_limit">The maximum allowable packet size.</param>
		/// <returns>The encoded messages or null</returns>
		public byte[] Generate(uint message_limit, uint packet_limit)
		{
			var pdus = new List<EncodedPDU>();
			var messages = new List<MessageHeader>();
			uint packet_size = 0;

			bool fits = true;
			while (packet_size < packet_limit && fits && queue.Count > 0)
			{
				// This is the sync byte plus the 9-byte header, so one 20-byte PDU gives a 30-byte
				// message.
				uint message_size = 10; // Message header including the sync byte.
				byte type;
				uint count = 1;
				MessageHeader msg;

				// Peek before dequeuing so a PDU that does not fit stays queued for the next call.
				// The first message of a packet is always taken, even if its first PDU alone
				// exceeds either limit.
				if (!queue.TryPeek(out EncodedPDU pdu)) break;
				// A further message must fit into the packet, too.
				if (packet_size > 0 && packet_size + message_size + (uint)pdu.data.Length > packet_limit) break;
				queue.TryDequeue(out pdu);
				pdus.Add(pdu);
				message_size += (uint)pdu.data.Length;
				type = pdu.type;

				// Start packing PDUs into the packet.
				while (message_size < message_limit && count < ushort.MaxValue - 1)
				{
					if (!(queue.TryPeek(out pdu) && pdu.type == type))
						break;

					if (type == Keepalive.PDUTypeValue)
					{
						/*
						 * Keepalive messages are limited to 1 byte content, check if the next Keepalive is the
						 * same as the currently buffered. If it is then just redo the peek on the queue, otherwise
						 * end the message creation.
						 */
						if (!pdus[pdus.Count - 1].data.SequenceEqual<byte>(pdu.data)) break;
						// An identical repeated Keepalive is dropped without being added, so the
						// message keeps a count of 1.
						queue.TryDequeue(out pdu);
						continue;
					}

					var len = (uint)pdu.data.Length;
					if (message_size + len > message_limit || packet_size + message_size + len > packet_limit)
					{
						// Even though this PDU cannot fit, stop trying any more PDUs.
						fits = false;
						break;
					}

					message_size += len;
					pdus.Add(pdu);
					queue.TryDequeue(out pdu);
					count++;
				}
				// This length includes the sync byte; EncodeHeaderTo writes it minus one.
				msg.length = message_size;
				msg.count = (ushort)count;
				msg.type = type;
				messages.Add(msg);
				packet_size += message_size;
			}

			// Nothing was enqueued.
			if (packet_size == 0) return null;

			byte[] payload = new byte[packet_size];
			uint pos = 0;
			int pdupos = 0;
			foreach (MessageHeader message in messages)
			{
				pos = MessageWriter.EncodeHeaderTo(payload, pos, message.type, message.count, message.length);
				for (int i = 0; i < message.count; i++)
				{
					byte[] data = pdus[pdupos + i].data;
					Buffer.BlockCopy(data, 0, payload, (int)pos, data.Length);
					pos += (uint)data.Length;
				}
				// pdus holds PDUs in message order, so each message takes the next count entries.
				pdupos += message.count;
			}
			return payload;
		}
	}
}
