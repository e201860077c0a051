/*
 * Keeps a local copy of a remote block factory's four properties: ProtoPorts, ProtoMembers,
 * ProtoSignalPaths and GlobalType. Values get into the cache in two ways. A FetchX call reads the
 * property from the remote object, and SynchronizeAllPropertiesHandler decodes property-change
 * notifications. Both routes end in the same OnXChanged method, which stores the value and raises
 * the untyped and typed change events. FetchAllProperties and GetAllOcaPropertyValues extend the
 * base class's lists, so one call covers the whole class chain. OcaBlockFactoryProperties adds
 * typed access to the wrapped OcaBlockFactory.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaBlockFactoryPropertiesBase : OcaWorkerPropertiesBase
	{
		public static readonly ushort[] ClassID = new ushort[] { 1, 1, 4 };
		public static readonly ushort ClassVersion = 2;

		/// <summary>
		/// Stays null until a fetch succeeds or a CurrentChanged notification for this property is
		/// decoded.
		/// </summary>
		private OcaProtoPort[] _ProtoPorts;
		private event EventHandler<OcaProtoPort[]> _ProtoPortsChanged;

		/// <summary>
		/// Stores the value before raising either event, so handlers that read ProtoPorts see the
		/// new value. The untyped notification fires before the typed event.
		/// </summary>
		private void OnProtoPortsChanged(OcaProtoPort[] v)
		{
			_ProtoPorts = v;
			OnPropertyChanged("ProtoPorts");
			_ProtoPortsChanged?.Invoke(this, v);
		}

		public event EventHandler<OcaProtoPort[]> ProtoPortsChanged
		{
			// The delegate is changed under EventLock, but RegisterPropertyChanged runs after the
			// lock is released. Each add makes one register call and each remove makes one
			// unregister call, so adds and removes should be paired.
			add { lock (EventLock) { _ProtoPortsChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _ProtoPortsChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// The Try call returns either the decoded value or an OcaStatus, and the type test below
		/// tells the two apart.
		/// </summary>
		public async Task FetchProtoPorts()
		{
			object result = await ((OcaBlockFactoryBase)o).TryGetProtoPorts();

			if (result is OcaStatus st)
			{
				// When the device does not implement the getter, the call returns quietly and the
				// cached value stays as it was, possibly null.
				if (st == OcaStatus.NotImplemented)
					return;

				// Any other status becomes a CommandError, which surfaces through the returned
				// Task.
				throw new CommandError(st);
			}

			OcaProtoPort[] v = (OcaProtoPort[])result;
			OnProtoPortsChanged(v);
		}
		public OcaProtoPort[] ProtoPorts
		{
			get { return _ProtoPorts; }
		}
		private OcaProtoObjectIdentification[] _ProtoMembers;
		private event EventHandler<OcaProtoObjectIdentification[]> _ProtoMembersChanged;

		private void OnProtoMembersChanged(OcaProtoObjectIdentification[] v)
		{
			_ProtoMembers = v;
			OnPropertyChanged("ProtoMembers");
			_ProtoMembersChanged?.Invoke(this, v);
		}

		public event EventHandler<OcaProtoObjectIdentification[]> ProtoMembersChanged
		{
			add { lock (EventLock) { _ProtoMembersChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _ProtoMembersChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchProtoMembers()
		{
			object result = await ((OcaBlockFactoryBase)o).TryGetProtoMembers();

			if (result is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented)
					return;

				throw new CommandError(st);
			}

			OcaProtoObjectIdentification[] v = (OcaProtoObjectIdentification[])result;
			OnProtoMembersChanged(v);
		}
		public OcaProtoObjectIdentification[] ProtoMembers
		{
			get { return _ProtoMembers; }
		}
		/// <summary>
		/// The key is the ushort used in the decoded map. Notifications replace the whole
		/// dictionary; no entries are merged.
		/// </summary>
		private Dictionary<ushort, OcaProtoSignalPath> _ProtoSignalPaths;
		private event EventHandler<Dictionary<ushort, OcaProtoSignalPath>> _ProtoSignalPathsChanged;

		private void OnProtoSignalPathsChanged(Dictionary<ushort, OcaProtoSignalPath> v)
		{
			_ProtoSignalPaths = v;
			OnPropertyChanged("ProtoSignalPaths");
			_ProtoSignalPathsChanged?.Invoke(this, v);
		}

		public event EventHandler<Dictionary<ushort, OcaProtoSignalPath>> ProtoSignalPathsChanged
		{
			add { lock (EventLock) { _ProtoSignalPathsChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _ProtoSignalPathsChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchProtoSignalPaths()
		{
			object result = await ((OcaBlockFactoryBase)o).TryGetProtoSignalPaths();

			if (result is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented)
					return;

				throw new CommandError(st);
			}

			Dictionary<ushort, OcaProtoSignalPath> v = (Dictionary<ushort, OcaProtoSignalPath>)result;
			OnProtoSignalPathsChanged(v);
		}
		public Dictionary<ushort, OcaProtoSignalPath> ProtoSignalPaths
		{
			get { return _ProtoSignalPaths; }
		}
		private OcaGlobalTypeIdentifier _GlobalType;
		private event EventHandler<OcaGlobalTypeIdentifier> _GlobalTypeChanged;

		private void OnGlobalTypeChanged(OcaGlobalTypeIdentifier v)
		{
			_GlobalType = v;
			OnPropertyChanged("GlobalType");
			_GlobalTypeChanged?.Invoke(this, v);
		}

		public event EventHandler<OcaGlobalTypeIdentifier> GlobalTypeChanged
		{
			add { lock (EventLock) { _GlobalTypeChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _GlobalTypeChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchGlobalType()
		{
			object result = await ((OcaBlockFactoryBase)o).TryGetGlobalType();

			if (result is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented)
					return;

				throw new CommandError(st);
			}

			OcaGlobalTypeIdentifier v = (OcaGlobalTypeIdentifier)result;
			OnGlobalTypeChanged(v);
		}
		public OcaGlobalTypeIdentifier GlobalType
		{
			get { return _GlobalType; }
			// The setter does not touch _GlobalType. The cache only changes after a later fetch or
			// change notification. Failures of the set are routed to HandleAsyncError instead of
			// being thrown here.
			set
			{
				HandleAsyncError(((OcaBlockFactoryBase)o).SetGlobalType(value));
			}
		}

		/// <summary>
		/// Routes a change notification by definition level, then by property index. For example,
		/// DefLevel 3 with PropertyIndex 3 decodes a ushort-keyed map of OcaProtoSignalPath and
		/// replaces ProtoSignalPaths. An index outside 1 to 4 matches no case and is ignored.
		/// </summary>
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			if (ID.DefLevel > 3) // is not a property of this class
				return;
			if (ID.DefLevel < 3) // this property belongs to a base class
			{
				base.SynchronizeAllPropertiesHandler(ID, data, type);
				return;
			}

			// Every decode starts at offset 0 of data.
			switch (ID.PropertyIndex)
			{
				case 1:
				{
					// The payload is decoded whatever the change type, but only CurrentChanged
					// updates the cache and raises events. Other change types are decoded and
					// dropped.
					OCP1.DecodeArray(data, 0, out OcaProtoPort[] v, OcaProtoPort.OCP1Decode);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnProtoPortsChanged(v);
					break;
				}

				case 2:
				{
					OCP1.DecodeArray(data, 0, out OcaProtoObjectIdentification[] v, OcaProtoObjectIdentification.OCP1Decode);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnProtoMembersChanged(v);
					break;
				}

				case 3:
				{
					OCP1.DecodeMap(data, 0, out Dictionary<ushort, OcaProtoSignalPath> v, OCP1.DecodeUInt16, OcaProtoSignalPath.OCP1Decode);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnProtoSignalPathsChanged(v);
					break;
				}

				case 4:
				{
					OcaGlobalTypeIdentifier.OCP1Decode(data, 0, out OcaGlobalTypeIdentifier v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnGlobalTypeChanged(v);
					break;
				}
			}
		}

		/// <summary>
		/// The base class's fetches are collected first. Each call below starts its fetch right
		/// away, because an async method runs until its first await, so the returned tasks run
		/// concurrently and the caller must await them to see any errors. A null blacklist fetches
		/// all four properties.
		/// </summary>
		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{

			List<Task> result = base.FetchAllProperties(blacklist);

			// Blacklist entries must match these property names exactly. For example, a blacklist
			// of {"GlobalType"} adds only the three Proto fetches to the base list.
			if (blacklist is null || !blacklist.Contains("ProtoPorts"))
				result.Add(FetchProtoPorts());
			if (blacklist is null || !blacklist.Contains("ProtoMembers"))
				result.Add(FetchProtoMembers());
			if (blacklist is null || !blacklist.Contains("ProtoSignalPaths"))
				result.Add(FetchProtoSignalPaths());
			if (blacklist is null || !blacklist.Contains("GlobalType"))
				result.Add(FetchGlobalType());

			return result;
		}

		/// <summary>
		/// Lists the cached values, not fresh ones. Properties never fetched, or not implemented by
		/// the device, appear with their default, for example null for the arrays and the map.
		/// </summary>
		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			Dictionary<string, object> result = base.GetAllOcaPropertyValues();

			result.Add("ProtoPorts", ProtoPorts);
			result.Add("ProtoMembers", ProtoMembers);
			result.Add("ProtoSignalPaths", ProtoSignalPaths);
			result.Add("GlobalType", GlobalType);

			return result;
		}

		public OcaBlockFactoryPropertiesBase(ObjectBase o) : base(o) { }
	};

	public class OcaBlockFactoryProperties : OcaBlockFactoryPropertiesBase, IRemoteProperties<OcaBlockFactory>
	{
		/// <summary>
		/// Casts the stored object back to OcaBlockFactory. The constructor below only accepts that
		/// type.
		/// </summary>
		public OcaBlockFactory GetObject()
		{
			return (OcaBlockFactory)o;
		}

		public OcaBlockFactoryProperties(OcaBlockFactory o) : base(o) { }
	};
}
