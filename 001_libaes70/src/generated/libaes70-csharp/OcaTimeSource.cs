/*
 * Controller-side proxy for a remote time source object. Each getter sends a level-3 method call
 * with no arguments to ObjectNumber through device.SendCommandRrq and decodes one value from
 * offset 0 of the reply. Each setter encodes one value into a buffer sized for it and returns only
 * the reply status. Try variants return a non-OK OcaStatus as a value, and the plain variants
 * throw CommandError instead. Getter and setter method indices alternate, so property index and
 * method index differ; the name lookups and PropertyExists handle that mapping. OcaTimeSource adds
 * a properties object that can be created and filled from the device.
 */
namespace ZalvaLix.AES70.Controller
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	

	public class OcaTimeSourceBase : OcaAgentBase
	{
		

		/// <summary>
		/// A class identifier with three levels, matching definition level 3 in every method and
		/// property ID below.
		/// </summary>
		public static readonly ushort[] ClassID = { 1, 2, 16 };
		public static readonly ushort ClassVersion = 1;
		


		public OcaTimeSourceBase(Device device, uint ObjectNumber)
			: base(device, ObjectNumber)
		{
		}
		/// <summary>
		/// There is no setter for availability, so this property can only be read.
		/// </summary>
		public async Task<object> TryGetAvailability()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			OcaTimeSourceAvailability Availability;
			EncodersOcaTimeSourceAvailability.OCP1Decode(response.parameters.data, 0, out Availability);
			return Availability;			
		}

		public async Task<OcaTimeSourceAvailability> GetAvailability()
		{
			object retval = await TryGetAvailability();
			// Try methods return a status only when it is not OK, so this check throws whenever a
			// status comes back.
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (OcaTimeSourceAvailability)retval;
		}

		public async Task<object> TryGetProtocol()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			OcaTimeProtocol Protocol;
			EncodersOcaTimeProtocol.OCP1Decode(response.parameters.data, 0, out Protocol);
			return Protocol;			
		}

		public async Task<OcaTimeProtocol> GetProtocol()
		{
			object retval = await TryGetProtocol();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (OcaTimeProtocol)retval;
		}
		/// <summary>
		/// One byte is reserved for the encoded protocol value.
		/// </summary>
		public async Task<OcaStatus> TrySetProtocol(OcaTimeProtocol Protocol) 
		{
			Parameters parameters;
			var data = new byte[0 + 1];
			uint idx = 0;
			idx = EncodersOcaTimeProtocol.OCP1Encode(data, idx, Protocol);
			parameters = new Parameters(1, data);
			return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters)).status;
		}

		public async Task SetProtocol(OcaTimeProtocol Protocol) 
		{
			OcaStatus retval = await TrySetProtocol(Protocol);
			if (retval != OcaStatus.OK) throw new CommandError(retval);
		}

		/// <summary>
		/// The Parameters type is written with its full namespace because the local string named
		/// Parameters, whose scope covers the whole method, would otherwise hide the type name.
		/// </summary>
		public async Task<object> TryGetParameters()
		{
			Response response;
			ZalvaLix.AES70.Controller.Parameters parameters;
			parameters = new ZalvaLix.AES70.Controller.Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			string Parameters;
			OCP1.DecodeString(response.parameters.data, 0,  out Parameters);
			return Parameters;			
		}

		public async Task<string> GetParameters()
		{
			object retval = await TryGetParameters();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (string)retval;
		}
		/// <summary>
		/// The argument named Parameters hides the type here too. The buffer is sized by
		/// EncodedLengthString so the encoded string fills it from idx 0.
		/// </summary>
		public async Task<OcaStatus> TrySetParameters(string Parameters) 
		{
			ZalvaLix.AES70.Controller.Parameters parameters;
			var data = new byte[0 + OCP1.EncodedLengthString(Parameters)];
			uint idx = 0;
			idx = OCP1.EncodeString(data, idx, Parameters);
			parameters = new ZalvaLix.AES70.Controller.Parameters(1, data);
			return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parameters)).status;
		}

		public async Task SetParameters(string Parameters) 
		{
			OcaStatus retval = await TrySetParameters(Parameters);
			if (retval != OcaStatus.OK) throw new CommandError(retval);
		}

		public async Task<object> TryGetReferenceType()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			OcaTimeReferenceType ReferenceType;
			EncodersOcaTimeReferenceType.OCP1Decode(response.parameters.data, 0, out ReferenceType);
			return ReferenceType;			
		}

		public async Task<OcaTimeReferenceType> GetReferenceType()
		{
			object retval = await TryGetReferenceType();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (OcaTimeReferenceType)retval;
		}
		public async Task<OcaStatus> TrySetReferenceType(OcaTimeReferenceType ReferenceType) 
		{
			Parameters parameters;
			// One byte is reserved for the encoded reference type.
			var data = new byte[0 + 1];
			uint idx = 0;
			idx = EncodersOcaTimeReferenceType.OCP1Encode(data, idx, ReferenceType);
			parameters = new Parameters(1, data);
			return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parameters)).status;
		}

		public async Task SetReferenceType(OcaTimeReferenceType ReferenceType) 
		{
			OcaStatus retval = await TrySetReferenceType(ReferenceType);
			if (retval != OcaStatus.OK) throw new CommandError(retval);
		}

		public async Task<object> TryGetReferenceID()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			string ID;
			OCP1.DecodeString(response.parameters.data, 0,  out ID);
			return ID;			
		}

		public async Task<string> GetReferenceID()
		{
			object retval = await TryGetReferenceID();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (string)retval;
		}
		/// <summary>
		/// Same pattern as TrySetParameters: the buffer length comes from the string's encoded
		/// length and the parameter count is 1.
		/// </summary>
		public async Task<OcaStatus> TrySetReferenceID(string ID) 
		{
			Parameters parameters;
			var data = new byte[0 + OCP1.EncodedLengthString(ID)];
			uint idx = 0;
			idx = OCP1.EncodeString(data, idx, ID);
			parameters = new Parameters(1, data);
			return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), parameters)).status;
		}

		public async Task SetReferenceID(string ID) 
		{
			OcaStatus retval = await TrySetReferenceID(ID);
			if (retval != OcaStatus.OK) throw new CommandError(retval);
		}

		/// <summary>
		/// Sync status is read-only; it uses method (3, 10) and has no setter.
		/// </summary>
		public async Task<object> TryGetSyncStatus()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			OcaTimeSourceSyncStatus SyncStatus;
			EncodersOcaTimeSourceSyncStatus.OCP1Decode(response.parameters.data, 0, out SyncStatus);
			return SyncStatus;			
		}

		public async Task<OcaTimeSourceSyncStatus> GetSyncStatus()
		{
			object retval = await TryGetSyncStatus();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (OcaTimeSourceSyncStatus)retval;
		}

		/// <summary>
		/// Sends no arguments and reads no payload. A non-OK status is returned unchanged, and
		/// otherwise the result is OK.
		/// </summary>
		public async Task<OcaStatus> TryReset()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			return OcaStatus.OK;			
		}

		public async Task Reset() 
		{
			OcaStatus retval = await TryReset();
			if (retval != OcaStatus.OK) throw new CommandError(retval);
		}

		/// <summary>
		/// Hides the base static list and appends six names in property-index order, so position in
		/// the list after the base names matches property indices 1 to 6.
		/// </summary>
		public new static List<string> OcaPropertyNames()
		{
			var l = OcaAgentBase.OcaPropertyNames();
			l.Add("Availability");
			l.Add("Protocol");
			l.Add("Parameters");
			l.Add("ReferenceType");
			l.Add("ReferenceID");
			l.Add("SyncStatus");

			return l;
		}

		/// <summary>
		/// At level 3, indices 1 to 6 map to names; a higher level or an unknown index gives null,
		/// and lower levels go to the base class.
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
					return "Protocol";
				if (id.PropertyIndex == 3)
					return "Parameters";
				if (id.PropertyIndex == 4)
					return "ReferenceType";
				if (id.PropertyIndex == 5)
					return "ReferenceID";
				if (id.PropertyIndex == 6)
					return "SyncStatus";
			}
			return null;
		}

		/// <summary>
		/// Reverse of GetOcaPropertyName for level 3; names it does not know are looked up in the
		/// base class.
		/// </summary>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch (name)
			{
				case "Availability":
					return new OcaPropertyID(3, 1);
				case "Protocol":
					return new OcaPropertyID(3, 2);
				case "Parameters":
					return new OcaPropertyID(3, 3);
				case "ReferenceType":
					return new OcaPropertyID(3, 4);
				case "ReferenceID":
					return new OcaPropertyID(3, 5);
				case "SyncStatus":
					return new OcaPropertyID(3, 6);
			}

			return base.GetOcaPropertyID(name);
		}

		/// <summary>
		/// Sends the instance call to this class's static list so a base reference still sees these
		/// names.
		/// </summary>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		
		/// <summary>
		/// Checks each property through its getter. Setters sit between the getters, so the method
		/// index grows faster than the property index: 1→(3,1), 2→(3,2), 3→(3,4), 4→(3,6), 5→(3,8),
		/// 6→(3,10). Example: ReferenceID is index 5, so it sends (3,8), the same call
		/// TryGetReferenceID makes. OK returns true, NotImplemented returns false, other statuses
		/// throw, and other indices return false.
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
			if (id.PropertyIndex == 2)
			{
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), parameters);
			}
			else 
			if (id.PropertyIndex == 3)
			{
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), parameters);
			}
			else 
			if (id.PropertyIndex == 4)
			{
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), parameters);
			}
			else 
			if (id.PropertyIndex == 5)
			{
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), parameters);
			}
			else 
			if (id.PropertyIndex == 6)
			{
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), parameters);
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

	public class OcaTimeSource : OcaTimeSourceBase, IRemoteObject
	{
		/// <summary>
		/// Explicit interface member that forwards to the typed CreateProperties.
		/// </summary>
		ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();
		public OcaTimeSourceProperties CreateProperties() => new OcaTimeSourceProperties(this);

		public OcaTimeSource(Device device, uint ObjectNumber) : base(device, ObjectNumber) 
		{
		}
		
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist);
		
		/// <summary>
		/// Builds a new properties object and waits for every task from SynchronizeAllProperties,
		/// passing the blacklist through, before returning the object.
		/// </summary>
		public async Task<OcaTimeSourceProperties> FetchProperties(HashSet<string> blacklist = null)
		{
			var props = CreateProperties();
			await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
			return props;
		}
	}
}
