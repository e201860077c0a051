using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller {
		/// <summary>
	/// OcaEventHandlerBase
	/// <para />
	/// This class is the base interface for the event handler class.
	/// </summary>
	public class OcaEventHandlerBase : OcaAgentBase {

		public static readonly UInt16[] ClassID = { 1, 2, 8 };
		public static readonly UInt16 ClassVersion = 2;

		public OcaEventHandlerBase(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber) { }

		/// <summary>
		/// This method shall return the result of his code execution.
		/// </summary>
		public async Task<OcaStatus> TryOnEvent(byte[] Context, OcaEvent eventData) { // OcaStatus
			// The buffer is allocated once at this size, so the sum must equal exactly what the
			// two encoders write: the blob's encoded length plus 8 bytes for the event.
			uint ___db_paramSize = 0;
			___db_paramSize += OCP1.EncodedLengthBlob(Context);
			___db_paramSize += 8;

			var ___db_buf = new byte[___db_paramSize];
			uint ___db_bufOffset = 0;
			___db_bufOffset = OCP1.EncodeBlob(___db_buf, ___db_bufOffset, Context);
			___db_bufOffset = OcaEvent.OCP1Encoder(___db_buf, ___db_bufOffset, eventData);
			// The count of 2 must match the number of values encoded into the buffer above.
			var parms = new Parameters(2, ___db_buf);


			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parms);
			return response.status;
		}

		/// <summary>
		/// This method shall return the result of his code execution.
		/// </summary>
		public async Task OnEvent(byte[] Context, OcaEvent eventData) {

			OcaStatus result = await TryOnEvent(Context, eventData);

			// Any status other than OK becomes a CommandError. TryOnEvent is the variant that
			// reports the status without throwing.
			if (result != OcaStatus.OK) {
				throw new CommandError(result);
			}
		}

		public static new List<string> OcaPropertyNames() {
			return OcaAgentBase.OcaPropertyNames();
		}
	}
}
