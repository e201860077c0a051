using ZalvaLix.AES70;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;



namespace ZalvaLix.AES70.Controller {
	/// <summary>
	/// Proxy for a remote switch. Positions are addressed by a UInt16 index, and each has a name
	/// and an enabled flag. Getters and setters use odd and even method indices 4.1 to 4.10.
	/// </summary>
	public class OcaSwitchBase: OcaActuatorBase {
        public OcaSwitchBase(Device device, uint ObjectNumber): base(device, ObjectNumber) {}

        /// <summary>Returns the current discrete position of this switch as up to three decoded values, or the command status on failure</summary>
        public async Task<object> TryGetPosition() {
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 1)
			);
			// A failure comes back as the status value itself, so callers must check the result's
			// type before using it.
			if(response.status != OcaStatus.OK) return response.status;

			var parameters = response.parameters;
			var offset = 0U;

			var numArgs = parameters.count;

			UInt16 Position = 0;
			UInt16 Arg2 = 0;
			UInt16 Arg3 = 0;

			//Limit to only NumArgs expected, default if not available
			if (numArgs > 3) numArgs = 3;
			if (numArgs == 0) return new Arguments<UInt16, UInt16, UInt16>(numArgs, Position, Arg2, Arg3);

			// These values are UInt16, unlike the Single values of the other actuators. Each
			// decode continues from the previous offset.
			offset = OCP1.DecodeUInt16(parameters.data, offset, out Position);

			if (numArgs == 1) return new Arguments<UInt16, UInt16, UInt16>(numArgs, Position, Arg2, Arg3);
			offset = OCP1.DecodeUInt16(parameters.data, offset, out Arg2);

			if (numArgs == 2) return new Arguments<UInt16, UInt16, UInt16>(numArgs, Position, Arg2, Arg3);
			offset = OCP1.DecodeUInt16(parameters.data, offset, out Arg3);

