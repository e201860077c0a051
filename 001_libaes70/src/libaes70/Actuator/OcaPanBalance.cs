/*
 * Exposes two Single-valued properties of a remote object, Position and MidpointGain, as async
 * calls. Position is read with method 4.1 and written with 4.2; MidpointGain is read with 4.3 and
 * written with 4.4. Each getter decodes up to three Single values from the reply, and each setter
 * sends one four-byte Single. Try methods return the failure status, and the plain methods throw a
 * CommandError on it. Lookups map property indexes 1 and 2 at definition level 4 to these names
 * and send lower levels to OcaActuatorBase. OcaPanBalance adds creation and fetching of a
 * properties object.
 */
using ZalvaLix.AES70;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;



namespace ZalvaLix.AES70.Controller {
	public class OcaPanBalanceBase: OcaActuatorBase {
        public OcaPanBalanceBase(Device device, uint ObjectNumber): base(device, ObjectNumber) {}

        /// <summary>Returns the current pan/balance position of this device as up to three decoded values, or the command status on failure</summary>
        public async Task<object> TryGetPosition() {
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 1)
			);
			// A failure status is returned as is. Only a successful reply reaches the decoding
			// below.
			if(response.status != OcaStatus.OK) return response.status;

			var parameters = response.parameters;
			// Decoding walks the buffer from the start, and each DecodeSingle returns the offset
			// of the next value.
			var offset = 0U;

			var numArgs = parameters.count;

			Single Position = 0.0f;
			Single Arg2 = 0.0f;
			Single Arg3 = 0.0f;

			//Limit to only NumArgs expected, default if not available
			if (numArgs > 3) numArgs = 3;
			// With a count of 0 the tuple holds three 0.0f values and a count of 0.
			if (numArgs == 0) return new Arguments<Single, Single, Single>(numArgs, Position, Arg2, Arg3);

			offset = OCP1.DecodeSingle(parameters.data, offset, out Position);

			// Example: a count of 2 reads Position, then Arg2 four bytes later, and returns at the
			// next check with Arg3 left at 0.0f.
			if (numArgs == 1) return new Arguments<Single, Single, Single>(numArgs, Position, Arg2, Arg3);
			offset = OCP1.DecodeSingle(parameters.data, offset, out Arg2);

			if (numArgs == 2) return new Arguments<Single, Single, Single>(numArgs, Position, Arg2, Arg3);
			offset = OCP1.DecodeSingle(parameters.data, offset, out Arg3);

