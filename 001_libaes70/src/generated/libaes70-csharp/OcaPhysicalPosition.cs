/*
 * Controller-side proxy for a remote physical position object, using the same request and reply
 * pattern. Each getter sends a level-3 method call with no arguments and decodes the reply from
 * offset 0, while the single setter encodes one descriptor into a fixed-size buffer. Try variants
 * return a non-OK OcaStatus as a value, and the plain variants throw CommandError instead. Name
 * lookups, ID lookups and PropertyExists cover three level-3 properties, and OcaPhysicalPosition
 * adds a properties object that can be filled from the device in one call.
 */
namespace ZalvaLix.AES70.Controller
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	

	public class OcaPhysicalPositionBase : OcaAgentBase
	{
		

		/// <summary>
		/// A class identifier with three levels, matching the definition level 3 used in the method
		/// and property IDs below.
		/// </summary>
		public static readonly ushort[] ClassID = { 1, 2, 17 };
		public static readonly ushort ClassVersion = 1;
		


		public OcaPhysicalPositionBase(Device device, uint ObjectNumber)
			: base(device, ObjectNumber)
		{
		}
		/// <summary>
		/// There is only a getter for the coordinate system, through method (3, 1).
		/// </summary>
		public async Task<object> TryGetCoordinateSystem()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			OcaPositionCoordinateSystem CoordinateSystem;
			EncodersOcaPositionCoordinateSystem.OCP1Decode(response.parameters.data, 0, out CoordinateSystem);
			return CoordinateSystem;			
		}

		public async Task<OcaPositionCoordinateSystem> GetCoordinateSystem()
		{
			object retval = await TryGetCoordinateSystem();
			// A status reaches this check only when it is not OK, so it always throws; otherwise
			// the boxed value is cast back.
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (OcaPositionCoordinateSystem)retval;
		}

		/// <summary>
		/// The flags are decoded as a 16-bit bit set starting at the beginning of the payload.
		/// </summary>
		public async Task<object> TryGetPositionDescriptorFieldFlags()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			OcaBitSet16 Flags;
			OCP1.DecodeBitSet16(response.parameters.data, 0,  out Flags);
			return Flags;			
		}

		public async Task<OcaBitSet16> GetPositionDescriptorFieldFlags()
		{
			object retval = await TryGetPositionDescriptorFieldFlags();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (OcaBitSet16)retval;
		}

		/// <summary>
		/// Decodes up to three descriptors in wire order, each starting where the previous decode
		/// ended, with count capped at 3. Example: count 2 fills PositionDescriptor and
		/// CircularizeRadiusDescriptor, leaves DelayRampDescriptor at its default, and returns
		/// Arguments with count 2.
		/// </summary>
		public async Task<object> TryGetPositionDescriptor()
		{
			Response response;
			Parameters parameters;
			parameters = new Parameters();
			response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters);
			if (response.status != OcaStatus.OK) return response.status;
			parameters = response.parameters;
			uint idx = 0;
			var count = parameters.count;
			OcaPositionDescriptor PositionDescriptor = default;
			OcaPositionDescriptor CircularizeRadiusDescriptor = default;
			OcaPositionDescriptor DelayRampDescriptor = default;
			if (count > 3)
			    count = 3;
			if (count >0)
			{
			    idx = OcaPositionDescriptor.OCP1Decode(parameters.data, idx, out PositionDescriptor);
			    if (count >1)
			    {
			        idx = OcaPositionDescriptor.OCP1Decode(parameters.data, idx, out CircularizeRadiusDescriptor);
			        if (count >2)
			        {
			            idx = OcaPositionDescriptor.OCP1Decode(parameters.data, idx, out DelayRampDescriptor);
			        }
			    }
			}
			return new Arguments<OcaPositionDescriptor, OcaPositionDescriptor, OcaPositionDescriptor>(count, PositionDescriptor, CircularizeRadiusDescriptor, DelayRampDescriptor);			
		}

		public async Task<Arguments<OcaPositionDescriptor, OcaPositionDescriptor, OcaPositionDescriptor>> GetPositionDescriptor()
		{
			object retval = await TryGetPositionDescriptor();
			if (retval is OcaStatus s) if (s != OcaStatus.OK) throw new CommandError(s);
			return (Arguments<OcaPositionDescriptor, OcaPositionDescriptor, OcaPositionDescriptor>) retval;
		}
		/// <summary>
		/// Sends one descriptor with a parameter count of 1 in a 27-byte buffer. The other two
		/// descriptors the getter reads are not part of this call.
		/// </summary>
		public async Task<OcaStatus> TrySetPositionDescriptor(OcaPositionDescriptor PositionDescriptor) 
		{
			Parameters parameters;
			var data = new byte[0 + 27];
			uint idx = 0;
			idx = PositionDescriptor.OCP1Encode(data, idx);
			parameters = new Parameters(1, data);
			return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), parameters)).status;
		}

		public async Task SetPositionDescriptor(OcaPositionDescriptor PositionDescriptor) 
		{
			OcaStatus retval = await TrySetPositionDescriptor(PositionDescriptor);
			if (retval != OcaStatus.OK) throw new CommandError(retval);
		}

		/// <summary>
		/// Hides the base static list and appends the three names in property-index order.
		/// </summary>
		public new static List<string> OcaPropertyNames()
		{
			var l = OcaAgentBase.OcaPropertyNames();
			l.Add("CoordinateSystem");
			l.Add("PositionDescriptorFieldFlags");
			l.Add("PositionDescriptor");

			return l;
		}

		/// <summary>
		/// At level 3, indices 1 to 3 map to names; a higher level or an unknown index gives null,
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
					return "CoordinateSystem";
				if (id.PropertyIndex == 2)
					return "PositionDescriptorFieldFlags";
				if (id.PropertyIndex == 3)
					return "PositionDescriptor";
			}
			return null;
		}

		/// <summary>
		/// Unknown names fall through to the base class, so agent-level properties still resolve.
		/// </summary>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch (name)
			{
				case "CoordinateSystem":
					return new OcaPropertyID(3, 1);
				case "PositionDescriptorFieldFlags":
					return new OcaPropertyID(3, 2);
				case "PositionDescriptor":
					return new OcaPropertyID(3, 3);
			}

			return base.GetOcaPropertyID(name);
		}

		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		
		/// <summary>
		/// Checks each level-3 property through its getter, where index n uses method (3, n). OK
		/// means the property exists, NotImplemented means it does not, and any other status throws
		/// CommandError. Indices outside 1 to 3 return false without sending a request.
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
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters);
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

	public class OcaPhysicalPosition : OcaPhysicalPositionBase, IRemoteObject
	{
		ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();
		public OcaPhysicalPositionProperties CreateProperties() => new OcaPhysicalPositionProperties(this);

		public OcaPhysicalPosition(Device device, uint ObjectNumber) : base(device, ObjectNumber) 
		{
		}
		
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist);
		
		/// <summary>
		/// Builds a new properties object and waits for all of its synchronization tasks, passing
		/// the blacklist through.
		/// </summary>
		public async Task<OcaPhysicalPositionProperties> FetchProperties(HashSet<string> blacklist = null)
		{
			var props = CreateProperties();
			await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
			return props;
		}
	}
}
