namespace ZalvaLix.AES70.Controller {
	using ZalvaLix.AES70;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using static ZalvaLix.AES70.OCP1;

	public class OcaImpedanceSensorBase : OcaSensorBase {
		public OcaImpedanceSensorBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
		public async Task<object /* OcaStatus | Arguments<OcaImpedance, OcaImpedance, OcaImpedance> */> TryGetReading() {
			var cmd = new Parameters();
			var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), cmd);
			if (rsp.status != OcaStatus.OK) {
				return rsp.status;
			}
			cmd = rsp.parameters;
			uint zzIndex = 0;
			byte Arg_OCA_count = cmd.count;
			OcaImpedance Ret_Reading_1 = default(OcaImpedance);
			OcaImpedance Ret_Reading_2 = default(OcaImpedance);
			OcaImpedance Ret_Reading_3 = default(OcaImpedance);
			if (Arg_OCA_count > 3) {
				Arg_OCA_count = 3;
			}
			if (Arg_OCA_count != 0) {
				zzIndex = OcaImpedance.OCP1Decode(cmd.data, zzIndex, out Ret_Reading_1);
				if (Arg_OCA_count != 1) {
					zzIndex = OcaImpedance.OCP1Decode(cmd.data, zzIndex, out Ret_Reading_2);
					if (Arg_OCA_count != 2) {
						zzIndex = OcaImpedance.OCP1Decode(cmd.data, zzIndex, out Ret_Reading_3);
					}
				}
			}
			return new Arguments<OcaImpedance, OcaImpedance, OcaImpedance>(Arg_OCA_count, Ret_Reading_1, Ret_Reading_2, Ret_Reading_3);
		}
		public async Task<Arguments<OcaImpedance, OcaImpedance, OcaImpedance>> GetReading() {
			var rsp = await this.TryGetReading();
			if (rsp is OcaStatus s && s != OcaStatus.OK) {
				throw new CommandError(s);
			}
			return (Arguments<OcaImpedance, OcaImpedance, OcaImpedance>)rsp;
		}
		public new static List<string> OcaPropertyNames() {
			var lst = OcaSensorBase.OcaPropertyNames();
			lst.Add("Reading");
			return lst;
		}
		public override string? GetOcaPropertyName(OcaPropertyID id) {
			if (id.DefLevel > 4) { return null; }
			if (id.DefLevel < 4) { return base.GetOcaPropertyName(id); }
			if (id.PropertyIndex == 1) { return "Reading"; }
			return null;
		}
		public override OcaPropertyID? GetOcaPropertyID(string name) {
			if (name == "Reading") { return new OcaPropertyID(4, 1); }
			return base.GetOcaPropertyID(name);
		}
		public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();
		public override async Task<bool> PropertyExists(OcaPropertyID id) {
			if (id.DefLevel > 4) { return false; }
			if (id.DefLevel < 4) { return await base.PropertyExists(id); }
			Response rsp;
			if (id.PropertyIndex == 1) {
				rsp = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(4, 1), new Parameters());
			} else {
				return false;
			}
			if (rsp.status == OcaStatus.OK) { return true; }
			if (rsp.status == OcaStatus.NotImplemented) { return false; }
			throw new CommandError(rsp.status);
		}
		public static readonly ushort[] ClassID = new ushort[]{1, 1, 2, 9};
		public static readonly ushort ClassVersion = 1;
	}

	public class OcaImpedanceSensor : OcaImpedanceSensorBase, IRemoteObject {
		public OcaImpedanceSensorProperties CreateProperties() => new OcaImpedanceSensorProperties(this);
		public OcaImpedanceSensor(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
		ObjectPropertiesBase IRemoteObject.CreateProperties() => this.CreateProperties();
		public async Task<OcaImpedanceSensorProperties> FetchProperties(HashSet<string>? blacklist = null) {
			var rsp = new OcaImpedanceSensorProperties(this);
			await Task.WhenAll(rsp.SynchronizeAllProperties(blacklist));
			return rsp;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist) => await this.FetchProperties(blacklist);
	}
}
