// This file is auto-generated, any changes will be reverted.

using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Client-side cache of a stream connector's properties. Each property has a backing field, a
	/// public Changed event, and a Fetch method that reads it from the device. A case in
	/// SynchronizeAllPropertiesHandler applies change notifications, and both paths end in the
	/// matching On...Changed method.
	/// </summary>
	public class OcaStreamConnectorPropertiesBase : OcaAgentPropertiesBase
	{
		/// <summary>
		/// Null until a fetch or a change notification sets it.
		/// </summary>
		private byte[] _IDAdvertised;
		public event EventHandler<byte[]> IDAdvertisedChanged
		{
			// The handler list changes under EventLock; RegisterPropertyChanged runs after the
			// lock is released.
			add { lock(EventLock) { _IDAdvertisedChanged += value; } RegisterPropertyChanged(); }
			remove { lock(EventLock) { _IDAdvertisedChanged -= value; } UnregisterPropertyChanged(); }
		}
		private event EventHandler<byte[]> _IDAdvertisedChanged;
		/// <summary>
		/// Stores the value before raising events, so handlers that read IDAdvertised see the new
		/// value; the untyped PropertyChanged is raised before the typed event.
		/// </summary>
		private void OnIDAdvertisedChanged(byte[] v)
		{
			_IDAdvertised = v;
			OnPropertyChanged("IDAdvertised");
			_IDAdvertisedChanged?.Invoke(this, v);
		}
		public async Task FetchIDAdvertised()
		{
			object res = await ((OcaStreamConnectorBase)o).TryGetIDAdvertised();
			// The Try call yields either the value or an OcaStatus. NotImplemented leaves the
			// cached value as it was; any other status throws CommandError.
			if (res is OcaStatus) { var e = (OcaStatus)res; if(e == OcaStatus.NotImplemented) return; else throw new CommandError(e); }
			byte[] v = (byte[])res;
			OnIDAdvertisedChanged(v);
		}
		/// <summary>
		/// The setter only sends the set command; the cached value changes when a fetch or a
		/// notification comes back.
		/// </summary>
		public byte[] IDAdvertised { get { return _IDAdvertised; } set { HandleAsyncError(((OcaStreamConnectorBase)o).SetIDAdvertised(value)); } }
		/// <summary>
		/// Nullable, so that null means the value is not yet known.
		/// </summary>
		private uint? _OwnerNetwork;
		public event EventHandler<uint> OwnerNetworkChanged
		{
			add { lock(EventLock) { _OwnerNetworkChanged += value; } RegisterPropertyChanged(); }
			remove { lock(EventLock) { _OwnerNetworkChanged -= value; } UnregisterPropertyChanged(); }
		}
		private event EventHandler<uint> _OwnerNetworkChanged;
		private void OnOwnerNetworkChanged(uint v)
		{
			_OwnerNetwork = v;
			OnPropertyChanged("OwnerNetwork");
			_OwnerNetworkChanged?.Invoke(this, v);
		}
		public async Task FetchOwnerNetwork()
		{
			object res = await ((OcaStreamConnectorBase)o).TryGetOwnerNetwork();
			if (res is OcaStatus) { var e = (OcaStatus)res; if(e == OcaStatus.NotImplemented) return; else throw new CommandError(e); }
			uint v = (uint)res;
			OnOwnerNetworkChanged(v);
		}
		/// <summary>
		/// A null assignment throws ArgumentException before anything is sent.
		/// </summary>
		public uint? OwnerNetwork { get { return _OwnerNetwork; } set { if (value == null) throw new ArgumentException("Argument cannot be null."); HandleAsyncError(((OcaStreamConnectorBase)o).SetOwnerNetwork((uint)value)); } }
		private Dictionary<ushort, uint> _Pins;
		public event EventHandler<Dictionary<ushort, uint>> PinsChanged
		{
			add { lock(EventLock) { _PinsChanged += value; } RegisterPropertyChanged(); }
			remove { lock(EventLock) { _PinsChanged -= value; } UnregisterPropertyChanged(); }
		}
		private event EventHandler<Dictionary<ushort, uint>> _PinsChanged;
		private void OnPinsChanged(Dictionary<ushort, uint> v)
		{
			_Pins = v;
			OnPropertyChanged("Pins");
			_PinsChanged?.Invoke(this, v);
		}
		public async Task FetchPins()
		{
			object res = await ((OcaStreamConnectorBase)o).TryGetPins();
			if (res is OcaStatus) { var e = (OcaStatus)res; if(e == OcaStatus.NotImplemented) return; else throw new CommandError(e); }
			Dictionary<ushort, uint> v = (Dictionary<ushort, uint>)res;
			OnPinsChanged(v);
		}
		/// <summary>
		/// No setter: Pins is read-only here, like Status and Streams.
		/// </summary>
		public Dictionary<ushort, uint> Pins { get { return _Pins; } }
		private OcaNetworkMediaSourceOrSink? _SourceOrSink;
		public event EventHandler<OcaNetworkMediaSourceOrSink> SourceOrSinkChanged
		{
			add { lock(EventLock) { _SourceOrSinkChanged += value; } RegisterPropertyChanged(); }
			remove { lock(EventLock) { _SourceOrSinkChanged -= value; } UnregisterPropertyChanged(); }
		}
		private event EventHandler<OcaNetworkMediaSourceOrSink> _SourceOrSinkChanged;
		private void OnSourceOrSinkChanged(OcaNetworkMediaSourceOrSink v)
		{
			_SourceOrSink = v;
			OnPropertyChanged("SourceOrSink");
			_SourceOrSinkChanged?.Invoke(this, v);
		}
		public async Task FetchSourceOrSink()
		{
			object res = await ((OcaStreamConnectorBase)o).TryGetSourceOrSink();
			if (res is OcaStatus) { var e = (OcaStatus)res; if(e == OcaStatus.NotImplemented) return; else throw new CommandError(e); }
			OcaNetworkMediaSourceOrSink v = (OcaNetworkMediaSourceOrSink)res;
			OnSourceOrSinkChanged(v);
		}
		public OcaNetworkMediaSourceOrSink? SourceOrSink { get { return _SourceOrSink; } set { if (value == null) throw new ArgumentException("Argument cannot be null."); HandleAsyncError(((OcaStreamConnectorBase)o).SetSourceOrSink((OcaNetworkMediaSourceOrSink)value)); } }
		private OcaStreamConnectorStatus? _Status;
		public event EventHandler<OcaStreamConnectorStatus> StatusChanged
		{
			add { lock(EventLock) { _StatusChanged += value; } RegisterPropertyChanged(); }
			remove { lock(EventLock) { _StatusChanged -= value; } UnregisterPropertyChanged(); }
		}
		private event EventHandler<OcaStreamConnectorStatus> _StatusChanged;
		private void OnStatusChanged(OcaStreamConnectorStatus v)
		{
			_Status = v;
			OnPropertyChanged("Status");
			_StatusChanged?.Invoke(this, v);
		}
		public async Task FetchStatus()
		{
			object res = await ((OcaStreamConnectorBase)o).TryGetStatus();
			if (res is OcaStatus) { var e = (OcaStatus)res; if(e == OcaStatus.NotImplemented) return; else throw new CommandError(e); }
			OcaStreamConnectorStatus v = (OcaStreamConnectorStatus)res;
			OnStatusChanged(v);
		}
		public OcaStreamConnectorStatus? Status { get { return _Status; } }
		private Dictionary<ushort, OcaStream> _Streams;
		public event EventHandler<Dictionary<ushort, OcaStream>> StreamsChanged
		{
			add { lock(EventLock) { _StreamsChanged += value; } RegisterPropertyChanged(); }
			remove { lock(EventLock) { _StreamsChanged -= value; } UnregisterPropertyChanged(); }
		}
		private event EventHandler<Dictionary<ushort, OcaStream>> _StreamsChanged;
		private void OnStreamsChanged(Dictionary<ushort, OcaStream> v)
		{
			_Streams = v;
			OnPropertyChanged("Streams");
			_StreamsChanged?.Invoke(this, v);
		}
		public async Task FetchStreams()
		{
			object res = await ((OcaStreamConnectorBase)o).TryGetStreams();
			if (res is OcaStatus) { var e = (OcaStatus)res; if(e == OcaStatus.NotImplemented) return; else throw new CommandError(e); }
			Dictionary<ushort, OcaStream> v = (Dictionary<ushort, OcaStream>)res;
			OnStreamsChanged(v);
		}
		public Dictionary<ushort, OcaStream> Streams { get { return _Streams; } }
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// Levels below 3 belong to base classes and are passed there; levels above 3 are
			// ignored. Level 3 matches the three-element ClassID below.
			if (ID.DefLevel > 3) return;
			if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			// Each case decodes from offset 0. Only CurrentChanged updates the cache; other change
			// types are decoded and then discarded.
			switch (ID.PropertyIndex) {
				case 2:
					byte[] v2; OCP1.DecodeBlob(data, (uint)0, out v2);
					if (type == OcaPropertyChangeType.CurrentChanged) OnIDAdvertisedChanged(v2);
					break;
				case 1:
					uint v1; OCP1.DecodeUInt32(data, (uint)0, out v1);
					if (type == OcaPropertyChangeType.CurrentChanged) OnOwnerNetworkChanged(v1);
					break;
				case 5:
					// Maps take a key decoder and a value decoder, here UInt16 keys to UInt32
					// values.
					Dictionary<ushort, uint> v5; OCP1.DecodeMap<ushort, uint>(data, (uint)0, out v5, OCP1.DecodeUInt16, OCP1.DecodeUInt32);
					if (type == OcaPropertyChangeType.CurrentChanged) OnPinsChanged(v5);
					break;
				case 3:
					OcaNetworkMediaSourceOrSink v3; EncodersOcaNetworkMediaSourceOrSink.OCP1Decode(data, 0, out v3);
					if (type == OcaPropertyChangeType.CurrentChanged) OnSourceOrSinkChanged(v3);
					break;
				case 6:
					OcaStreamConnectorStatus v6; EncodersOcaStreamConnectorStatus.OCP1Decode(data, 0, out v6);
					if (type == OcaPropertyChangeType.CurrentChanged) OnStatusChanged(v6);
					break;
				case 4:
					Dictionary<ushort, OcaStream> v4; OCP1.DecodeMap<ushort, OcaStream>(data, (uint)0, out v4, OCP1.DecodeUInt16, OcaStream.OCP1Decode);
					if (type == OcaPropertyChangeType.CurrentChanged) OnStreamsChanged(v4);
					break;
			}
		}
		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{
			// Base class properties come first in the list, and a name in the blacklist skips that
			// property's fetch. The tasks are returned without being awaited.
			var tasks = base.FetchAllProperties(blacklist);
			if (blacklist == null || !blacklist.Contains("IDAdvertised")) tasks.Add(FetchIDAdvertised());
			if (blacklist == null || !blacklist.Contains("OwnerNetwork")) tasks.Add(FetchOwnerNetwork());
			if (blacklist == null || !blacklist.Contains("Pins")) tasks.Add(FetchPins());
			if (blacklist == null || !blacklist.Contains("SourceOrSink")) tasks.Add(FetchSourceOrSink());
			if (blacklist == null || !blacklist.Contains("Status")) tasks.Add(FetchStatus());
			if (blacklist == null || !blacklist.Contains("Streams")) tasks.Add(FetchStreams());
			return tasks;
		}
		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			var properties = base.GetAllOcaPropertyValues();
			// Dictionary.Add throws on a repeated key, so these names must differ from those the
			// base classes add.
			properties.Add("IDAdvertised", IDAdvertised);
			// Nullable properties that were never fetched are stored as null.
			properties.Add("OwnerNetwork", OwnerNetwork);
			properties.Add("Pins", Pins);
			properties.Add("SourceOrSink", SourceOrSink);
			properties.Add("Status", Status);
			properties.Add("Streams", Streams);
			return properties;
		}
		public OcaStreamConnectorPropertiesBase(ObjectBase o) : base(o) {}
		/// <summary>
		/// Three elements, matching the DefLevel 3 that SynchronizeAllPropertiesHandler handles
		/// itself.
		/// </summary>
		public static readonly ushort[] ClassID = new ushort[] { 1, 2, 11 };
		public static readonly ushort ClassVersion = 2;
	}
	public class OcaStreamConnectorProperties : OcaStreamConnectorPropertiesBase, IRemoteProperties<OcaStreamConnector>
	{
		public OcaStreamConnector GetObject()
		{
			// Returns the stored object typed as the OcaStreamConnector passed to the constructor.
			return (OcaStreamConnector)o;
		}
		public OcaStreamConnectorProperties(OcaStreamConnector o) : base(o) {}
	}
}
