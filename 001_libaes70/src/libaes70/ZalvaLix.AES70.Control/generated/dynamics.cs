/*
 * Client-side proxies for three remote AES70 classes: a dynamics object, a dynamics detector and a
 * dynamics curve. Each *Base class turns a property getter or setter into one request sent through
 * device.SendCommandRrq, addressed by ObjectNumber and an OcaMethodID at definition level 4.
 * Arguments are OCP1-encoded into a byte buffer sized in advance, and replies are decoded back
 * into values. Every operation has a Try form that returns a status or value, and a plain form
 * that throws CommandError instead. The non-Base classes add IRemoteObject wiring that builds
 * property objects and fills them by synchronizing with the device.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Sockets;


namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Adds only IRemoteObject wiring on top of OcaDynamicsBase; all remote methods come from that
	/// base type.
	/// </summary>
	public class OcaDynamics : OcaDynamicsBase , IRemoteObject
	{
		/// <summary>
		/// Returns a new typed properties object bound to this proxy; nothing is read from the
		/// device here.
		/// </summary>
		public OcaDynamicsProperties CreateProperties()
		{
			return new OcaDynamicsProperties(this);
		}
		public OcaDynamics(Device device, uint ObjectNumber) : base(device, ObjectNumber) {}
		/// <summary>
		/// Explicit interface implementation, so callers holding only an IRemoteObject get the same
		/// object typed as ObjectPropertiesBase.
		/// </summary>
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return CreateProperties();
		}
		/// <summary>
		/// Builds a properties object and awaits every task SynchronizeAllProperties hands back, so
		/// the object is returned only after all of them complete. The optional blacklist, null
		/// included, is passed through unchanged. If any task faults, Task.WhenAll rethrows and no
		/// object is returned.
		/// </summary>
		public async Task<OcaDynamicsProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var ret = CreateProperties();
			await Task.WhenAll(ret.SynchronizeAllProperties(blacklist));
			return ret;
		}
		/// <summary>
		/// Interface form of FetchProperties; it awaits the typed overload and upcasts its result.
		/// </summary>
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await FetchProperties(blacklist);
		}
	} // OcaDynamics
	
	/// <summary>
	/// Proxy for the detector class. Its own methods and properties all sit at definition level 4,
	/// and levels below 4 are left to OcaActuatorBase.
	/// </summary>
	public class OcaDynamicsDetectorBase : OcaActuatorBase
	{

		/// <summary>
		/// Only passes the device and object number to the base constructor; no request is sent.
		/// </summary>
		public OcaDynamicsDetectorBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) {}


		// GetLaw

		public async Task<object> TryGetLaw()
		{
			// Method (4,1) reads Law and takes no arguments, hence default(Parameters).
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 1), default(Parameters));
			// A non-OK status is returned as a boxed OcaStatus instead of a value, which is how
			// callers of the Try methods tell a failure from data.
			if (response.status != OcaStatus.OK)
				return response.status;
			OcaLevelDetectionLaw _Law;

			// Law is the only value, so it is decoded from offset 0 and the returned offset is not
			// needed.
			EncodersOcaLevelDetectionLaw.OCP1Decode(response.parameters.data, 0, out _Law);

			return _Law;
		}

		/// <summary>
		/// Throwing wrapper: a status result becomes a CommandError, and any other result is cast
		/// to the expected type.
		/// </summary>
		public async Task<OcaLevelDetectionLaw> GetLaw()
		{
			object result = await TryGetLaw();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (OcaLevelDetectionLaw)result;
		}

		// SetLaw
	
		public async Task<OcaStatus> TrySetLaw(OcaLevelDetectionLaw Law)
		{
			Parameters parameters;
			// One byte is reserved because the law encodes into a single byte, the same size
			// counted for it in SetMultiple below.
			byte[] data = new byte[0 + 1];
			uint _offset = 0;
			_offset = EncodersOcaLevelDetectionLaw.OCP1Encode(data, _offset, Law);
			// The first argument is the parameter count (one value), not the byte length.
			parameters = new Parameters(1, data);
			// Only the reply status is kept, because setters return no data.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 2), parameters)).status;
		}
	
		/// <summary>
		/// Same as TrySetLaw, but any non-OK status is raised as a CommandError.
		/// </summary>
		public async Task SetLaw(OcaLevelDetectionLaw Law)
		{
			OcaStatus status = await TrySetLaw(Law);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}

		// GetAttackTime

		public async Task<object> TryGetAttackTime()
		{
			Parameters parameters = default(Parameters);
			// (4,3) reads the attack time, which can come back as up to three floats.
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 3), parameters);
			if (response.status != OcaStatus.OK)
				return response.status;
			parameters = response.parameters;
			uint offset = 0;
			// The reply's parameter count tells how many of value, minimum and maximum the device
			// actually sent.
			byte count = parameters.count;
			float _Time = 0;
			float _Time_1 = 0;
			float _Time_2 = 0;
			// Counts above three are clamped, so extra parameters are ignored; the clamped count
			// is also the one Arguments records.
			if (count > 3)
				count = 3;
			// Values are decoded in order, each only if the count reaches it. For example, a count
			// of 1 yields the current time with minimum and maximum left at 0, and a count of 0
			// decodes nothing.
			if (count != 0)
			{
				offset = OCP1.DecodeSingle(parameters.data, offset, out _Time);
				if (count != 1)
				{
					offset = OCP1.DecodeSingle(parameters.data, offset, out _Time_1);
					if (count != 2)
						offset = OCP1.DecodeSingle(parameters.data, offset, out _Time_2);
				}
			}

			// Arguments carries the clamped count, so a caller can tell which of the three floats
			// came from the device and which are defaults.
			return new Arguments<float ,float ,float>(count, _Time, _Time_1, _Time_2);
		}

		/// <summary>
		/// Throws CommandError on a failed status; otherwise it returns the Arguments built by
		/// TryGetAttackTime.
		/// </summary>
		public async Task<Arguments<float ,float ,float>> GetAttackTime()
		{
			object result = await TryGetAttackTime();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (Arguments<float ,float ,float>)result;
		}

		// SetAttackTime
	
		public async Task<OcaStatus> TrySetAttackTime(float Time)
		{
			Parameters parameters;
			// Four bytes hold one encoded single-precision float.
			byte[] data = new byte[0 + 4];
			uint _offset = 0;
			_offset = OCP1.EncodeSingle(data, _offset, Time);
			parameters = new Parameters(1, data);
			// (4,4) writes the attack time.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 4), parameters)).status;
		}
	
		public async Task SetAttackTime(float Time)
		{
			OcaStatus status = await TrySetAttackTime(Time);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}

		// GetReleaseTime

		public async Task<object> TryGetReleaseTime()
		{
			Parameters parameters = default(Parameters);
			// Release time uses the same read pattern as attack time, through getter (4,5).
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 5), parameters);
			if (response.status != OcaStatus.OK)
				return response.status;
			parameters = response.parameters;
			uint offset = 0;
			byte count = parameters.count;
			float _Time = 0;
			float _Time_1 = 0;
			float _Time_2 = 0;
			// Same clamp as above: at most value, minimum and maximum are decoded.
			if (count > 3)
				count = 3;
			if (count != 0)
			{
				offset = OCP1.DecodeSingle(parameters.data, offset, out _Time);
				if (count != 1)
				{
					offset = OCP1.DecodeSingle(parameters.data, offset, out _Time_1);
					if (count != 2)
						offset = OCP1.DecodeSingle(parameters.data, offset, out _Time_2);
				}
			}

			// Unreached slots stay 0, so check the count before trusting minimum or maximum.
			return new Arguments<float ,float ,float>(count, _Time, _Time_1, _Time_2);
		}

		public async Task<Arguments<float ,float ,float>> GetReleaseTime()
		{
			object result = await TryGetReleaseTime();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (Arguments<float ,float ,float>)result;
		}

		// SetReleaseTime
	
		public async Task<OcaStatus> TrySetReleaseTime(float Time)
		{
			Parameters parameters;
			byte[] data = new byte[0 + 4];
			uint _offset = 0;
			_offset = OCP1.EncodeSingle(data, _offset, Time);
			parameters = new Parameters(1, data);
			// (4,6) writes the release time.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 6), parameters)).status;
		}
	
		public async Task SetReleaseTime(float Time)
		{
			OcaStatus status = await TrySetReleaseTime(Time);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}

		// GetHoldTime

		public async Task<object> TryGetHoldTime()
		{
			Parameters parameters = default(Parameters);
			// Hold time is read through getter (4,7), decoded exactly like attack and release
			// time.
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 7), parameters);
			if (response.status != OcaStatus.OK)
				return response.status;
			parameters = response.parameters;
			uint offset = 0;
			byte count = parameters.count;
			float _Time = 0;
			float _Time_1 = 0;
			float _Time_2 = 0;
			if (count > 3)
				count = 3;
			if (count != 0)
			{
				offset = OCP1.DecodeSingle(parameters.data, offset, out _Time);
				if (count != 1)
				{
					offset = OCP1.DecodeSingle(parameters.data, offset, out _Time_1);
					if (count != 2)
						offset = OCP1.DecodeSingle(parameters.data, offset, out _Time_2);
				}
			}

			// Count is the clamped value, between 0 and 3.
			return new Arguments<float ,float ,float>(count, _Time, _Time_1, _Time_2);
		}

		public async Task<Arguments<float ,float ,float>> GetHoldTime()
		{
			object result = await TryGetHoldTime();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (Arguments<float ,float ,float>)result;
		}

		// SetHoldTime
	
		public async Task<OcaStatus> TrySetHoldTime(float Time)
		{
			Parameters parameters;
			byte[] data = new byte[0 + 4];
			uint _offset = 0;
			_offset = OCP1.EncodeSingle(data, _offset, Time);
			parameters = new Parameters(1, data);
			// (4,8) writes the hold time.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 8), parameters)).status;
		}
	
		public async Task SetHoldTime(float Time)
		{
			OcaStatus status = await TrySetHoldTime(Time);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}
		// SetMultiple
	
		public async Task<OcaStatus> TrySetMultiple(OcaBitSet16 Mask, OcaLevelDetectionLaw Law, float AttackTime, float ReleaseTime, float HoldTime)
		{
			Parameters parameters;
			// The buffer is the sum of fixed encodings: 2 bytes for the 16-bit mask, 1 for the law
			// and 4 for each of the three times, 15 bytes in all.
			byte[] data = new byte[0 + 2 + 1 + 4 + 4 + 4];
			uint _offset = 0;
			// Fields are written in the same order their sizes were summed. Each encoder returns
			// the next offset, so reordering these lines would shift every later field.
			_offset = OCP1.EncodeBitSet16<OcaBitSet16>(data, _offset, Mask);
			_offset = EncodersOcaLevelDetectionLaw.OCP1Encode(data, _offset, Law);
			_offset = OCP1.EncodeSingle(data, _offset, AttackTime);
			_offset = OCP1.EncodeSingle(data, _offset, ReleaseTime);
			_offset = OCP1.EncodeSingle(data, _offset, HoldTime);
			// Five parameters are declared: the mask plus four values.
			parameters = new Parameters(5, data);
			// (4,9) is the combined setter; only its status is returned.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 9), parameters)).status;
		}
	
		public async Task SetMultiple(OcaBitSet16 Mask, OcaLevelDetectionLaw Law, float AttackTime, float ReleaseTime, float HoldTime)
		{
			OcaStatus status = await TrySetMultiple(Mask, Law, AttackTime, ReleaseTime, HoldTime);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}
		/// <summary>
		/// Builds the base actuator names, then appends this class's four names in the order of
		/// their property indexes 1 to 4. Because of `new`, which static list you get depends on
		/// the type named at the call site.
		/// </summary>
		public new static List<string> OcaPropertyNames()
		{
			List<string> ret = OcaActuatorBase.OcaPropertyNames();
			ret.Add("Law");
			ret.Add("AttackTime");
			ret.Add("ReleaseTime");
			ret.Add("HoldTime");
			return ret;
		}
		/// <summary>
		/// Maps a property ID to its name. A level above 4 is unknown here and gives null, a level
		/// below 4 goes to the base, and level 4 uses the index. For example, (4,3) gives
		/// "ReleaseTime" and (4,5) gives null.
		/// </summary>
		public override string? GetOcaPropertyName(OcaPropertyID id)
		{
			if (id.DefLevel > 4)
				return (null);
			if (id.DefLevel < 4)
				return (base.GetOcaPropertyName(id));
			if (id.PropertyIndex == 1)
				return ("Law");
			if (id.PropertyIndex == 2)
				return ("AttackTime");
			if (id.PropertyIndex == 3)
				return ("ReleaseTime");
			if (id.PropertyIndex == 4)
				return ("HoldTime");
			return (null);
		}
		/// <summary>
		/// Inverse of GetOcaPropertyName for level 4. Names not listed fall through to the base, so
		/// an inherited name resolves to its lower-level ID.
		/// </summary>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch (name)
			{
				case "Law": return (new OcaPropertyID(4, 1));
				case "AttackTime": return (new OcaPropertyID(4, 2));
				case "ReleaseTime": return (new OcaPropertyID(4, 3));
				case "HoldTime": return (new OcaPropertyID(4, 4));
				default: return (base.GetOcaPropertyID(name));
			}
		}
		/// <summary>
		/// Instance override, so a reference of a base type still reports this class's full name
		/// list.
		/// </summary>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}
		/// <summary>
		/// Tests existence by calling the matching getter on the device. Property index n maps to
		/// getter method 2n−1 at level 4; for example, index 3 (ReleaseTime) probes (4,5).
		/// </summary>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if (id.DefLevel > 4)
				return (false);
			if (id.DefLevel < 4)
				return (await base.PropertyExists(id));
			Response response;
			Parameters dummy = default(Parameters);
			// Indexes outside 1–4 return false without sending anything.
			if (id.PropertyIndex == 1)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), dummy);
			else if (id.PropertyIndex == 2)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 3), dummy);
			else if (id.PropertyIndex == 3)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 5), dummy);
			else if (id.PropertyIndex == 4)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 7), dummy);
			else return (false);
			// OK means the property is present and NotImplemented means it is absent; any other
			// status is thrown as a CommandError.
			if (response.status == OcaStatus.OK)
				return (true);
			if (response.status == OcaStatus.NotImplemented)
				return (false);
			throw new CommandError(response.status);
		}
		/// <summary>
		/// Class identification for this type. `new` hides the inherited statics, so code reading
		/// them through a base type sees the base values.
		/// </summary>
		public static new readonly ushort[] ClassID = { 1, 1, 1, 15 };
		public static new readonly ushort ClassVersion = 2;
	}
	
	/// <summary>
	/// Same IRemoteObject wiring as OcaDynamics, typed for the detector.
	/// </summary>
	public class OcaDynamicsDetector : OcaDynamicsDetectorBase , IRemoteObject
	{
		public OcaDynamicsDetectorProperties CreateProperties()
		{
			return new OcaDynamicsDetectorProperties(this);
		}
		public OcaDynamicsDetector(Device device, uint ObjectNumber) : base(device, ObjectNumber) {}
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return CreateProperties();
		}
		/// <summary>
		/// Fills a detector properties object by awaiting all synchronization tasks before
		/// returning it.
		/// </summary>
		public async Task<OcaDynamicsDetectorProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var ret = CreateProperties();
			await Task.WhenAll(ret.SynchronizeAllProperties(blacklist));
			return ret;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await FetchProperties(blacklist);
		}
	} // OcaDynamicsDetector
	
	/// <summary>
	/// Proxy for the curve class, with six level-4 properties; lower levels are handled by
	/// OcaActuatorBase.
	/// </summary>
	public class OcaDynamicsCurveBase : OcaActuatorBase
	{

		public OcaDynamicsCurveBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) {}


		// GetNSegments

		public async Task<object> TryGetNSegments()
		{
			Parameters parameters = default(Parameters);
			// (4,1) reads the segment count with its minimum and maximum, each one byte.
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 1), parameters);
			if (response.status != OcaStatus.OK)
				return response.status;
			parameters = response.parameters;
			uint offset = 0;
			byte count = parameters.count;
			byte _NSegments = 0;
			byte _MinNSegments = 0;
			byte _MaxNSegments = 0;
			if (count > 3)
				count = 3;
			// Same clamped, in-order decoding. For example, a count of 2 fills NSegments and
			// MinNSegments and leaves MaxNSegments at 0.
			if (count != 0)
			{
				offset = OCP1.DecodeUInt8(parameters.data, offset, out _NSegments);
				if (count != 1)
				{
					offset = OCP1.DecodeUInt8(parameters.data, offset, out _MinNSegments);
					if (count != 2)
						offset = OCP1.DecodeUInt8(parameters.data, offset, out _MaxNSegments);
				}
			}

			// The three bytes are returned with the clamped count.
			return new Arguments<byte ,byte ,byte>(count, _NSegments, _MinNSegments, _MaxNSegments);
		}

		public async Task<Arguments<byte ,byte ,byte>> GetNSegments()
		{
			object result = await TryGetNSegments();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (Arguments<byte ,byte ,byte>)result;
		}

		// SetNSegments
	
		public async Task<OcaStatus> TrySetNSegments(byte Slope)
		{
			// The byte passed as Slope is the only argument sent to (4,2), encoded in one byte.
			Parameters parameters;
			byte[] data = new byte[0 + 1];
			uint _offset = 0;
			_offset = OCP1.EncodeUInt8(data, _offset, Slope);
			parameters = new Parameters(1, data);
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 2), parameters)).status;
		}
	
		public async Task SetNSegments(byte Slope)
		{
			OcaStatus status = await TrySetNSegments(Slope);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}

		// GetThreshold

		public async Task<object> TryGetThreshold()
		{
			Parameters parameters = default(Parameters);
			// (4,3) reads the threshold. The current value is an array of OcaDBr, while minimum
			// and maximum are plain floats.
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 3), parameters);
			if (response.status != OcaStatus.OK)
				return response.status;
			parameters = response.parameters;
			uint offset = 0;
			byte count = parameters.count;
			OcaDBr[] _Threshold = null;
			float _MinThreshold = 0;
			float _MaxThreshold = 0;
			if (count > 3)
				count = 3;
			if (count != 0)
			{
				// The first value is a whole array decoded element by element with
				// OcaDBr.OCP1Decode; with a count of 0 it stays null.
				offset = OCP1.DecodeArray<OcaDBr>(parameters.data, offset, out _Threshold, OcaDBr.OCP1Decode);
				if (count != 1)
				{
					offset = OCP1.DecodeSingle(parameters.data, offset, out _MinThreshold);
					if (count != 2)
						offset = OCP1.DecodeSingle(parameters.data, offset, out _MaxThreshold);
				}
			}

			// Callers must check the count before relying on the array or either float.
			return new Arguments<OcaDBr[] ,float ,float>(count, _Threshold, _MinThreshold, _MaxThreshold);
		}

		public async Task<Arguments<OcaDBr[] ,float ,float>> GetThreshold()
		{
			object result = await TryGetThreshold();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (Arguments<OcaDBr[] ,float ,float>)result;
		}

		// SetThreshold
	
		public async Task<OcaStatus> TrySetThreshold(OcaDBr[] Threshold)
		{
			Parameters parameters;
			// The size is 2 bytes ahead of the elements plus 8 per OcaDBr; for example, 3
			// thresholds need 2 + 24 = 26 bytes. A null array throws at .Length before anything is
			// sent.
			byte[] data = new byte[0 + (2 + Threshold.Length * 8)];
			uint _offset = 0;
			_offset = OCP1.EncodeArray<OcaDBr>(data, _offset, Threshold, OcaDBr.OCP1Encoder);
			parameters = new Parameters(1, data);
			// (4,4) writes the threshold array.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 4), parameters)).status;
		}
	
		public async Task SetThreshold(OcaDBr[] Threshold)
		{
			OcaStatus status = await TrySetThreshold(Threshold);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}

		// GetSlope

		public async Task<object> TryGetSlope()
		{
			Parameters parameters = default(Parameters);
			// (4,5) reads the slope, whose value, minimum and maximum are all float arrays.
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 5), parameters);
			if (response.status != OcaStatus.OK)
				return response.status;
			parameters = response.parameters;
			uint offset = 0;
			byte count = parameters.count;
			float[] _slope = null;
			float[] _slope_1 = null;
			float[] _slope_2 = null;
			if (count > 3)
				count = 3;
			if (count != 0)
			{
				// Each array is decoded with DecodeSingle per element. Unreached slots stay null
				// instead of 0, so a short count leaves null arrays in the result.
				offset = OCP1.DecodeArray<float>(parameters.data, offset, out _slope, OCP1.DecodeSingle);
				if (count != 1)
				{
					offset = OCP1.DecodeArray<float>(parameters.data, offset, out _slope_1, OCP1.DecodeSingle);
					if (count != 2)
						offset = OCP1.DecodeArray<float>(parameters.data, offset, out _slope_2, OCP1.DecodeSingle);
				}
			}

			return new Arguments<float[] ,float[] ,float[]>(count, _slope, _slope_1, _slope_2);
		}

		public async Task<Arguments<float[] ,float[] ,float[]>> GetSlope()
		{
			object result = await TryGetSlope();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (Arguments<float[] ,float[] ,float[]>)result;
		}

		// SetSlope
	
		public async Task<OcaStatus> TrySetSlope(float[] slope)
		{
			Parameters parameters;
			// 2 bytes plus 4 per float; for example, 4 slopes need 18 bytes, and an empty array
			// still sends 2.
			byte[] data = new byte[0 + (2 + slope.Length * 4)];
			uint _offset = 0;
			_offset = OCP1.EncodeArray<float>(data, _offset, slope, OCP1.EncodeSingle);
			parameters = new Parameters(1, data);
			// (4,6) writes the slope array.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 6), parameters)).status;
		}
	
		public async Task SetSlope(float[] slope)
		{
			OcaStatus status = await TrySetSlope(slope);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}

		// GetKneeParameter

		public async Task<object> TryGetKneeParameter()
		{
			Parameters parameters = default(Parameters);
			// (4,7) reads the knee parameter, decoded exactly like the slope arrays.
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 7), parameters);
			if (response.status != OcaStatus.OK)
				return response.status;
			parameters = response.parameters;
			uint offset = 0;
			byte count = parameters.count;
			float[] _parameter = null;
			float[] _parameter_1 = null;
			float[] _parameter_2 = null;
			if (count > 3)
				count = 3;
			if (count != 0)
			{
				offset = OCP1.DecodeArray<float>(parameters.data, offset, out _parameter, OCP1.DecodeSingle);
				if (count != 1)
				{
					offset = OCP1.DecodeArray<float>(parameters.data, offset, out _parameter_1, OCP1.DecodeSingle);
					if (count != 2)
						offset = OCP1.DecodeArray<float>(parameters.data, offset, out _parameter_2, OCP1.DecodeSingle);
				}
			}

			// Arrays not reached by the count are null.
			return new Arguments<float[] ,float[] ,float[]>(count, _parameter, _parameter_1, _parameter_2);
		}

		public async Task<Arguments<float[] ,float[] ,float[]>> GetKneeParameter()
		{
			object result = await TryGetKneeParameter();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (Arguments<float[] ,float[] ,float[]>)result;
		}

		// SetKneeParameter
	
		public async Task<OcaStatus> TrySetKneeParameter(float[] parameter)
		{
			Parameters parameters;
			// Sized like the slope buffer, at 2 + 4 × length bytes; a null array throws here
			// before any send.
			byte[] data = new byte[0 + (2 + parameter.Length * 4)];
			uint _offset = 0;
			_offset = OCP1.EncodeArray<float>(data, _offset, parameter, OCP1.EncodeSingle);
			parameters = new Parameters(1, data);
			// (4,8) writes the knee parameter array.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 8), parameters)).status;
		}
	
		public async Task SetKneeParameter(float[] parameter)
		{
			OcaStatus status = await TrySetKneeParameter(parameter);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}

		// GetDynamicGainCeiling

		public async Task<object> TryGetDynamicGainCeiling()
		{
			Parameters parameters = default(Parameters);
			// (4,9) reads the gain ceiling as up to three floats.
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 9), parameters);
			if (response.status != OcaStatus.OK)
				return response.status;
			parameters = response.parameters;
			uint offset = 0;
			byte count = parameters.count;
			float _Gain = 0;
			float _Gain_1 = 0;
			float _Gain_2 = 0;
			if (count > 3)
				count = 3;
			if (count != 0)
			{
				offset = OCP1.DecodeSingle(parameters.data, offset, out _Gain);
				if (count != 1)
				{
					offset = OCP1.DecodeSingle(parameters.data, offset, out _Gain_1);
					if (count != 2)
						offset = OCP1.DecodeSingle(parameters.data, offset, out _Gain_2);
				}
			}

			// Count is clamped to 3; unsent values are 0.
			return new Arguments<float ,float ,float>(count, _Gain, _Gain_1, _Gain_2);
		}

		public async Task<Arguments<float ,float ,float>> GetDynamicGainCeiling()
		{
			object result = await TryGetDynamicGainCeiling();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (Arguments<float ,float ,float>)result;
		}

		// SetDynamicGainCeiling
	
		public async Task<OcaStatus> TrySetDynamicGainCeiling(float gain)
		{
			Parameters parameters;
			byte[] data = new byte[0 + 4];
			uint _offset = 0;
			_offset = OCP1.EncodeSingle(data, _offset, gain);
			parameters = new Parameters(1, data);
			// (4,10) writes the gain ceiling.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 10), parameters)).status;
		}
	
		public async Task SetDynamicGainCeiling(float gain)
		{
			OcaStatus status = await TrySetDynamicGainCeiling(gain);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}

		// GetDynamicGainFloor

		public async Task<object> TryGetDynamicGainFloor()
		{
			Parameters parameters = default(Parameters);
			// (4,11) reads the gain floor with the same float decoding as the ceiling.
			Response response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 11), parameters);
			if (response.status != OcaStatus.OK)
				return response.status;
			parameters = response.parameters;
			uint offset = 0;
			byte count = parameters.count;
			float _Gain = 0;
			float _Gain_1 = 0;
			float _Gain_2 = 0;
			if (count > 3)
				count = 3;
			if (count != 0)
			{
				offset = OCP1.DecodeSingle(parameters.data, offset, out _Gain);
				if (count != 1)
				{
					offset = OCP1.DecodeSingle(parameters.data, offset, out _Gain_1);
					if (count != 2)
						offset = OCP1.DecodeSingle(parameters.data, offset, out _Gain_2);
				}
			}

			// Count is clamped to 3; unsent values are 0.
			return new Arguments<float ,float ,float>(count, _Gain, _Gain_1, _Gain_2);
		}

		public async Task<Arguments<float ,float ,float>> GetDynamicGainFloor()
		{
			object result = await TryGetDynamicGainFloor();
			if (result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}
			return (Arguments<float ,float ,float>)result;
		}

		// SetDynamicGainFloor
	
		public async Task<OcaStatus> TrySetDynamicGainFloor(float Gain)
		{
			Parameters parameters;
			byte[] data = new byte[0 + 4];
			uint _offset = 0;
			_offset = OCP1.EncodeSingle(data, _offset, Gain);
			parameters = new Parameters(1, data);
			// (4,12) writes the gain floor.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 12), parameters)).status;
		}
	
		public async Task SetDynamicGainFloor(float Gain)
		{
			OcaStatus status = await TrySetDynamicGainFloor(Gain);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}
		// SetMultiple
	
		public async Task<OcaStatus> TrySetMultiple(OcaBitSet16 Mask, byte nSegments, OcaDBr[] Threshold, float[] Slope, float[] KneeParameter, float DynamicGainFloor, float DynamicGainCeiling)
		{
			Parameters parameters;
			// The buffer is the sum of each field's size. For example, 2 thresholds, 3 slopes and
			// 3 knee values give 2 + 1 + 18 + 14 + 14 + 4 + 4 = 57 bytes. Any null array throws
			// here.
			byte[] data = new byte[0 + 2 + 1 + (2 + Threshold.Length * 8) + (2 + Slope.Length * 4) + (2 + KneeParameter.Length * 4) + 4 + 4];
			uint _offset = 0;
			// The write order is mask, segment count, threshold, slope, knee, floor, ceiling.
			// Floor precedes ceiling, as with property indexes 5 and 6, even though their getters
			// are (4,11) and (4,9).
			_offset = OCP1.EncodeBitSet16<OcaBitSet16>(data, _offset, Mask);
			_offset = OCP1.EncodeUInt8(data, _offset, nSegments);
			_offset = OCP1.EncodeArray<OcaDBr>(data, _offset, Threshold, OcaDBr.OCP1Encoder);
			_offset = OCP1.EncodeArray<float>(data, _offset, Slope, OCP1.EncodeSingle);
			_offset = OCP1.EncodeArray<float>(data, _offset, KneeParameter, OCP1.EncodeSingle);
			_offset = OCP1.EncodeSingle(data, _offset, DynamicGainFloor);
			_offset = OCP1.EncodeSingle(data, _offset, DynamicGainCeiling);
			// Seven parameters are declared, one for the mask and six values.
			parameters = new Parameters(7, data);
			// (4,13) is the combined setter for the curve.
			return (await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 13), parameters)).status;
		}
	
		public async Task SetMultiple(OcaBitSet16 Mask, byte nSegments, OcaDBr[] Threshold, float[] Slope, float[] KneeParameter, float DynamicGainFloor, float DynamicGainCeiling)
		{
			OcaStatus status = await TrySetMultiple(Mask, nSegments, Threshold, Slope, KneeParameter, DynamicGainFloor, DynamicGainCeiling);
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}
		/// <summary>
		/// Base names followed by the six curve names, in property index order 1 to 6.
		/// </summary>
		public new static List<string> OcaPropertyNames()
		{
			List<string> ret = OcaActuatorBase.OcaPropertyNames();
			ret.Add("NSegments");
			ret.Add("Threshold");
			ret.Add("Slope");
			ret.Add("KneeParameter");
			ret.Add("DynamicGainFloor");
			ret.Add("DynamicGainCeiling");
			return ret;
		}
		/// <summary>
		/// Same level dispatch as the detector. For example, (4,6) gives "DynamicGainCeiling" and
		/// (4,7) gives null.
		/// </summary>
		public override string? GetOcaPropertyName(OcaPropertyID id)
		{
			if (id.DefLevel > 4)
				return (null);
			if (id.DefLevel < 4)
				return (base.GetOcaPropertyName(id));
			if (id.PropertyIndex == 1)
				return ("NSegments");
			if (id.PropertyIndex == 2)
				return ("Threshold");
			if (id.PropertyIndex == 3)
				return ("Slope");
			if (id.PropertyIndex == 4)
				return ("KneeParameter");
			if (id.PropertyIndex == 5)
				return ("DynamicGainFloor");
			if (id.PropertyIndex == 6)
				return ("DynamicGainCeiling");
			return (null);
		}
		/// <summary>
		/// Unlisted names fall through to the base lookup.
		/// </summary>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch (name)
			{
				case "NSegments": return (new OcaPropertyID(4, 1));
				case "Threshold": return (new OcaPropertyID(4, 2));
				case "Slope": return (new OcaPropertyID(4, 3));
				case "KneeParameter": return (new OcaPropertyID(4, 4));
				case "DynamicGainFloor": return (new OcaPropertyID(4, 5));
				case "DynamicGainCeiling": return (new OcaPropertyID(4, 6));
				default: return (base.GetOcaPropertyID(name));
			}
		}
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}
		/// <summary>
		/// Probes each property through its getter. Indexes 1–4 use methods 1, 3, 5 and 7, while
		/// index 5 (floor) probes (4,11) and index 6 (ceiling) probes (4,9), the same methods used
		/// by the getters above.
		/// </summary>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if (id.DefLevel > 4)
				return (false);
			if (id.DefLevel < 4)
				return (await base.PropertyExists(id));
			Response response;
			Parameters dummy = default(Parameters);
			if (id.PropertyIndex == 1)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), dummy);
			else if (id.PropertyIndex == 2)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 3), dummy);
			else if (id.PropertyIndex == 3)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 5), dummy);
			else if (id.PropertyIndex == 4)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 7), dummy);
			else if (id.PropertyIndex == 5)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 11), dummy);
			else if (id.PropertyIndex == 6)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 9), dummy);
			else return (false);
			// OK means present and NotImplemented means absent; any other status throws.
			if (response.status == OcaStatus.OK)
				return (true);
			if (response.status == OcaStatus.NotImplemented)
				return (false);
			throw new CommandError(response.status);
		}
		/// <summary>
		/// Hides the inherited class identification statics, as in the detector base.
		/// </summary>
		public static new readonly ushort[] ClassID = { 1, 1, 1, 16 };
		public static new readonly ushort ClassVersion = 2;
	}
	
	/// <summary>
	/// Same IRemoteObject wiring as OcaDynamics, typed for the curve.
	/// </summary>
	public class OcaDynamicsCurve : OcaDynamicsCurveBase , IRemoteObject
	{
		public OcaDynamicsCurveProperties CreateProperties()
		{
			return new OcaDynamicsCurveProperties(this);
		}
		public OcaDynamicsCurve(Device device, uint ObjectNumber) : base(device, ObjectNumber) {}
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return CreateProperties();
		}
		/// <summary>
		/// Returns the curve properties object only after all synchronization tasks finish.
		/// </summary>
		public async Task<OcaDynamicsCurveProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var ret = CreateProperties();
			await Task.WhenAll(ret.SynchronizeAllProperties(blacklist));
			return ret;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await FetchProperties(blacklist);
		}
	} // OcaDynamicsCurve
}
