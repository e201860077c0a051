/*
 * Reads a reading state from a remote object through method (3, 1), decoded with
 * EncodersOcaSensorReadingState. The level-3 property name "ReadingState" is mapped to and from ID
 * (3, 1), and lower levels are deferred to OcaWorkerBase. OcaSensor adds the IRemoteObject hooks
 * that build and fill its properties object. ClassID {1, 1, 2} is the prefix of every derived
 * sensor class ID in these files.
 */
namespace ZalvaLix.AES70.Controller {
	using ZalvaLix.AES70;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using static ZalvaLix.AES70.OCP1;

	public class OcaSensorBase : OcaWorkerBase {
		public OcaSensorBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
		/// <summary>
		/// Returns the failing OcaStatus instead of throwing. On OK the state is decoded from
		/// offset 0 of the response data, without checking the parameter count.
		/// </summary>
		public async Task<object /* OcaStatus | OcaSensorReadingState */> TryGetReadingState() {
			var cmd = new Parameters();
			var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), cmd);
			if (rsp.status != OcaStatus.OK) {
				return rsp.status;
			}
			OcaSensorReadingState Ret_ReadingState = default(OcaSensorReadingState);
			EncodersOcaSensorReadingState.OCP1Decode(rsp.parameters.data, 0, out Ret_ReadingState);
			return Ret_ReadingState;
		}
		public async Task<OcaSensorReadingState> GetReadingState() {
			var rsp = await this.TryGetReadingState();
			if (rsp is OcaStatus s && s != OcaStatus.OK) {
				throw new CommandError(s);
			}
			return (OcaSensorReadingState)rsp;
		}
		public new static List<string> OcaPropertyNames() {
			var lst = OcaWorkerBase.OcaPropertyNames();
			lst.Add("ReadingState");
			return lst;
		}
		/// <summary>
		/// Levels above 3 have no name here and lower levels go to OcaWorkerBase. At level 3 only
		/// index 1 maps to "ReadingState".
		/// </summary>
		public override string? GetOcaPropertyName(OcaPropertyID id) {
			if (id.DefLevel > 3) { return null; }
			if (id.DefLevel < 3) { return base.GetOcaPropertyName(id); }
			if (id.PropertyIndex == 1) { return "ReadingState"; }
			return null;
		}
		public override OcaPropertyID? GetOcaPropertyID(string name) {
			if (name == "ReadingState") { return new OcaPropertyID(3, 1); }
			return base.GetOcaPropertyID(name);
		}
		public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();
		/// <summary>
		/// Existence is tested by calling the getter itself. OK means true, NotImplemented means
		/// false, and any other status throws CommandError.
		/// </summary>
		public override async Task<bool> PropertyExists(OcaPropertyID id) {
			if (id.DefLevel > 3) { return false; }
			if (id.DefLevel < 3) { return await base.PropertyExists(id); }
			Response rsp;
			if (id.PropertyIndex == 1) {
				rsp = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 1), new Parameters());
			} else {
				return false;
			}
			if (rsp.status == OcaStatus.OK) { return true; }
			if (rsp.status == OcaStatus.NotImplemented) { return false; }
			throw new CommandError(rsp.status);
		}
		public static readonly ushort[] ClassID = new ushort[]{1, 1, 2};
		public static readonly ushort ClassVersion = 2;
	}

	public class OcaSensor : OcaSensorBase, IRemoteObject {
		public OcaSensorProperties CreateProperties() => new OcaSensorProperties(this);
		public OcaSensor(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
		ObjectPropertiesBase IRemoteObject.CreateProperties() => this.CreateProperties();
		public async Task<OcaSensorProperties> FetchProperties(HashSet<string>? blacklist = null) {
			var properties = new OcaSensorProperties(this);
			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
			return properties;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist) => await this.FetchProperties(blacklist);
	}
}
