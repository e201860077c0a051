/*
 * Reads a single boolean value from a remote object by sending method (5, 1) to its Device. It
 * also maps the one level-5 property name, "Reading", to and from ID (5, 1), and passes lower
 * levels to OcaBasicSensorBase. OcaBooleanSensor adds the IRemoteObject hooks that create a
 * properties object and fill it concurrently.
 */
namespace ZalvaLix.AES70.Controller {
	using ZalvaLix.AES70;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using static ZalvaLix.AES70.OCP1;

	public class OcaBooleanSensorBase : OcaBasicSensorBase {
		public OcaBooleanSensorBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
		/// <summary>
		/// Returns the failing OcaStatus instead of throwing, so callers can branch on it. On OK
		/// the boolean is decoded from offset 0 of the response data, and the parameter count is
		/// not checked.
		/// </summary>
		public async Task<object /* OcaStatus | bool */> TryGetReading() {
			var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 1), new Parameters());
			if (rsp.status != OcaStatus.OK) {
				return rsp.status;
			}
			bool Ret_Reading;
			DecodeBoolean(rsp.parameters.data, 0, out Ret_Reading);
			return Ret_Reading;
		}
		/// <summary>
		/// Any status returned by TryGetReading becomes a CommandError, so the cast below only runs
		/// on a decoded bool.
		/// </summary>
		public async Task<bool> GetReading() {
			var rsp = await this.TryGetReading();
			if (rsp is OcaStatus s && s != OcaStatus.OK) {
				throw new CommandError(s);
			}
			return (bool)rsp;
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
		/// Existence is tested by calling the getter itself. OK gives true, NotImplemented gives
		/// false, and any other status throws. Other indices at level 5 return false without a
		/// round trip.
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
		public static readonly ushort[] ClassID = new ushort[]{1, 1, 2, 1, 1};
		public static readonly ushort ClassVersion = 2;
	}

	public class OcaBooleanSensor : OcaBooleanSensorBase, IRemoteObject {
		public OcaBooleanSensorProperties CreateProperties() => new OcaBooleanSensorProperties(this);
		public OcaBooleanSensor(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
		ObjectPropertiesBase IRemoteObject.CreateProperties() => this.CreateProperties();
		/// <summary>
		/// Each call builds a new properties object, so earlier results are not reused.
		/// Task.WhenAll rethrows if any synchronization task fails.
		/// </summary>
		public async Task<OcaBooleanSensorProperties> FetchProperties(HashSet<string>? blacklist = null) {
			var properties = new OcaBooleanSensorProperties(this);
			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
			return properties;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist) => await this.FetchProperties(blacklist);
	}
}