			return new Arguments<Single, Single, Single>(numArgs, Position, Arg2, Arg3);
        }

        /// <summary>Returns the current pan/balance position of this device; throws CommandError on failure</summary>
        public async Task<Arguments<Single, Single, Single>> GetPosition() {
            var res = await this.TryGetPosition();
            // TryGetPosition yields a status only when it is not OK, so that case throws, and
            // every other result is the decoded tuple.
            if(res is OcaStatus status && status != OcaStatus.OK) throw new CommandError(status);
            return (Arguments<Single, Single, Single>)res;
        }

        /// <summary>Sends the SetPosition command and returns its status without throwing</summary>
        public async Task<OcaStatus> TrySetPosition(Single Position) {
            var commandArguments = new byte[0 + 4];
			var commandArgumentsOffset = 0U;
			commandArgumentsOffset = OCP1.EncodeSingle(commandArguments, commandArgumentsOffset, Position);
			// Parameters carries the value count, here 1, next to the four bytes that hold the
			// encoded Position.
			var methodArguments = new Parameters (1, commandArguments);
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 2),
				methodArguments
			);
			return response.status;
        }

        /// <summary>Sends the SetPosition command; throws CommandError on failure</summary>
        public async Task SetPosition(Single Position) {
            var result = await this.TrySetPosition(Position);
            if(result != OcaStatus.OK) throw new CommandError(result);
        }

        /// <summary>Returns the current midpoint gain as up to three decoded values, or the command status on failure</summary>
        public async Task<object> TryGetMidpointGain() {
            // Method 4.3, not 4.2, reads the midpoint gain, because 4.2 is the Position setter
            // above. The decoding that follows mirrors TryGetPosition.
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 3)
			);
			if(response.status != OcaStatus.OK) return response.status;

			var parameters = response.parameters;
			var offset = 0U;

			var numArgs = parameters.count;

			Single Gain = 0.0f;
			Single Arg2 = 0.0f;
			Single Arg3 = 0.0f;

			//Limit to only NumArgs expected, default if not available
			if (numArgs > 3) numArgs = 3;
			// An empty reply returns Gain, Arg2 and Arg3 all at 0.0f, with a count of 0.
			if (numArgs == 0) return new Arguments<Single, Single, Single>(numArgs, Gain, Arg2, Arg3);

			// The first Single in the buffer is the midpoint gain; any values after it go into
			// Arg2 and Arg3.
			offset = OCP1.DecodeSingle(parameters.data, offset, out Gain);

			if (numArgs == 1) return new Arguments<Single, Single, Single>(numArgs, Gain, Arg2, Arg3);
			offset = OCP1.DecodeSingle(parameters.data, offset, out Arg2);

			if (numArgs == 2) return new Arguments<Single, Single, Single>(numArgs, Gain, Arg2, Arg3);
			offset = OCP1.DecodeSingle(parameters.data, offset, out Arg3);

			return new Arguments<Single, Single, Single>(numArgs, Gain, Arg2, Arg3);
        }

        /// <summary>Returns the current midpoint gain; throws CommandError on failure</summary>
        public async Task<Arguments<Single, Single, Single>> GetMidpointGain() {
            var res = await this.TryGetMidpointGain();
            if(res is OcaStatus status && status != OcaStatus.OK) throw new CommandError(status);
            return (Arguments<Single, Single, Single>)res;
        }

        /// <summary>Sends the SetMidpointGain command and returns its status without throwing</summary>
        public async Task<OcaStatus> TrySetMidpointGain(Single Gain) {
            var commandArguments = new byte[0 + 4];
			var commandArgumentsOffset = 0U;
			commandArgumentsOffset = OCP1.EncodeSingle(commandArguments, commandArgumentsOffset, Gain);
			var methodArguments = new Parameters (1, commandArguments);
            // Method 4.4 writes the midpoint gain, pairing with getter 4.3.
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 4),
				methodArguments
			);
			return response.status;
        }

        /// <summary>Sends the SetMidpointGain command; throws CommandError on failure</summary>
        public async Task SetMidpointGain(Single Gain) {
            var result = await this.TrySetMidpointGain(Gain);
            if(result != OcaStatus.OK) throw new CommandError(result);
        }
		new public static List<String> OcaPropertyNames() {
			// Extends the actuator base list with the two names of this class, in index order:
			// Position (1), then MidpointGain (2).
			var names = OcaActuatorBase.OcaPropertyNames();
			names.Add("Position");
			names.Add("MidpointGain");
			return names;
		}

		public override string? GetOcaPropertyName(OcaPropertyID id) {
			// ClassID has four entries, so only level 4 is resolved here. Example: (4,2) gives
			// "MidpointGain", (4,3) gives null, (5,1) gives null, and (2,1) goes to the base.
			if(id.DefLevel   > OcaPanBalanceBase.ClassID.Length) return null;
			if(id.DefLevel < OcaPanBalanceBase.ClassID.Length) {
				// Property lookup from inherited class
				return base.GetOcaPropertyName(id);
			} else if(id.PropertyIndex == 1) {
				return "Position";
			} else if(id.PropertyIndex == 2) {
				return "MidpointGain";
			}
			return null;
		}

		/// <summary>
		/// Reverse of GetOcaPropertyName. Names this class does not know fall through to the base,
		/// which may return null.
		/// </summary>
		public override OcaPropertyID? GetOcaPropertyID(string name) {
			switch(name) {
			case "Position":
				return new OcaPropertyID(4, 1);
			case "MidpointGain":
				return new OcaPropertyID(4, 2);
			default:
				return base.GetOcaPropertyID(name);
			}
		}

        override public List<String> GetAllOcaPropertyNames() {
			return OcaPropertyNames();
		}

		/// <summary>
		/// Probes a level-4 property by sending its getter. OK means it exists, NotImplemented
		/// means it does not, and any other status is thrown as a CommandError.
		/// </summary>
		public override async Task<bool> PropertyExists(OcaPropertyID id) {
			if(id.DefLevel   > OcaPanBalanceBase.ClassID.Length) return false;
			if(id.DefLevel < OcaPanBalanceBase.ClassID.Length) {
				// Property lookup from inherited class
				return await base.PropertyExists(id);
			}

    		Response resp;
			Parameters args = new();
			if (id.PropertyIndex == 1) {
				resp = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 1), args);
			} else if (id.PropertyIndex == 2) {
				// Property index 2 is read by method 4.3, so property and method indexes differ
				// here; probing with 4.2 would send the Position setter instead.
				resp = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 3), args);
			} else {
				return false; // Indicates nonstandard property
			}
			if(resp.status == OcaStatus.OK) return true;
			if(resp.status == OcaStatus.NotImplemented) return false;
			throw new CommandError(resp.status);
		}

		/// <summary>
		/// ClassID's length, 4, is the definition level that all the lookups above treat as this
		/// class.
		/// </summary>
		public static readonly ushort[] ClassID = { 1, 1, 1, 6 };
		public static readonly ushort ClassVersion = 2;
	}

    public class OcaPanBalance: OcaPanBalanceBase, IRemoteObject {
		public OcaPanBalanceProperties CreateProperties() {
			return new OcaPanBalanceProperties(this);
		}

        public OcaPanBalance(Device device, uint ObjectNumber): base(device, ObjectNumber) {}

		ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties(); /// <see cref="IRemoteObject.CreateProperties"/>
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist); /// <see cref="IRemoteObject.FetchProperties"/>
		/// <summary>
		/// Gets this object's properties
		/// </summary>
		public async Task<OcaPanBalanceProperties> FetchProperties(HashSet<string>? blacklist = null) {
			// Creates a properties object bound to this instance and awaits its
			// SynchronizeAllProperties with the optional blacklist before returning it.
			var properties = CreateProperties();
			await Task.WhenAll( properties.SynchronizeAllProperties(blacklist) );
			return properties;
		}
	}
}
