/*
 * Mirrors a remote dynamics detector's four properties in a local cache: the detection law and the
 * attack, release and hold times. Fetch methods query the device, and
 * SynchronizeAllPropertiesHandler decodes pushed notifications for definition level 4. Both paths
 * pass the value through the matching On...Changed method, which stores it and raises
 * PropertyChanged and the typed event. Setters send a Set command without touching the cache, so a
 * new value shows up only once the device reports it.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
	public partial class OcaDynamicsDetectorPropertiesBase : OcaActuatorPropertiesBase
	{
		#region Properties

		private OcaLevelDetectionLaw? _Law;
		#region EventHandling
		private event EventHandler<OcaLevelDetectionLaw>? _LawChanged;
		private void OnLawChanged(OcaLevelDetectionLaw v)
		{
			_Law = v;
			OnPropertyChanged("Law");
			_LawChanged?.Invoke(this, v);
		}
		public event EventHandler<OcaLevelDetectionLaw>? LawChanged
		{
			add
			{
				// The lock covers only the delegate change; each add or remove also calls
				// RegisterPropertyChanged or UnregisterPropertyChanged once, outside the lock.
				lock(EventLock)
				_LawChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_LawChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		/// <summary>
		/// The law reply is a bare OcaLevelDetectionLaw rather than an Arguments tuple, so there
		/// are no limits to store.
		/// </summary>
		public async Task FetchLaw()
		{
			var res = await ((OcaDynamicsDetectorBase)o).TryGetLaw();
			if(res is OcaStatus error)
			{
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			var values = (OcaLevelDetectionLaw)res;
			OnLawChanged(values);
		}
		public OcaLevelDetectionLaw? Law
		{
			get { return _Law; }
			set
			{
				// Null is rejected before any command is sent.
				if(value is null)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaDynamicsDetectorBase)o).SetLaw((OcaLevelDetectionLaw)value));
			}
		}

		private float? _AttackTime;
		#region EventHandling
		private event EventHandler<float>? _AttackTimeChanged;
		/// <summary>
		/// Writes the cache before notifying, so handlers reading AttackTime already see v.
		/// </summary>
		private void OnAttackTimeChanged(float v)
		{
			_AttackTime = v;
			OnPropertyChanged("AttackTime");
			_AttackTimeChanged?.Invoke(this, v);
		}
		public event EventHandler<float>? AttackTimeChanged
		{
			add
			{
				lock(EventLock)
				_AttackTimeChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_AttackTimeChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		/// <summary>
		/// Limits from the get reply: Count 2 sets MinAttackTime only, Count 3 sets both, and a
		/// shorter reply leaves earlier values in place.
		/// </summary>
		public float? MinAttackTime;
		public float? MaxAttackTime;
		public async Task FetchAttackTime()
		{
			// NotImplemented returns quietly with the cache unchanged; any other status becomes a
			// CommandError for whoever awaits this task.
			var res = await ((OcaDynamicsDetectorBase)o).TryGetAttackTime();
			if(res is OcaStatus error)
			{
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			var values = (Arguments<float,float,float>)res;
			OnAttackTimeChanged(values.Item1);
			if(values.Count > 1)
				MinAttackTime = values.Item2;
			if(values.Count > 2)
				MaxAttackTime = values.Item3;
		}
		public float? AttackTime
		{
			get { return _AttackTime; }
			set
			{
				if(value is null)
					throw new ArgumentException("Argument cannot be null.");
				// Not awaited here; HandleAsyncError receives the task, and AttackTime keeps its
				// old cached value until a fetch or notification brings the new one.
				HandleAsyncError(((OcaDynamicsDetectorBase)o).SetAttackTime((float)value));
			}
		}

		private float? _ReleaseTime;
		#region EventHandling
		private event EventHandler<float>? _ReleaseTimeChanged;
		private void OnReleaseTimeChanged(float v)
		{
			_ReleaseTime = v;
			OnPropertyChanged("ReleaseTime");
			_ReleaseTimeChanged?.Invoke(this, v);
		}
		public event EventHandler<float>? ReleaseTimeChanged
		{
			add
			{
				lock(EventLock)
				_ReleaseTimeChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_ReleaseTimeChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		public float? MinReleaseTime;
		public float? MaxReleaseTime;
		public async Task FetchReleaseTime()
		{
			var res = await ((OcaDynamicsDetectorBase)o).TryGetReleaseTime();
			if(res is OcaStatus error)
			{
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			var values = (Arguments<float,float,float>)res;
			OnReleaseTimeChanged(values.Item1);
			if(values.Count > 1)
				MinReleaseTime = values.Item2;
			if(values.Count > 2)
				MaxReleaseTime = values.Item3;
		}
		public float? ReleaseTime
		{
			get { return _ReleaseTime; }
			set
			{
				if(value is null)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaDynamicsDetectorBase)o).SetReleaseTime((float)value));
			}
		}

		private float? _HoldTime;
		#region EventHandling
		private event EventHandler<float>? _HoldTimeChanged;
		private void OnHoldTimeChanged(float v)
		{
			_HoldTime = v;
			OnPropertyChanged("HoldTime");
			_HoldTimeChanged?.Invoke(this, v);
		}
		public event EventHandler<float>? HoldTimeChanged
		{
			add
			{
				lock(EventLock)
				_HoldTimeChanged += value;
				RegisterPropertyChanged();
			}
			remove
			{
				lock(EventLock)
				_HoldTimeChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		#endregion
		public float? MinHoldTime;
		public float? MaxHoldTime;
		public async Task FetchHoldTime()
		{
			var res = await ((OcaDynamicsDetectorBase)o).TryGetHoldTime();
			if(res is OcaStatus error)
			{
				if(error == OcaStatus.NotImplemented)
					return;
				throw new CommandError(error);
			}
			var values = (Arguments<float,float,float>)res;
			OnHoldTimeChanged(values.Item1);
			if(values.Count > 1)
				MinHoldTime = values.Item2;
			if(values.Count > 2)
				MaxHoldTime = values.Item3;
		}
		public float? HoldTime
		{
			get { return _HoldTime; }
			set
			{
				if(value is null)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaDynamicsDetectorBase)o).SetHoldTime((float)value));
			}
		}
		#endregion

		/// <summary>
		/// Routes a pushed change by definition level. Below 4 goes to the base class and above 4
		/// is dropped. Level 4 is decoded here by property index: 1 Law, 2 AttackTime, 3
		/// ReleaseTime, 4 HoldTime.
		/// </summary>
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			if(ID.DefLevel > 4)
				return;
			if(ID.DefLevel < 4) {
				base.SynchronizeAllPropertiesHandler(ID, data, type);
				return;
			}
			switch(ID.PropertyIndex) {
			case 1: {
				OcaLevelDetectionLaw values;
				// The law uses its own decoder; the three times decode as single floats, all from
				// offset 0.
				EncodersOcaLevelDetectionLaw.OCP1Decode(data, 0u, out values);
				// Only CurrentChanged notifications reach the cache; the Min/Max fields are set by
				// fetches alone.
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnLawChanged(values);
				break;
			}
			case 2: {
				float values;
				OCP1.DecodeSingle(data, 0u, out values);
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnAttackTimeChanged(values);
				break;
			}
			case 3: {
				float values;
				OCP1.DecodeSingle(data, 0u, out values);
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnReleaseTimeChanged(values);
				break;
			}
			case 4: {
				float values;
				OCP1.DecodeSingle(data, 0u, out values);
				if(type == OcaPropertyChangeType.CurrentChanged)
					OnHoldTimeChanged(values);
				break;
			}
			default:
				break;
			}
		}

		public OcaDynamicsDetectorPropertiesBase(ObjectBase o) : base(o) { }

		/// <summary>
		/// Adds this level's four fetches after the base class's tasks, skipping names in
		/// blacklist; each task is already running when the list is returned.
		/// </summary>
		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
		{
			var res = base.FetchAllProperties(blacklist);
			if((blacklist == null) || !blacklist.Contains("Law"))
				res.Add(FetchLaw());
			if((blacklist == null) || !blacklist.Contains("AttackTime"))
				res.Add(FetchAttackTime());
			if((blacklist == null) || !blacklist.Contains("ReleaseTime"))
				res.Add(FetchReleaseTime());
			if((blacklist == null) || !blacklist.Contains("HoldTime"))
				res.Add(FetchHoldTime());
			return res;
		}

		/// <summary>
		/// Cached values only, null where nothing has been fetched; Dictionary.Add throws if a name
		/// is already present from the base.
		/// </summary>
		public override Dictionary<string, object?> GetAllOcaPropertyValues()
		{
			var res = base.GetAllOcaPropertyValues();
			res.Add("Law", Law);
			res.Add("AttackTime", AttackTime);
			res.Add("ReleaseTime", ReleaseTime);
			res.Add("HoldTime", HoldTime);
			return res;
		}
	}

	public class OcaDynamicsDetectorProperties : OcaDynamicsDetectorPropertiesBase, IRemoteProperties<OcaDynamicsDetector>
	{
		/// <summary>
		/// The cast holds because the only constructor takes an OcaDynamicsDetector.
		/// </summary>
		new public OcaDynamicsDetector GetObject() => (OcaDynamicsDetector)o;
		public OcaDynamicsDetectorProperties(OcaDynamicsDetector o) : base(o) { }
	}

	public partial class OcaDynamicsDetectorPropertiesBase
	{
		/// <summary>
		/// These hide the inherited ClassID and ClassVersion with this class's own values.
		/// </summary>
		public new static readonly ushort[] ClassID = {1, 1, 1, 15};
		public new static readonly ushort ClassVersion = 2;
	}
}