			return new Arguments<UInt16, UInt16, UInt16>(numArgs, Position, Arg2, Arg3);
        }

        /// <summary>Returns the current discrete position of this switch; throws CommandError on failure</summary>
        public async Task<Arguments<UInt16, UInt16, UInt16>> GetPosition() {
            var res = await this.TryGetPosition();
            // Only a status result means failure, so any other result is cast to the decoded
            // values.
            if(res is OcaStatus status && status != OcaStatus.OK) throw new CommandError(status);
            return (Arguments<UInt16, UInt16, UInt16>)res;
        }

        /// <summary>Sends the SetPosition command and returns its status without throwing</summary>
        public async Task<OcaStatus> TrySetPosition(ushort position) {
            // The position is a UInt16, so two bytes hold it exactly.
            var commandArguments = new byte[0 + 2];
			var commandArgumentsOffset = 0U;
			commandArgumentsOffset = OCP1.EncodeUInt16(commandArguments, commandArgumentsOffset, position);
			var methodArguments = new Parameters (1, commandArguments);
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 2),
				methodArguments
			);
			return response.status;
        }

        /// <summary>Sends the SetPosition command; throws CommandError on failure</summary>
        public async Task SetPosition(ushort position) {
            var result = await this.TrySetPosition(position);
            if(result != OcaStatus.OK) throw new CommandError(result);
        }

        /// <summary>Returns the name of the position at the given index, or the command status on failure</summary>
        public async Task<object> TryGetPositionName(ushort Index) {
            // The request carries the index as its one two-byte argument.
            var commandArguments = new byte[0 + 2];
			var commandArgumentsOffset = 0U;
			commandArgumentsOffset = OCP1.EncodeUInt16(commandArguments, commandArgumentsOffset, Index);
			var methodArguments = new Parameters (1, commandArguments);
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 3),
				methodArguments
			);
			if(response.status != OcaStatus.OK) return response.status;
			var parameters = response.parameters;

			String? Name = null;

			// The reply holds one string starting at offset 0, and nothing after it is read.
			OCP1.DecodeString(parameters.data, 0U, out Name);

			return Name;
        }

        /// <summary>Returns the name of the position at the given index; throws CommandError on failure</summary>
        public async Task<string> GetPositionName(ushort Index) {
            var res = await this.TryGetPositionName(Index);
            if(res is OcaStatus status && status != OcaStatus.OK) throw new CommandError(status);
            // Only a status result means failure, so any other result is cast to a string.
            return (string)res;
        }

        /// <summary>Sends the SetPositionName command and returns its status without throwing</summary>
        public async Task<OcaStatus> TrySetPositionName(ushort Index, String Name) {
            // The buffer holds the two-byte index followed by the encoded name. Its size comes
            // from EncodedLengthString, so EncodeString fills it exactly.
            var commandArguments = new byte[0 + 2 + (int)OCP1.EncodedLengthString(Name)];
			var commandArgumentsOffset = 0U;
			commandArgumentsOffset = OCP1.EncodeUInt16(commandArguments, commandArgumentsOffset, Index);
			commandArgumentsOffset = OCP1.EncodeString(commandArguments, commandArgumentsOffset, Name);
			// The count is 2 because index and name are separate arguments.
			var methodArguments = new Parameters (2, commandArguments);
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 4),
				methodArguments
			);
			return response.status;
        }

        /// <summary>Sends the SetPositionName command; throws CommandError on failure</summary>
        public async Task SetPositionName(ushort Index, String Name) {
            var result = await this.TrySetPositionName(Index, Name);
            if(result != OcaStatus.OK) throw new CommandError(result);
        }

        /// <summary>Returns the position names of this switch, or the command status on failure</summary>
        public async Task<object> TryGetPositionNames() {
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 5)
			);
			if(response.status != OcaStatus.OK) return response.status;
			var parameters = response.parameters;

			String[]? Names = null;

			// The whole reply is one array, and each element is decoded with DecodeString.
			OCP1.DecodeArray<String>(parameters.data, 0U, out Names, OCP1.DecodeString);

			return Names;
        }

        /// <summary>Returns the position names of this switch; throws CommandError on failure</summary>
        public async Task<string[]> GetPositionNames() {
            var res = await this.TryGetPositionNames();
            if(res is OcaStatus status && status != OcaStatus.OK) throw new CommandError(status);
            return (string[])res;
        }

        /// <summary>Sends the SetPositionNames command and returns its status without throwing</summary>
        public async Task<OcaStatus> TrySetPositionNames(String[] Names) {
            // EncodedLengthArray sizes the buffer to match what EncodeArray writes for the same
            // names. The whole array counts as one argument.
            var commandArguments = new byte[0 + (int)OCP1.EncodedLengthArray<String>(Names, OCP1.EncodedLengthString)];
			var commandArgumentsOffset = 0U;
			commandArgumentsOffset = OCP1.EncodeArray<String>(commandArguments, commandArgumentsOffset, Names, OCP1.EncodeString);
			var methodArguments = new Parameters (1, commandArguments);
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 6),
				methodArguments
			);
			return response.status;
        }

        /// <summary>Sends the SetPositionNames command; throws CommandError on failure</summary>
        public async Task SetPositionNames(String[] Names) {
            var result = await this.TrySetPositionNames(Names);
            if(result != OcaStatus.OK) throw new CommandError(result);
        }

        /// <summary>Tells if the position at the given index is enabled, or returns the command status on failure</summary>
        public async Task<object> TryGetPositionEnabled(ushort Index) {
            var commandArguments = new byte[0 + 2];
			var commandArgumentsOffset = 0U;
			commandArgumentsOffset = OCP1.EncodeUInt16(commandArguments, commandArgumentsOffset, Index);
			var methodArguments = new Parameters (1, commandArguments);
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 7),
				methodArguments
			);
			if(response.status != OcaStatus.OK) return response.status;
			var parameters = response.parameters;

			Boolean Enabled = false;

			// The reply holds one boolean at offset 0.
			OCP1.DecodeBoolean(parameters.data, 0U, out Enabled);

			return Enabled;
        }

        /// <summary>Tells if the position at the given index is enabled; throws CommandError on failure</summary>
        public async Task<Boolean> GetPositionEnabled(ushort Index) {
            var res = await this.TryGetPositionEnabled(Index);
            if(res is OcaStatus status && status != OcaStatus.OK) throw new CommandError(status);
            return (Boolean)res;
        }

        /// <summary>Sends the SetPositionEnabled command and returns its status without throwing</summary>
        public async Task<OcaStatus> TrySetPositionEnabled(ushort Index, bool enabled) {
            // The buffer holds two bytes for the index plus one byte for the flag, and the count
            // of 2 matches these two arguments.
            var commandArguments = new byte[0 + 2 + 1];
			var commandArgumentsOffset = 0U;
			commandArgumentsOffset = OCP1.EncodeUInt16(commandArguments, commandArgumentsOffset, Index);
			commandArgumentsOffset = OCP1.EncodeBoolean(commandArguments, commandArgumentsOffset, enabled);
			var methodArguments = new Parameters (2, commandArguments);
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 8),
				methodArguments
			);
			return response.status;
        }

        /// <summary>Sends the SetPositionEnabled command; throws CommandError on failure</summary>
        public async Task SetPositionEnabled(ushort Index, Boolean enabled) {
            var result = await this.TrySetPositionEnabled(Index, enabled);
            if(result != OcaStatus.OK) throw new CommandError(result);
        }

        /// <summary>Returns the enabled statuses for all positions, or the command status on failure</summary>
        public async Task<object> TryGetPositionEnableds() {
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 9)
			);
			if(response.status != OcaStatus.OK) return response.status;
			var parameters = response.parameters;

			Boolean[]? Enableds = null;

			// Each element is decoded with DecodeBoolean, starting at offset 0.
			OCP1.DecodeArray<Boolean>(parameters.data, 0U, out Enableds, OCP1.DecodeBoolean);

			return Enableds;
        }

        /// <summary>Returns the enabled statuses for all positions; throws CommandError on failure</summary>
        public async Task<Boolean[]> GetPositionEnableds() {
            var res = await this.TryGetPositionEnableds();
            if(res is OcaStatus status && status != OcaStatus.OK) throw new CommandError(status);
            return (Boolean[])res;
        }

        /// <summary>Sends the SetPositionEnableds command and returns its status without throwing</summary>
        public async Task<OcaStatus> TrySetPositionEnableds(Boolean[] enableds) {
            // The size is computed here, not by EncodedLengthArray: two bytes ahead of the entries
            // plus one byte per boolean, so three entries need 5 bytes. A null array throws
            // NullReferenceException here, before anything is sent.
            var commandArguments = new byte[0 + (2 + enableds.Length)];
			var commandArgumentsOffset = 0U;
			commandArgumentsOffset = OCP1.EncodeArray<Boolean>(commandArguments, commandArgumentsOffset, enableds, OCP1.EncodeBoolean);
			var methodArguments = new Parameters (1, commandArguments);
            var response = await this.device.SendCommandRrq(
				this.ObjectNumber,
				new OcaMethodID(4, 10),
				methodArguments
			);
			return response.status;
        }

        /// <summary>Sends the SetPositionEnableds command; throws CommandError on failure</summary>
        public async Task SetPositionEnableds(Boolean[] enableds) {
            var result = await this.TrySetPositionEnableds(enableds);
            if(result != OcaStatus.OK) throw new CommandError(result);
        }
		/// <summary>
		/// The order follows property indices 1 to 3, after the inherited names.
		/// </summary>
		new public static List<String> OcaPropertyNames() {
			var names = OcaActuatorBase.OcaPropertyNames();
			names.Add("Position");
			names.Add("PositionNames");
			names.Add("PositionEnableds");
			return names;
		}

		public override string? GetOcaPropertyName(OcaPropertyID id) {
			// ClassID has length 4. A higher DefLevel belongs to a subclass and a lower one to an
			// ancestor, so only level 4 is resolved here.
			if(id.DefLevel   > OcaSwitchBase.ClassID.Length) return null;
			if(id.DefLevel < OcaSwitchBase.ClassID.Length) {
				// Property lookup from inherited class
				return base.GetOcaPropertyName(id);
			} else if(id.PropertyIndex == 1) {
				return "Position";
			} else if(id.PropertyIndex == 2) {
				return "PositionNames";
			} else if(id.PropertyIndex == 3) {
				return "PositionEnableds";
			}
			return null;
		}

		public override OcaPropertyID? GetOcaPropertyID(string name) {
			// These pairs must match GetOcaPropertyName index for index.
			switch(name) {
			case "Position":
				return new OcaPropertyID(4, 1);
			case "PositionNames":
				return new OcaPropertyID(4, 2);
			case "PositionEnableds":
				return new OcaPropertyID(4, 3);
			default:
				return base.GetOcaPropertyID(name);
			}
		}

        override public List<String> GetAllOcaPropertyNames() {
			return OcaPropertyNames();
		}

		public override async Task<bool> PropertyExists(OcaPropertyID id) {
			if(id.DefLevel   > OcaSwitchBase.ClassID.Length) return false;
			if(id.DefLevel < OcaSwitchBase.ClassID.Length) {
				// Property lookup from inherited class
				return await base.PropertyExists(id);
			}

    		Response resp;
			Parameters args = new();
			if (id.PropertyIndex == 1) {
				// Each property is probed through the getter that returns the whole value: 4.1,
				// 4.5 and 4.9. Those getters take no index, so the empty args are enough.
				resp = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 1), args);
			} else if (id.PropertyIndex == 2) {
				resp = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 5), args);
			} else if (id.PropertyIndex == 3) {
				resp = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 9), args);
			} else {
				return false; // Indicates nonstandard property
			}
			// NotImplemented means the property is absent. Any other failure status throws rather
			// than answering false.
			if(resp.status == OcaStatus.OK) return true;
			if(resp.status == OcaStatus.NotImplemented) return false;
			throw new CommandError(resp.status);
		}

		public static readonly ushort[] ClassID = { 1, 1, 1, 4 };
		public static readonly ushort ClassVersion = 2;
	}

    public class OcaSwitch: OcaSwitchBase, IRemoteObject {
		public OcaSwitchProperties CreateProperties() {
			return new OcaSwitchProperties(this);
		}

        public OcaSwitch(Device device, uint ObjectNumber): base(device, ObjectNumber) {}

		ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties(); /// <see cref="IRemoteObject.CreateProperties"/>
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist); /// <see cref="IRemoteObject.FetchProperties"/>
		/// <summary>
		/// Gets this object's properties
		/// </summary>
		public async Task<OcaSwitchProperties> FetchProperties(HashSet<string>? blacklist = null) {
			var properties = CreateProperties();
			// blacklist may be null. The properties are returned only after every synchronization
			// has finished.
			await Task.WhenAll( properties.SynchronizeAllProperties(blacklist) );
			return properties;
		}
	}
}
