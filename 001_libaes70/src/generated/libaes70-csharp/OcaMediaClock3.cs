/*
 * Controller-side proxy for a remote media clock object. Each call encodes OCP1 parameters and
 * sends them to ObjectNumber through device.SendCommandRrq using a level-3 method ID, then decodes
 * the reply. Try variants return a non-OK OcaStatus as a plain value, and the plain variants turn
 * that status into a CommandError. The base class also maps property names to level-3 property IDs
 * and checks that a property exists by calling its getter. The derived class adds a way to create
 * a properties object and fill it in one call.
 */
namespace ZalvaLix.AES70.Controller
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	

	public class OcaMediaClock3Base : OcaAgentBase
	{
		

		/// <summary>
		/// This class identifier has three levels, which matches the definition level 3 used in
		/// every method and property ID below.
		/// </summary>
		public static readonly ushort[] ClassID = { 1, 2, 15 };
		public static readonly ushort ClassVersion = 1;
		


		public OcaMediaClock3Base(Device device, uint ObjectNumber)
			: base(device, ObjectNumber)
		{
		}
		/// <summary>
		/// Returns object so that one result can hold either the decoded availability or the
		/// failing OcaStatus. The payload is decoded from offset 0.
		/// </summary>
		public async Task<object> TryGetAvailability()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			OcaMediaClockAvailability Availability;
			EncodersOcaMediaClockAvailability.OCP1Decode(response.parameters.data, 0, out Availability);
			return Availability;			
		}

		public async Task<OcaMediaClockAvailability> GetAvailability()
		{
			object retval = await TryGetAvailability();
			// Try returns an OcaStatus only when it is not OK, so a status here always throws.
			// Otherwise the cast below unboxes the decoded value.
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (OcaMediaClockAvailability)retval;
		}
		public async Task<OcaStatus> TrySetAvailability(OcaMediaClockAvailability Availability) 
		{
			Parameters parameters;
			var data = new byte[0 + 1];
			uint idx = 0;
			idx = EncodersOcaMediaClockAvailability.OCP1Encode(data, idx, Availability);
			parameters = new Parameters(1, data);
			return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), parameters)).status;
		}

		public async Task SetAvailability(OcaMediaClockAvailability Availability) 
		{
			OcaStatus retval = await TrySetAvailability(Availability);
			if (retval != OcaStatus.OK) throw new CommandError(retval);
		}

		/// <summary>
		/// A reply may hold fewer or more than the two values this method knows about.
		/// parameters.count decides how many are decoded, and it is capped at 2 so extra trailing
		/// values are ignored.
		/// </summary>
		public async Task<object> TryGetCurrentRate()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			parameters = response.parameters;
			uint idx = 0;
			var count = parameters.count;
			OcaMediaClockRate Rate = default;
			uint TimeSourceONo = default;
			if (count > 2)
			    count = 2;
			// Example: with count 1, only Rate is decoded and TimeSourceONo stays 0. With count 5,
			// the count is clamped to 2 and both values are read in wire order, with idx carrying
			// the offset past Rate.
			if (count >0)
			{
			    idx = OcaMediaClockRate.OCP1Decode(parameters.data, idx, out Rate);
			    if (count >1)
			    {
			        idx = OCP1.DecodeUInt32(parameters.data, idx, out TimeSourceONo);
			    }
			}
			// The clamped count travels with the values so callers can tell which ones were
			// present.
			return new Arguments<OcaMediaClockRate, uint>(count, Rate, TimeSourceONo);			
		}

		public async Task<Arguments<OcaMediaClockRate, uint>> GetCurrentRate()
		{
			object retval = await TryGetCurrentRate();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (Arguments<OcaMediaClockRate, uint>) retval;
		}
		public async Task<OcaStatus> TrySetCurrentRate(OcaMediaClockRate Rate, uint TimeSourceONo) 
		{
			Parameters parameters;
			// The buffer has 16 bytes for the encoded rate followed by 4 for the 32-bit object
			// number. The two encode calls below must keep that order.
			var data = new byte[0 + 16 + 4];
			uint idx = 0;
			idx = Rate.OCP1Encode(data, idx);
			idx = OCP1.EncodeUInt32(data, idx, TimeSourceONo);
			parameters = new Parameters(2, data);
			return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), parameters)).status;
		}

		public async Task SetCurrentRate(OcaMediaClockRate Rate, uint TimeSourceONo) 
		{
			OcaStatus retval = await TrySetCurrentRate(Rate, TimeSourceONo);
			if (retval != OcaStatus.OK) throw new CommandError(retval);
		}

		public async Task<object> TryGetOffset()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			OcaTimePTP Offset;
			OcaTimePTP.OCP1Decode(response.parameters.data, 0, out Offset);
			return Offset;			
		}

		public async Task<OcaTimePTP> GetOffset()
		{
			object retval = await TryGetOffset();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (OcaTimePTP)retval;
		}
		public async Task<OcaStatus> TrySetOffset(OcaTimePTP Offset) 
		{
			Parameters parameters;
			var data = new byte[0 + 13];
			uint idx = 0;
			idx = Offset.OCP1Encode(data, idx);
			parameters = new Parameters(1, data);
			return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), parameters)).status;
		}

		public async Task SetOffset(OcaTimePTP Offset) 
		{
			OcaStatus retval = await TrySetOffset(Offset);
			if (retval != OcaStatus.OK) throw new CommandError(retval);
		}

		public async Task<object> TryGetSupportedRates()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			Dictionary<uint, OcaMediaClockRate[]> SupportedRates;
			// Decodes a map with 32-bit keys whose values are rate arrays; each value is read by
			// the rate decoder wrapped in DecoderArray.
			OCP1.DecodeMap<uint, OcaMediaClockRate[]>(response.parameters.data, 0,  out SupportedRates, OCP1.DecodeUInt32, OCP1.DecoderArray<OcaMediaClockRate>(OcaMediaClockRate.OCP1Decode));
			return SupportedRates;			
		}

		public async Task<Dictionary<uint, OcaMediaClockRate[]>> GetSupportedRates()
		{
			object retval = await TryGetSupportedRates();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (Dictionary<uint, OcaMediaClockRate[]>)retval;
		}

		/// <summary>
		/// Hides the base static list instead of overriding it, and appends this class's names to
		/// the agent base names.
		/// </summary>
		public new static List<string> OcaPropertyNames()
		{
			var l = OcaAgentBase.OcaPropertyNames();
			l.Add("Availability");
			l.Add("Offset");
			l.Add("CurrentRate");
			l.Add("SupportedRates");

			return l;
		}

		/// <summary>
		/// A DefLevel above 3 names nothing in this class, and below 3 the base class handles it.
		/// At level 3, indices 1 to 5 map to names and any other index gives null.
		/// </summary>
		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			if (id.DefLevel > 3)
				return null;
			else if (id.DefLevel < 3)
				return base.GetOcaPropertyName(id);
			else
			{
				if (id.PropertyIndex == 1)
					return "Availability";
				if (id.PropertyIndex == 2)
					return "TimeSourceONo";
				if (id.PropertyIndex == 3)
					return "Offset";
				if (id.PropertyIndex == 4)
					return "CurrentRate";
				if (id.PropertyIndex == 5)
					return "SupportedRates";
			}
			return null;
		}

		/// <summary>
		/// Reverse of GetOcaPropertyName for level 3; names it does not know fall through to the
		/// base lookup.
		/// </summary>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch (name)
			{
				case "Availability":
					return new OcaPropertyID(3, 1);
				case "TimeSourceONo":
					return new OcaPropertyID(3, 2);
				case "Offset":
					return new OcaPropertyID(3, 3);
				case "CurrentRate":
					return new OcaPropertyID(3, 4);
				case "SupportedRates":
					return new OcaPropertyID(3, 5);
			}

			return base.GetOcaPropertyID(name);
		}

		/// <summary>
		/// Sends the instance call to this class's static list, so a caller holding a base
		/// reference still gets these names.
		/// </summary>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		
		/// <summary>
		/// Calls the property's getter with no arguments: OK returns true, NotImplemented returns
		/// false, and any other status throws CommandError. Only indices 1, 3, 4 and 5 are checked,
		/// and any other level-3 index returns false without a request. Example: index 4
		/// (CurrentRate) sends method (3, 3), the same call TryGetCurrentRate makes.
		/// </summary>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if (id.DefLevel > 3)
				return false;
			else if (id.DefLevel < 3)
				return await base.PropertyExists(id);
			var parameters = new Parameters();
			Response response;
			if (id.PropertyIndex == 1)
			{
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parameters);
			}
			else 
			if (id.PropertyIndex == 3)
			{
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parameters);
			}
			else 
			if (id.PropertyIndex == 4)
			{
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters);
			}
			else 
			if (id.PropertyIndex == 5)
			{
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parameters);
			}

			else 
				return false;


			if (response.status == OcaStatus.OK)
				return true;
			else if (response.status == OcaStatus.NotImplemented)
				return false;
			else
				throw new CommandError(response.status);

		}
	}

	public class OcaMediaClock3 : OcaMediaClock3Base, IRemoteObject
	{
		/// <summary>
		/// Explicit interface member that forwards to the typed CreateProperties.
		/// </summary>
		ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();
		public OcaMediaClock3Properties CreateProperties() => new OcaMediaClock3Properties(this);

		public OcaMediaClock3(Device device, uint ObjectNumber) : base(device, ObjectNumber) 
		{
		}
		
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist);
		
		/// <summary>
		/// Builds a new properties object bound to this proxy, then waits for every task from
		/// SynchronizeAllProperties, passing the blacklist through, before returning it.
		/// </summary>
		public async Task<OcaMediaClock3Properties> FetchProperties(HashSet<string> blacklist = null)
		{
			var props = CreateProperties();
			await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
			return props;
		}
	}
}
