/*
 * Keeps a local cache of a remote dynamics-curve object's six properties and keeps it current in
 * two ways. The Fetch methods query the device and store the reply.
 * SynchronizeAllPropertiesHandler decodes pushed change notifications for definition level 4. Both
 * paths end in the same On...Changed method, which stores the value, raises PropertyChanged and
 * fires the per-property event. Setters never write the cache: they send a Set command and rely on
 * one of those two paths to report the new value back, while FetchAllProperties and
 * GetAllOcaPropertyValues extend the base class's lists so callers see every level at once.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
	public partial class OcaDynamicsCurvePropertiesBase : OcaActuatorPropertiesBase
	{
		#region Properties

		/// <summary>
		/// Cached current value; null until a fetch reply or a notification arrives.
		/// </summary>
		private byte? _NSegments;
		#region EventHandling
		private event EventHandler<byte>? _NSegmentsChanged;
		/// <summary>
		/// Single sink for both fetch replies and pushed notifications, so the cache,
		/// PropertyChanged and the typed event stay in step; the cache is written before handlers
		/// run, so a handler reading NSegments already sees v.
		/// </summary>
		private void OnNSegmentsChanged(byte v)
		{
			_NSegments = v;
			OnPropertyChanged("NSegments");
			_NSegmentsChanged?.Invoke(this, v);
		}
		public event EventHandler<byte>? NSegmentsChanged
		{
			add
			{
				// The lock guards only the delegate update; RegisterPropertyChanged runs after it
				// is released, once per add, and remove mirrors this with one
				// UnregisterPropertyChanged per remove.
				lock(EventLock)
				_NSegmentsChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_NSegmentsChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		/// <summary>
		/// Range limits that come with the value in the get reply; they stay null, or keep older
		/// values, when a reply omits them.
		/// </summary>
		public byte? MinNSegments;
		public byte? MaxNSegments;
		public async Task FetchNSegments()
		{
			// The reply is either an OcaStatus on failure or an Arguments tuple whose first item
			// is the value and whose later items are the limits.
			var res = await ((OcaDynamicsCurveBase)o).TryGetNSegments();
			if(res is OcaStatus error)
			{
				// A device without this getter is not treated as an error: the method returns and
				// the cache keeps whatever it held.
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			var values = (Arguments<byte,byte,byte>)res;
			OnNSegmentsChanged(values.Item1);
			// Count says how many items the reply carried, e.g. Count 1 updates only NSegments,
			// Count 2 also sets MinNSegments, Count 3 sets both limits.
			if(values.Count > 1)
				MinNSegments = values.Item2;
			if(values.Count > 2)
				MaxNSegments = values.Item3;
		}
		public byte? NSegments
		{
			get { return _NSegments; }
			set
			{
				// Null has no byte to send, so it is rejected here before any command goes out.
				if(value is null)
					throw new ArgumentException("Argument cannot be null.");
				// The Set is not awaited; HandleAsyncError takes the task, and the getter keeps
				// returning the old cached value until the device reports the change.
				HandleAsyncError(((OcaDynamicsCurveBase)o).SetNSegments((byte)value));
			}
		}

		private OcaDBr[]? _Threshold;
		#region EventHandling
		private event EventHandler<OcaDBr[]>? _ThresholdChanged;
		private void OnThresholdChanged(OcaDBr[] v)
		{
			_Threshold = v;
			OnPropertyChanged("Threshold");
			_ThresholdChanged?.Invoke(this, v);
		}
		public event EventHandler<OcaDBr[]>? ThresholdChanged
		{
			add
			{
				lock(EventLock)
				_ThresholdChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_ThresholdChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		public float? MinThreshold;
		public float? MaxThreshold;
		public async Task FetchThreshold()
		{
			var res = await ((OcaDynamicsCurveBase)o).TryGetThreshold();
			if(res is OcaStatus error)
			{
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			// Unlike Threshold itself, its limits are single floats.
			var values = (Arguments<OcaDBr[],float,float>)res;
			OnThresholdChanged(values.Item1);
			if(values.Count > 1)
				MinThreshold = values.Item2;
			if(values.Count > 2)
				MaxThreshold = values.Item3;
		}
		public OcaDBr[]? Threshold
		{
			get { return _Threshold; }
			// No null check here: for this array property, null is passed straight to
			// SetThreshold.
			set { HandleAsyncError(((OcaDynamicsCurveBase)o).SetThreshold(value)); }
		}

		private float[]? _Slope;
		#region EventHandling
		private event EventHandler<float[]>? _SlopeChanged;
		private void OnSlopeChanged(float[] v)
		{
			_Slope = v;
			OnPropertyChanged("Slope");
			_SlopeChanged?.Invoke(this, v);
		}
		public event EventHandler<float[]>? SlopeChanged
		{
			add
			{
				lock(EventLock)
				_SlopeChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_SlopeChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		public float[]? MinSlope;
		public float[]? MaxSlope;
		public async Task FetchSlope()
		{
			var res = await ((OcaDynamicsCurveBase)o).TryGetSlope();
			if(res is OcaStatus error)
			{
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			// Slope limits are arrays like the value itself.
			var values = (Arguments<float[],float[],float[]>)res;
			OnSlopeChanged(values.Item1);
			if(values.Count > 1)
				MinSlope = values.Item2;
			if(values.Count > 2)
				MaxSlope = values.Item3;
		}
		public float[]? Slope
		{
			get { return _Slope; }
			set { HandleAsyncError(((OcaDynamicsCurveBase)o).SetSlope(value)); }
		}

		private float[]? _KneeParameter;
		#region EventHandling
		private event EventHandler<float[]>? _KneeParameterChanged;
		private void OnKneeParameterChanged(float[] v)
		{
			_KneeParameter = v;
			OnPropertyChanged("KneeParameter");
			_KneeParameterChanged?.Invoke(this, v);
		}
		public event EventHandler<float[]>? KneeParameterChanged
		{
			add
			{
				lock(EventLock)
				_KneeParameterChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_KneeParameterChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		public float[]? MinKneeParameter;
		public float[]? MaxKneeParameter;
		public async Task FetchKneeParameter()
		{
			var res = await ((OcaDynamicsCurveBase)o).TryGetKneeParameter();
			if(res is OcaStatus error)
			{
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			var values = (Arguments<float[],float[],float[]>)res;
			OnKneeParameterChanged(values.Item1);
			if(values.Count > 1)
				MinKneeParameter = values.Item2;
			if(values.Count > 2)
				MaxKneeParameter = values.Item3;
		}
		public float[]? KneeParameter
		{
			get { return _KneeParameter; }
			set { HandleAsyncError(((OcaDynamicsCurveBase)o).SetKneeParameter(value)); }
		}

		private float? _DynamicGainFloor;
		#region EventHandling
		private event EventHandler<float>? _DynamicGainFloorChanged;
		private void OnDynamicGainFloorChanged(float v)
		{
			_DynamicGainFloor = v;
			OnPropertyChanged("DynamicGainFloor");
			_DynamicGainFloorChanged?.Invoke(this, v);
		}
		public event EventHandler<float>? DynamicGainFloorChanged
		{
			add
			{
				lock(EventLock)
				_DynamicGainFloorChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_DynamicGainFloorChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		public float? MinDynamicGainFloor;
		public float? MaxDynamicGainFloor;
		public async Task FetchDynamicGainFloor()
		{
			var res = await ((OcaDynamicsCurveBase)o).TryGetDynamicGainFloor();
			if(res is OcaStatus error)
			{
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			var values = (Arguments<float,float,float>)res;
			OnDynamicGainFloorChanged(values.Item1);
			if(values.Count > 1)
				MinDynamicGainFloor = values.Item2;
			if(values.Count > 2)
				MaxDynamicGainFloor = values.Item3;
		}
		public float? DynamicGainFloor
		{
			get { return _DynamicGainFloor; }
			set
			{
				if(value is null)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaDynamicsCurveBase)o).SetDynamicGainFloor((float)value));
			}
		}

		private float? _DynamicGainCeiling;
		#region EventHandling
		private event EventHandler<float>? _DynamicGainCeilingChanged;
		private void OnDynamicGainCeilingChanged(float v)
		{
			_DynamicGainCeiling = v;
			OnPropertyChanged("DynamicGainCeiling");
			_DynamicGainCeilingChanged?.Invoke(this, v);
		}
		public event EventHandler<float>? DynamicGainCeilingChanged
		{
			add
			{
				lock(EventLock)
				_DynamicGainCeilingChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_DynamicGainCeilingChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		public float? MinDynamicGainCeiling;
		public float? MaxDynamicGainCeiling;
		public async Task FetchDynamicGainCeiling()
		{
			var res = await ((OcaDynamicsCurveBase)o).TryGetDynamicGainCeiling();
			if(res is OcaStatus error)
			{
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			var values = (Arguments<float,float,float>)res;
			OnDynamicGainCeilingChanged(values.Item1);
			if(values.Count > 1)
				MinDynamicGainCeiling = values.Item2;
			if(values.Count > 2)
				MaxDynamicGainCeiling = values.Item3;
		}
		public float? DynamicGainCeiling
		{
			get { return _DynamicGainCeiling; }
			set
			{
				if(value is null)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaDynamicsCurveBase)o).SetDynamicGainCeiling((float)value));
			}
		}
		#endregion

		/// <summary>
		/// Applies a pushed property change: levels below 4 go to the base class, levels above 4
		/// are not decoded here and are dropped.
		/// </summary>
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			if(ID.DefLevel > 4)
				return;
			if(ID.DefLevel < 4) {
				base.SynchronizeAllPropertiesHandler(ID, data, type);
				return;
			}
			// The index follows the order of the properties above, 1 NSegments through 6
			// DynamicGainCeiling; unknown indices are ignored.
			switch(ID.PropertyIndex) {
			case 1: {
				byte values;
				// Decoding starts at offset 0 of data.
				OCP1.DecodeUInt8(data, 0u, out values);
				// Only current-value changes update the cache; other change types are decoded and
				// then dropped, so the Min/Max fields are set by fetches alone.
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnNSegmentsChanged(values);
				break;
			}
			case 2: {
				OcaDBr[] values;
				OCP1.DecodeArray(data, 0u, out values, OcaDBr.OCP1Decode);
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnThresholdChanged(values);
				break;
			}
			case 3: {
				float[] values;
				OCP1.DecodeArray(data, 0u, out values, OCP1.DecodeSingle);
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnSlopeChanged(values);
				break;
			}
			case 4: {
				float[] values;
				OCP1.DecodeArray(data, 0u, out values, OCP1.DecodeSingle);
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnKneeParameterChanged(values);
				break;
			}
			case 5: {
				float values;
				OCP1.DecodeSingle(data, 0u, out values);
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnDynamicGainFloorChanged(values);
				break;
			}
			case 6: {
				float values;
				OCP1.DecodeSingle(data, 0u, out values);
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnDynamicGainCeilingChanged(values);
				break;
			}
			default:
				break;
			}
		}

		public OcaDynamicsCurvePropertiesBase(ObjectBase o) : base(o) { }

		/// <summary>
		/// Starts every fetch whose property name is not in blacklist and appends its task to the
		/// base class's list. Each task is already running once added, so the caller only needs to
		/// await the list. A blacklisted name leaves that property's cache untouched.
		/// </summary>
		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
		{
			var res = base.FetchAllProperties(blacklist);
			if((blacklist == null) || !blacklist.Contains("NSegments"))
				res.Add(FetchNSegments());
			if((blacklist == null) || !blacklist.Contains("Threshold"))
				res.Add(FetchThreshold());
			if((blacklist == null) || !blacklist.Contains("Slope"))
				res.Add(FetchSlope());
			if((blacklist == null) || !blacklist.Contains("KneeParameter"))
				res.Add(FetchKneeParameter());
			if((blacklist == null) || !blacklist.Contains("DynamicGainFloor"))
				res.Add(FetchDynamicGainFloor());
			if((blacklist == null) || !blacklist.Contains("DynamicGainCeiling"))
				res.Add(FetchDynamicGainCeiling());
			return res;
		}

		/// <summary>
		/// Reads cached values only, so properties never fetched appear as null; Dictionary.Add
		/// throws if the base dictionary already holds one of these names.
		/// </summary>
		public override Dictionary<string, object?> GetAllOcaPropertyValues()
		{
			var res = base.GetAllOcaPropertyValues();
			res.Add("NSegments", NSegments);
			res.Add("Threshold", Threshold);
			res.Add("Slope", Slope);
			res.Add("KneeParameter", KneeParameter);
			res.Add("DynamicGainFloor", DynamicGainFloor);
			res.Add("DynamicGainCeiling", DynamicGainCeiling);
			return res;
		}
	}

	public class OcaDynamicsCurveProperties : OcaDynamicsCurvePropertiesBase, IRemoteProperties<OcaDynamicsCurve>
	{
		/// <summary>
		/// Hides the base GetObject with a typed one; the cast holds because the only constructor
		/// takes an OcaDynamicsCurve.
		/// </summary>
		new public OcaDynamicsCurve GetObject() => (OcaDynamicsCurve)o;
		public OcaDynamicsCurveProperties(OcaDynamicsCurve o) : base(o) { }
	}

	public partial class OcaDynamicsCurvePropertiesBase
	{
		/// <summary>
		/// These hide the inherited ClassID and ClassVersion with this class's own values.
		/// </summary>
		public new static readonly ushort[] ClassID = {1, 1, 1, 16};
		public new static readonly ushort ClassVersion = 2;
	}
}
