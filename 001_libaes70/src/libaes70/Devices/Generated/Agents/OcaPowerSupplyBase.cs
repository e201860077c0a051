using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller {
		/// <summary>
	/// OcaPowerSupplyBase
	/// <para />
	/// This class is the base interface for the power supply monitor class.
	/// </summary>
	public class OcaPowerSupplyBase : OcaAgentBase {

		public static readonly UInt16[] ClassID = { 1, 2, 7 };
		public static readonly UInt16 ClassVersion = 3;

		public OcaPowerSupplyBase(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber) { }

		/// <summary>
		/// This method shall return the type and characteristics of the power supply.
		/// </summary>
		public async Task<object> TryGetPowerSupplyType() { // OcaPowerSupplyType or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			OcaPowerSupplyType ___db_itemValue;
			EncodersOcaPowerSupplyType.OCP1Decode(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the type and characteristics of the power supply.
		/// </summary>
		public async Task<OcaPowerSupplyType> GetPowerSupplyType() {

			object result = await TryGetPowerSupplyType();

			// Any OcaStatus reaching this point is not OK and is thrown. Otherwise the object is
			// the decoded value.
			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (OcaPowerSupplyType)result;
		}

		/// <summary>
		/// This method shall return the vendor model identifier corresponding to the power supply.
		/// </summary>
		public async Task<object> TryGetModelInfo() { // String or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			string ___db_itemValue;
			// The model string is the only value in the response, so decoding starts at offset 0.
			OCP1.DecodeString(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the vendor model identifier corresponding to the power supply.
		/// </summary>
		public async Task<string> GetModelInfo() {

			object result = await TryGetModelInfo();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (string)result;
		}

		/// <summary>
		/// This method shall return the (power) state of the power supply.
		/// </summary>
		public async Task<object> TryGetState() { // OcaPowerSupplyState or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			OcaPowerSupplyState ___db_itemValue;
			EncodersOcaPowerSupplyState.OCP1Decode(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the (power) state of the power supply.
		/// </summary>
		public async Task<OcaPowerSupplyState> GetState() {

			object result = await TryGetState();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (OcaPowerSupplyState)result;
		}

		/// <summary>
		/// This method shall set the (power) state of the power supply.
		/// </summary>
		public async Task<OcaStatus> TrySetState(OcaPowerSupplyState state) { // OcaStatus
			// State is the only property in this class with a setter, and it occupies method index
			// 4.
			uint ___db_paramSize = 0;
			// The state is encoded in 1 byte, so the buffer holds exactly one value.
			___db_paramSize += 1;

			var ___db_buf = new byte[___db_paramSize];
			uint ___db_bufOffset = 0;
			___db_bufOffset = EncodersOcaPowerSupplyState.OCP1Encode(___db_buf, ___db_bufOffset, state);
			var parms = new Parameters(1, ___db_buf);


			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), parms);
			return response.status;
		}

		/// <summary>
		/// This method shall set the (power) state of the power supply.
		/// </summary>
		public async Task SetState(OcaPowerSupplyState state) {

			OcaStatus result = await TrySetState(state);

			if (result != OcaStatus.OK) {
				throw new CommandError(result);
			}
		}

		/// <summary>
		/// This method shall return the 'power storage is charging' state of the power supply.
		/// </summary>
		public async Task<object> TryGetCharging() { // Boolean or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			bool ___db_itemValue;
			OCP1.DecodeBoolean(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the 'power storage is charging' state of the power supply.
		/// </summary>
		public async Task<bool> GetCharging() {

			object result = await TryGetCharging();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (bool)result;
		}

		/// <summary>
		/// This method shall return the fraction of available power that is currently available.
		/// </summary>
		public async Task<object> TryGetLoadFractionAvailable() { // System.Single or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			float ___db_itemValue;
			// The fraction is decoded as a single-precision float at offset 0.
			OCP1.DecodeSingle(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the fraction of available power that is currently available.
		/// </summary>
		public async Task<float> GetLoadFractionAvailable() {

			object result = await TryGetLoadFractionAvailable();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (float)result;
		}

		/// <summary>
		/// This method shall return the fraction of available power storage that is currently available.
		/// </summary>
		public async Task<object> TryGetStorageFractionAvailable() { // System.Single or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			float ___db_itemValue;
			OCP1.DecodeSingle(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the fraction of available power storage that is currently available.
		/// </summary>
		public async Task<float> GetStorageFractionAvailable() {

			object result = await TryGetStorageFractionAvailable();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (float)result;
		}

		/// <summary>
		/// This method shall return the location of the power supply.
		/// </summary>
		public async Task<object> TryGetLocation() { // OcaPowerSupplyLocation or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			OcaPowerSupplyLocation ___db_itemValue;
			EncodersOcaPowerSupplyLocation.OCP1Decode(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the location of the power supply.
		/// </summary>
		public async Task<OcaPowerSupplyLocation> GetLocation() {

			object result = await TryGetLocation();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (OcaPowerSupplyLocation)result;
		}

		/// <summary>
		/// The list names the first property "Type", while its getter is GetPowerSupplyType. The
		/// list order must match property indexes 1 to 7 at level 3.
		/// </summary>
		public static new List<string> OcaPropertyNames() {
			var result = OcaAgentBase.OcaPropertyNames();
			result.Add("Type");
			result.Add("ModelInfo");
			result.Add("State");
			result.Add("Charging");
			result.Add("LoadFractionAvailable");
			result.Add("StorageFractionAvailable");
			result.Add("Location");
			return result;
		}

		public override string GetOcaPropertyName(OcaPropertyID id) {
			// Levels above 3 belong to derived classes and have no name here. Lower levels are
			// resolved by the base class.
			if (id.DefLevel > 3) { return null; }
			if (id.DefLevel < 3) { return base.GetOcaPropertyName(id); }
			if (id.PropertyIndex == 1) return "Type";
			if (id.PropertyIndex == 2) return "ModelInfo";
			if (id.PropertyIndex == 3) return "State";
			if (id.PropertyIndex == 4) return "Charging";
			if (id.PropertyIndex == 5) return "LoadFractionAvailable";
			if (id.PropertyIndex == 6) return "StorageFractionAvailable";
			if (id.PropertyIndex == 7) return "Location";
			return null;
		}

		/// <summary>
		/// These IDs must stay consistent with GetOcaPropertyName. Names not listed here fall
		/// through to the base class.
		/// </summary>
		public override OcaPropertyID? GetOcaPropertyID(string name) {
			switch (name) {
			case "Type":
				return new OcaPropertyID(3, 1);
			case "ModelInfo":
				return new OcaPropertyID(3, 2);
			case "State":
				return new OcaPropertyID(3, 3);
			case "Charging":
				return new OcaPropertyID(3, 4);
			case "LoadFractionAvailable":
				return new OcaPropertyID(3, 5);
			case "StorageFractionAvailable":
				return new OcaPropertyID(3, 6);
			case "Location":
				return new OcaPropertyID(3, 7);
			default:
				return base.GetOcaPropertyID(name);
			}
		}

		public override List<string> GetAllOcaPropertyNames() {
			return OcaPropertyNames();
		}

		/// <summary>
		/// Existence is checked by sending the property's getter. OK means true, NotImplemented
		/// means false, and any other status throws.
		/// </summary>
		public override async Task<bool> PropertyExists(OcaPropertyID id) {
			if (id.DefLevel > 3) { return false; }
			if (id.DefLevel < 3) { return await base.PropertyExists(id); }

			Response response;
			var parms = new Parameters();

			// Indexes 1 to 3 match their getter method indexes. After index 3 they shift by one
			// because method 4 is SetState: Charging is read by (3, 5), and Location by (3, 8).
			if (id.PropertyIndex == 1) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parms);
			} else if (id.PropertyIndex == 2) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), parms);
			} else if (id.PropertyIndex == 3) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parms);
			} else if (id.PropertyIndex == 4) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parms);
			} else if (id.PropertyIndex == 5) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), parms);
			} else if (id.PropertyIndex == 6) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parms);
			} else if (id.PropertyIndex == 7) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), parms);
			} else  {
				// Unknown indexes at level 3 return false without contacting the device.
				return false;
			}
			if (response.status == OcaStatus.OK) return true;
			if (response.status == OcaStatus.NotImplemented) return false;
			throw new CommandError(response.status);
		}
	}
}
