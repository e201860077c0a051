/*
 * Reads an OcaImpedance reading through method (4, 1); the response may hold up to three values. A
 * local cache of the latest one is kept. OcaImpedanceSensorBase sends the command and maps
 * "Reading" to ID (4, 1), OcaImpedanceSensor creates and fills the properties object, and
 * OcaImpedanceSensorPropertiesBase keeps Reading, MinReading and MaxReading. FetchReading fills
 * the cache first; afterwards SynchronizeAllPropertiesHandler updates it on CurrentChanged
 * notifications. Both paths go through OnReadingChanged, which stores the value and then raises
 * the generic and the typed change events.
 */
namespace ZalvaLix.AES70.Controller {
	using ZalvaLix.AES70;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using static ZalvaLix.AES70.OCP1;

	public class OcaImpedanceSensorBase : OcaSensorBase {
		public OcaImpedanceSensorBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
		/// <summary>
		/// Returns the failing OcaStatus instead of throwing. On OK it decodes up to three
		/// OcaImpedance values with OcaImpedance.OCP1Decode.
		/// </summary>
		public async Task<object /* OcaStatus | Arguments<OcaImpedance, OcaImpedance, OcaImpedance> */> TryGetReading() {
			var cmd = new Parameters();
			var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), cmd);
			if (rsp.status != OcaStatus.OK) {
				return rsp.status;
			}
			cmd = rsp.parameters;
			uint pos = 0;
			byte Arg_OCA_count = cmd.count;
			// Values that are not decoded stay at default(OcaImpedance), so a short response still
			// yields three items.
			OcaImpedance Ret_Reading_1 = default(OcaImpedance);
			OcaImpedance Ret_Reading_2 = default(OcaImpedance);
			OcaImpedance Ret_Reading_3 = default(OcaImpedance);
			// Counts above 3 are clamped; for example, a count of 6 decodes three values and
			// reports 3.
			if (Arg_OCA_count > 3) {
				Arg_OCA_count = 3;
			}
			// Each decode returns the offset where the next value starts. With a count of 1 only
			// the first impedance is read.
			if (Arg_OCA_count != 0) {
				pos = OcaImpedance.OCP1Decode(cmd.data, pos, out Ret_Reading_1);
				if (Arg_OCA_count != 1) {
					pos = OcaImpedance.OCP1Decode(cmd.data, pos, out Ret_Reading_2);
					if (Arg_OCA_count != 2) {
						pos = OcaImpedance.OCP1Decode(cmd.data, pos, out Ret_Reading_3);
					}
				}
			}
			return new Arguments<OcaImpedance, OcaImpedance, OcaImpedance>(Arg_OCA_count, Ret_Reading_1, Ret_Reading_2, Ret_Reading_3);
		}
		/// <summary>
		/// Any status result of TryGetReading is turned into a CommandError before the cast.
		/// </summary>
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
		/// <summary>
		/// Only index 1 at level 4 maps to "Reading". Lower levels go to OcaSensorBase, and higher
		/// levels give null.
		/// </summary>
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
		/// <summary>
		/// Tests existence by sending the getter. OK means true, NotImplemented means false, and
		/// other statuses throw CommandError.
		/// </summary>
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
			var properties = new OcaImpedanceSensorProperties(this);
			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
			return properties;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist) => await this.FetchProperties(blacklist);
	}

	/// <see cref="OcaImpedanceSensor"/>
	public class OcaImpedanceSensorPropertiesBase : OcaSensorPropertiesBase {
		/// <see cref="OcaImpedanceSensorBase.GetReading"/>
		private OcaImpedance? _Reading = null;
		/// <summary>
		/// Set only by FetchReading, from the second and third values; notifications do not change
		/// them.
		/// </summary>
		public OcaImpedance? MinReading;
		public OcaImpedance? MaxReading;
		/// <summary>
		/// Raised when <see cref="Reading"/> is changed.
		/// </summary>
		public event EventHandler<OcaImpedance>? ReadingChanged {
			// The handler is added under EventLock; RegisterPropertyChanged is called after the
			// lock is released.
			add {
				lock (EventLock) _ReadingChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _ReadingChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<OcaImpedance>? _ReadingChanged;
		/// <summary>
		/// The cache is updated before either event fires, so handlers see the new Reading.
		/// </summary>
		private void OnReadingChanged(OcaImpedance v) {
			_Reading = v; OnPropertyChanged(nameof(Reading)); _ReadingChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="Reading"/> from the remote device and raises <see cref="ReadingChanged"/>.
		/// </summary>
		public async Task FetchReading() {
			// NotImplemented returns without changing the cache; any other failure throws
			// CommandError.
			var value = await ((OcaImpedanceSensorBase)o).TryGetReading();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			var casted = (Arguments<OcaImpedance, OcaImpedance, OcaImpedance>)value;
			OnReadingChanged(casted.Item1);
			// A response with two values updates MinReading only, so MaxReading keeps its earlier
			// value or null.
			if(casted.Count > 1) MinReading = casted.Item2;
			if(casted.Count > 2) MaxReading = casted.Item3;
		}
		/// <summary>
		/// Gets the internally cached value of the sensor reading. The property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchReading"/>; afterwards it is updated by incoming property change notifications.
		/// </summary>
		/// <remarks>
		/// The limits reported by <see cref="FetchReading"/> are stored in <see cref="MinReading"/> and <see cref="MaxReading"/>.
		/// </remarks>
		/// <value>view <see cref="Reading"/></value>
		public OcaImpedance? Reading { get => _Reading; }

		public static new readonly ushort[] ClassID = [1, 1, 2, 9];
		public static new readonly ushort ClassVersion = 1;

		/// <summary>
		/// The value is decoded from offset 0 for level 4, index 1, but the cache changes only for
		/// CurrentChanged notifications. Other indices at this level are ignored.
		/// </summary>
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type) {
			if (ID.DefLevel > 4) return;
			if (ID.DefLevel < 4) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex) {
				case 1:
				OcaImpedance.OCP1Decode(data, 0, out OcaImpedance r0_p4);
				if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(r0_p4);
				break;
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null){
			var returns = base.FetchAllProperties(blacklist);
			// Starts FetchReading and adds its task after the base tasks, unless "Reading" is in
			// the blacklist.
			if (blacklist == null || !blacklist.Contains(nameof(Reading))) returns.Add(FetchReading());
			return returns;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues(){
			var returns = base.GetAllOcaPropertyValues();
			// Dictionary.Add throws if an earlier level already added "Reading".
			returns.Add(nameof(Reading), Reading);
			return returns;
		}
		
		public OcaImpedanceSensorPropertiesBase(ObjectBase o) : base(o) {}
	}
	public class OcaImpedanceSensorProperties : OcaImpedanceSensorPropertiesBase, IRemoteProperties<OcaImpedanceSensor> {
		public OcaImpedanceSensor GetObject() => (OcaImpedanceSensor)o;
		public OcaImpedanceSensorProperties(OcaImpedanceSensor o) : base(o) {}
	}
}
