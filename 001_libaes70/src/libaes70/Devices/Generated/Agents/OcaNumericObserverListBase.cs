using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller {
		/// <summary>
	/// OcaNumericObserverListBase
	/// <para />
	/// This class is the base interface for the numeric observer list class.
	/// </summary>
	public class OcaNumericObserverListBase : OcaAgentBase {

		public static readonly UInt16[] ClassID = { 1, 2, 9 };
		public static readonly UInt16 ClassVersion = 2;

		public OcaNumericObserverListBase(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber) { }

		/// <summary>
		/// This method shall return the last observation list.
		/// </summary>
		public async Task<object> TryGetLastObservation() { // System.Double[] or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			double[] ___db_itemValue;
			// Decoding starts at offset 0 because the response carries only this one array.
			OCP1.DecodeArray<double>(response.parameters.data, 0, out ___db_itemValue, OCP1.DecodeDouble);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the last observation list.
		/// </summary>
		public async Task<double[]> GetLastObservation() {

			object result = await TryGetLastObservation();

			// The Try method returns a status only when it is not OK, so any OcaStatus found here
			// is thrown. Otherwise the object is the decoded value.
			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (double[])result;
		}

		/// <summary>
		/// This method shall return the state of the monitored properties.
		/// </summary>
		public async Task<object> TryGetState() { // OcaObserverState or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			OcaObserverState ___db_itemValue;
			// The state is the only value in the response, so decoding starts at offset 0.
			EncodersOcaObserverState.OCP1Decode(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the state of the monitored properties.
		/// </summary>
		public async Task<OcaObserverState> GetState() {

			object result = await TryGetState();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (OcaObserverState)result;
		}

		/// <summary>
		/// This method shall return the list of observer properties.
		/// </summary>
		public async Task<object> TryGetObservedProperties() { // OcaProperty[] or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			OcaProperty[] ___db_itemValue;
			OCP1.DecodeArray<OcaProperty>(response.parameters.data, 0, out ___db_itemValue, OcaProperty.OCP1Decode);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the list of observer properties.
		/// </summary>
		public async Task<OcaProperty[]> GetObservedProperties() {

			object result = await TryGetObservedProperties();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (OcaProperty[])result;
		}

		/// <summary>
		/// This method shall set the list of observer properties.
		/// </summary>
		public async Task<OcaStatus> TrySetObservedProperties(OcaProperty[] property) { // OcaStatus
			// The size is a 2-byte count plus 17 bytes per property. For example, 3 properties
			// need 2 + 3 * 17 = 53 bytes, and an empty array sends only the 2-byte count.
			uint ___db_paramSize = 0;
			// property must not be null, because its Length is read before anything is sent.
			___db_paramSize += (uint)(2 + property.Length * 17);

			var ___db_buf = new byte[___db_paramSize];
			uint ___db_bufOffset = 0;
			___db_bufOffset = OCP1.EncodeArray<OcaProperty>(___db_buf, ___db_bufOffset, property, OcaProperty.OCP1Encoder);
			// One parameter: the whole array, encoded as a single counted value.
			var parms = new Parameters(1, ___db_buf);


			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), parms);
			return response.status;
		}

		/// <summary>
		/// This method shall set the list of observer properties.
		/// </summary>
		public async Task SetObservedProperties(OcaProperty[] property) {

			OcaStatus result = await TrySetObservedProperties(property);

			if (result != OcaStatus.OK) {
				throw new CommandError(result);
			}
		}

		/// <summary>
		/// This method shall return the threshold to detect the crossing of the watermark.
		/// </summary>
		public async Task<object> TryGetThreshold() { // Double or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			double ___db_itemValue;
			OCP1.DecodeDouble(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the threshold to detect the crossing of the watermark.
		/// </summary>
		public async Task<double> GetThreshold() {

			object result = await TryGetThreshold();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (double)result;
		}

		/// <summary>
		/// This method shall set the threshold to detect the crossing of the watermark.
		/// </summary>
		public async Task<OcaStatus> TrySetThreshold(double Threshold) { // OcaStatus
			uint ___db_paramSize = 0;
			// A double always encodes to 8 bytes.
			___db_paramSize += 8;

			var ___db_buf = new byte[___db_paramSize];
			uint ___db_bufOffset = 0;
			___db_bufOffset = OCP1.EncodeDouble(___db_buf, ___db_bufOffset, Threshold);
			var parms = new Parameters(1, ___db_buf);


			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), parms);
			return response.status;
		}

		/// <summary>
		/// This method shall set the threshold to detect the crossing of the watermark.
		/// </summary>
		public async Task SetThreshold(double Threshold) {

			OcaStatus result = await TrySetThreshold(Threshold);

			if (result != OcaStatus.OK) {
				throw new CommandError(result);
			}
		}

		/// <summary>
		/// This method shall return the relational operator used to detect the crossing of the watermark.
		/// </summary>
		public async Task<object> TryGetOperator() { // OcaRelationalOperator or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			OcaRelationalOperator ___db_itemValue;
			EncodersOcaRelationalOperator.OCP1Decode(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the relational operator used to detect the crossing of the watermark.
		/// </summary>
		public async Task<OcaRelationalOperator> GetOperator() {

			object result = await TryGetOperator();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (OcaRelationalOperator)result;
		}

		/// <summary>
		/// This method shall set the relational operator used to detect the crossing of the watermark.
		/// </summary>
		public async Task<OcaStatus> TrySetOperator(OcaRelationalOperator _operator) { // OcaStatus
			uint ___db_paramSize = 0;
			// The operator is encoded in 1 byte, so the buffer holds exactly one value.
			___db_paramSize += 1;

			var ___db_buf = new byte[___db_paramSize];
			uint ___db_bufOffset = 0;
			___db_bufOffset = EncodersOcaRelationalOperator.OCP1Encode(___db_buf, ___db_bufOffset, _operator);
			var parms = new Parameters(1, ___db_buf);


			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), parms);
			return response.status;
		}

		/// <summary>
		/// This method shall set the relational operator used to detect the crossing of the watermark.
		/// </summary>
		public async Task SetOperator(OcaRelationalOperator _operator) {

			OcaStatus result = await TrySetOperator(_operator);

			if (result != OcaStatus.OK) {
				throw new CommandError(result);
			}
		}

		/// <summary>
		/// This method shall return the two-way flag.
		/// </summary>
		public async Task<object> TryGetTwoWay() { // Boolean or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			bool ___db_itemValue;
			OCP1.DecodeBoolean(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the two-way flag.
		/// </summary>
		public async Task<bool> GetTwoWay() {

			object result = await TryGetTwoWay();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (bool)result;
		}

		/// <summary>
		/// This method shall set the two-way flag.
		/// </summary>
		public async Task<OcaStatus> TrySetTwoWay(bool twoWay) { // OcaStatus
			uint ___db_paramSize = 0;
			// A boolean encodes to a single byte.
			___db_paramSize += 1;

			var ___db_buf = new byte[___db_paramSize];
			uint ___db_bufOffset = 0;
			___db_bufOffset = OCP1.EncodeBoolean(___db_buf, ___db_bufOffset, twoWay);
			var parms = new Parameters(1, ___db_buf);


			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), parms);
			return response.status;
		}

		/// <summary>
		/// This method shall set the two-way flag.
		/// </summary>
		public async Task SetTwoWay(bool twoWay) {

			OcaStatus result = await TrySetTwoWay(twoWay);

			if (result != OcaStatus.OK) {
				throw new CommandError(result);
			}
		}

		/// <summary>
		/// This method shall return the hysteresis.
		/// </summary>
		public async Task<object> TryGetHysteresis() { // Double or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			double ___db_itemValue;
			OCP1.DecodeDouble(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the hysteresis.
		/// </summary>
		public async Task<double> GetHysteresis() {

			object result = await TryGetHysteresis();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (double)result;
		}

		/// <summary>
		/// This method shall set the hysteresis.
		/// </summary>
		public async Task<OcaStatus> TrySetHysteresis(double hysteresis) { // OcaStatus
			uint ___db_paramSize = 0;
			___db_paramSize += 8;

			var ___db_buf = new byte[___db_paramSize];
			uint ___db_bufOffset = 0;
			___db_bufOffset = OCP1.EncodeDouble(___db_buf, ___db_bufOffset, hysteresis);
			var parms = new Parameters(1, ___db_buf);


			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12), parms);
			return response.status;
		}

		/// <summary>
		/// This method shall set the hysteresis.
		/// </summary>
		public async Task SetHysteresis(double hysteresis) {

			OcaStatus result = await TrySetHysteresis(hysteresis);

			if (result != OcaStatus.OK) {
				throw new CommandError(result);
			}
		}

		/// <summary>
		/// This method shall return the period.
		/// </summary>
		public async Task<object> TryGetPeriod() { // System.Single or OcaStatus
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13));

			if (response.status != OcaStatus.OK)  {
				return response.status;
			}
			float ___db_itemValue;
			OCP1.DecodeSingle(response.parameters.data, 0, out ___db_itemValue);
			return ___db_itemValue;
		}

		/// <summary>
		/// This method shall return the period.
		/// </summary>
		public async Task<float> GetPeriod() {

			object result = await TryGetPeriod();

			if (result is OcaStatus && ((OcaStatus)result) != OcaStatus.OK) {
				throw new CommandError((OcaStatus)result);
			}

			return (float)result;
		}

		/// <summary>
		/// This method shall set the period.
		/// </summary>
		public async Task<OcaStatus> TrySetPeriod(float period) { // OcaStatus
			uint ___db_paramSize = 0;
			// The period is a single-precision float, so it takes 4 bytes, not the 8 used for
			// threshold and hysteresis.
			___db_paramSize += 4;

			var ___db_buf = new byte[___db_paramSize];
			uint ___db_bufOffset = 0;
			___db_bufOffset = OCP1.EncodeSingle(___db_buf, ___db_bufOffset, period);
			var parms = new Parameters(1, ___db_buf);


			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 14), parms);
			return response.status;
		}

		/// <summary>
		/// This method shall set the period.
		/// </summary>
		public async Task SetPeriod(float period) {

			OcaStatus result = await TrySetPeriod(period);

			if (result != OcaStatus.OK) {
				throw new CommandError(result);
			}
		}

		/// <summary>
		/// This backing delegate is non-null exactly while the device subscription for event (3, 1)
		/// is held.
		/// </summary>
		event EventHandler<Tuple<OcaEvent, double[]>> _Observation;
		void _ObservationHandler(object sender, Parameters p) {
			// A local copy is taken so that a concurrent remove cannot set the field to null
			// between the check and the call.
			var ev = _Observation;
			if (ev != null) {
				uint offset = 0;
				OcaEvent event0;
				// The payload is read in order: first the OcaEvent, then the double array,
				// starting at the offset where the event ended.
				offset = OcaEvent.OCP1Decode(p.data, offset, out event0);
				double[] _value;
				// The final offset is not checked, so any trailing bytes in the payload are
				// ignored.
				offset = OCP1.DecodeArray<double>(p.data, offset, out _value, OCP1.DecodeDouble);
				ev(this, new Tuple<OcaEvent, double[]>(event0, _value));
			}
		}
		public event EventHandler<Tuple<OcaEvent, double[]>> Observation {
			add { lock (EventLock) {
				// The device is subscribed only when the first handler is added. The lock keeps
				// the null check and the add together, so two concurrent adds cannot subscribe
				// twice. The subscribe task is handed to HandleAsyncError rather than awaited
				// inside the lock.
				if (_Observation == null) { HandleAsyncError(device.Subscribe(new OcaEvent(ObjectNumber, new OcaEventID(3, 1)) , _ObservationHandler)); }
				_Observation += value;
				} }
			remove { lock (EventLock) {
				_Observation -= value;
				// The device is unsubscribed only after the last handler has been removed.
				if (_Observation == null) { HandleAsyncError(device.Unsubscribe(new OcaEvent(ObjectNumber, new OcaEventID(3, 1)) , _ObservationHandler)); }
				} }
		}

		public static new List<string> OcaPropertyNames() {
			// The names start with the base-class names, followed by this class's properties in
			// order of property index 1 to 7 at level 3.
			var result = OcaAgentBase.OcaPropertyNames();
			result.Add("State");
			result.Add("ObservedProperties");
			result.Add("Threshold");
			result.Add("Operator");
			result.Add("TwoWay");
			result.Add("Hysteresis");
			result.Add("Period");
			return result;
		}

		public override string GetOcaPropertyName(OcaPropertyID id) {
			// Levels above 3 belong to derived classes that this class does not know, so they have
			// no name here. Lower levels are resolved by the base class.
			if (id.DefLevel > 3) { return null; }
			if (id.DefLevel < 3) { return base.GetOcaPropertyName(id); }
			if (id.PropertyIndex == 1) return "State";
			if (id.PropertyIndex == 2) return "ObservedProperties";
			if (id.PropertyIndex == 3) return "Threshold";
			if (id.PropertyIndex == 4) return "Operator";
			if (id.PropertyIndex == 5) return "TwoWay";
			if (id.PropertyIndex == 6) return "Hysteresis";
			if (id.PropertyIndex == 7) return "Period";
			return null;
		}

		/// <summary>
		/// These IDs must stay consistent with GetOcaPropertyName. Names not listed here fall
		/// through to the base class.
		/// </summary>
		public override OcaPropertyID? GetOcaPropertyID(string name) {
			switch (name) {
			case "State":
				return new OcaPropertyID(3, 1);
			case "ObservedProperties":
				return new OcaPropertyID(3, 2);
			case "Threshold":
				return new OcaPropertyID(3, 3);
			case "Operator":
				return new OcaPropertyID(3, 4);
			case "TwoWay":
				return new OcaPropertyID(3, 5);
			case "Hysteresis":
				return new OcaPropertyID(3, 6);
			case "Period":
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
			// All getters take no arguments, so one empty Parameters object serves every probe.
			var parms = new Parameters();

			// Property indexes do not equal method indexes. Method 1 is GetLastObservation and
			// setters sit between the getters, so State is read by (3, 2), Threshold by (3, 5),
			// and so on.
			if (id.PropertyIndex == 1) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), parms);
			} else if (id.PropertyIndex == 2) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parms);
			} else if (id.PropertyIndex == 3) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parms);
			} else if (id.PropertyIndex == 4) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parms);
			} else if (id.PropertyIndex == 5) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), parms);
			} else if (id.PropertyIndex == 6) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), parms);
			} else if (id.PropertyIndex == 7) {
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13), parms);
			} else  {
				return false;
			}
			if (response.status == OcaStatus.OK) return true;
			if (response.status == OcaStatus.NotImplemented) return false;
			throw new CommandError(response.status);
		}
	}
}
