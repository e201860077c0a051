/*
 * Reads 8-bit signed readings from a remote object through method (5, 1); the response may carry
 * up to three values. The single level-5 property name "Reading" is mapped to and from ID (5, 1),
 * and lower levels go to OcaBasicSensorBase. OcaInt8Sensor adds the IRemoteObject hooks that
 * create a properties object and fill it concurrently.
 */
namespace ZalvaLix.AES70.Controller {
	using ZalvaLix.AES70;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using static ZalvaLix.AES70.OCP1;

	public class OcaInt8SensorBase : OcaBasicSensorBase {
		public OcaInt8SensorBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
		/// <summary>
		/// A non-OK status is returned as the result. On OK, up to three sbyte values are decoded
		/// in order from the response data.
		/// </summary>
		public async Task<object /* OcaStatus | Arguments<sbyte, sbyte, sbyte> */> TryGetReading() {
			var cmd = new Parameters();
			var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 1), cmd);
			if (rsp.status != OcaStatus.OK) {
				return rsp.status;
			}
			cmd = rsp.parameters;
			uint pos = 0;
			byte Arg_OCA_count = cmd.count;
			sbyte Ret_Reading_1 = 0;
			sbyte Ret_Reading_2 = 0;
			sbyte Ret_Reading_3 = 0;
			// Extra parameters beyond three are ignored; for example, a count of 7 is clamped to
			// 3.
			if (Arg_OCA_count > 3) {
				Arg_OCA_count = 3;
			}
			// Each decode continues at the offset returned by the previous one. With a count of 1,
			// the second and third values stay 0.
			if (Arg_OCA_count != 0) {
				pos = DecodeInt8(cmd.data, pos, out Ret_Reading_1);
				if (Arg_OCA_count != 1) {
					pos = DecodeInt8(cmd.data, pos, out Ret_Reading_2);
					if (Arg_OCA_count != 2) {
						pos = DecodeInt8(cmd.data, pos, out Ret_Reading_3);
					}
				}
			}
			return new Arguments<sbyte, sbyte, sbyte>(Arg_OCA_count, Ret_Reading_1, Ret_Reading_2, Ret_Reading_3);
		}
		public async Task<Arguments<sbyte, sbyte, sbyte>> GetReading() {
			var rsp = await this.TryGetReading();
			if (rsp is OcaStatus s && s != OcaStatus.OK) {
				throw new CommandError(s);
			}
			return (Arguments<sbyte, sbyte, sbyte>)rsp;
		}
		public new static List<string> OcaPropertyNames() {
			var lst = OcaBasicSensorBase.OcaPropertyNames();
			lst.Add("Reading");
			return lst;
		}
		public override string? GetOcaPropertyName(OcaPropertyID id) {
			if (id.DefLevel > 5) { return null; }
			if (id.DefLevel < 5) { return base.GetOcaPropertyName(id); }
			if (id.PropertyIndex == 1) { return "Reading"; }
			return null;
		}
		public override OcaPropertyID? GetOcaPropertyID(string name) {
			if (name == "Reading") { return new OcaPropertyID(5, 1); }
			return base.GetOcaPropertyID(name);
		}
		public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();
		/// <summary>
		/// Probes by sending the getter: true on OK, false on NotImplemented, and CommandError
		/// otherwise. Other indices at level 5 give false without a round trip.
		/// </summary>
		public override async Task<bool> PropertyExists(OcaPropertyID id) {
			if (id.DefLevel > 5) { return false; }
			if (id.DefLevel < 5) { return await base.PropertyExists(id); }
			Response rsp;
			if (id.PropertyIndex == 1) {
				rsp = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(5, 1), new Parameters());
			} else {
				return false;
			}
			if (rsp.status == OcaStatus.OK) { return true; }
			if (rsp.status == OcaStatus.NotImplemented) { return false; }
			throw new CommandError(rsp.status);
		}
		public static readonly ushort[] ClassID = new ushort[]{1, 1, 2, 1, 2};
		public static readonly ushort ClassVersion = 2;
	}

	public class OcaInt8Sensor : OcaInt8SensorBase, IRemoteObject {
		public OcaInt8SensorProperties CreateProperties() => new OcaInt8SensorProperties(this);
		public OcaInt8Sensor(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
		ObjectPropertiesBase IRemoteObject.CreateProperties() => this.CreateProperties();
		/// <summary>
		/// Builds a new properties object on every call. Task.WhenAll rethrows if any
		/// synchronization task fails.
		/// </summary>
		public async Task<OcaInt8SensorProperties> FetchProperties(HashSet<string>? blacklist = null) {
			var properties = new OcaInt8SensorProperties(this);
			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
			return properties;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist) => await this.FetchProperties(blacklist);
	}
}
