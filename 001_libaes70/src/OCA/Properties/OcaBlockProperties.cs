/*
 * Keeps a local copy of a remote block's six properties: Type, Members, SignalPaths,
 * MostRecentParamSetIdentifier, GlobalType and ONoMap. Each property has an async FetchX that
 * calls the matching TryGet on the block, an OnXChanged that stores the value and raises the
 * change events, and a read-only accessor. Device notifications reach the same OnXChanged methods
 * through SynchronizeAllPropertiesHandler. FetchAllProperties and GetAllOcaPropertyValues extend
 * the worker base's lists, so one call covers every level of the class chain. OcaBlockProperties
 * adds typed access to the wrapped OcaBlock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaBlockPropertiesBase : OcaWorkerPropertiesBase
	{
		public static readonly ushort[] ClassID = new ushort[] { 1, 1, 3 };
		public static readonly ushort ClassVersion = 2;

		/// <summary>
		/// Nullable so that "not yet known" (null) can be told apart from a real block type value
		/// such as 0. The event below still carries a plain uint.
		/// </summary>
		private uint? _Type;
		private event EventHandler<uint> _TypeChanged;

		/// <summary>
		/// Stores the value first, then raises the untyped notification named "Type", then the
		/// typed event, so handlers see the updated value.
		/// </summary>
		private void OnTypeChanged(uint v)
		{
			_Type = v;
			OnPropertyChanged("Type");
			_TypeChanged?.Invoke(this, v);
		}

		public event EventHandler<uint> TypeChanged
		{
			// EventLock guards only the delegate change. RegisterPropertyChanged and
			// UnregisterPropertyChanged run outside it, one call per add or remove.
			add { lock (EventLock) { _TypeChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _TypeChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// The getter is TryGetBlockType, while the property is cached under the name "Type".
		/// </summary>
		public async Task FetchType()
		{
			object result = await ((OcaBlockBase)o).TryGetBlockType();

			if (result is OcaStatus st)
			{
				// A NotImplemented reply leaves _Type as it was, so Type can stay null after a
				// fetch that completed without error.
				if (st == OcaStatus.NotImplemented)
					return;

				throw new CommandError(st);
			}

			// Unboxes the result. A non-status result is expected to be a boxed uint for this cast
			// to succeed.
			uint v = (uint)result;
			OnTypeChanged(v);
		}
		public uint? Type
		{
			get { return _Type; }
		}
		/// <summary>
		/// Replaced as a whole array on each update. The array handed to subscribers is the same
		/// one that is cached.
		/// </summary>
		private OcaObjectIdentification[] _Members;
		private event EventHandler<OcaObjectIdentification[]> _MembersChanged;

		private void OnMembersChanged(OcaObjectIdentification[] v)
		{
			_Members = v;
			OnPropertyChanged("Members");
			_MembersChanged?.Invoke(this, v);
		}

		public event EventHandler<OcaObjectIdentification[]> MembersChanged
		{
			add { lock (EventLock) { _MembersChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _MembersChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchMembers()
		{
			object result = await ((OcaBlockBase)o).TryGetMembers();

			if (result is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented)
					return;

				throw new CommandError(st);
			}

			OcaObjectIdentification[] v = (OcaObjectIdentification[])result;
			OnMembersChanged(v);
		}
		public OcaObjectIdentification[] Members
		{
			get { return _Members; }
		}
		/// <summary>
		/// Keyed by ushort as decoded from the OCP1 map. A notification replaces the whole
		/// dictionary rather than patching single paths.
		/// </summary>
		private Dictionary<ushort, OcaSignalPath> _SignalPaths;
		private event EventHandler<Dictionary<ushort, OcaSignalPath>> _SignalPathsChanged;

		private void OnSignalPathsChanged(Dictionary<ushort, OcaSignalPath> v)
		{
			_SignalPaths = v;
			OnPropertyChanged("SignalPaths");
			_SignalPathsChanged?.Invoke(this, v);
		}

		public event EventHandler<Dictionary<ushort, OcaSignalPath>> SignalPathsChanged
		{
			add { lock (EventLock) { _SignalPathsChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _SignalPathsChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchSignalPaths()
		{
			object result = await ((OcaBlockBase)o).TryGetSignalPaths();

			if (result is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented)
					return;

				throw new CommandError(st);
			}

			Dictionary<ushort, OcaSignalPath> v = (Dictionary<ushort, OcaSignalPath>)result;
			OnSignalPathsChanged(v);
		}
		public Dictionary<ushort, OcaSignalPath> SignalPaths
		{
			get { return _SignalPaths; }
		}
		/// <summary>
		/// Nullable like _Type, so null means no identifier has been received yet.
		/// </summary>
		private OcaLibVolIdentifier? _MostRecentParamSetIdentifier;
		private event EventHandler<OcaLibVolIdentifier> _MostRecentParamSetIdentifierChanged;

		private void OnMostRecentParamSetIdentifierChanged(OcaLibVolIdentifier v)
		{
			_MostRecentParamSetIdentifier = v;
			OnPropertyChanged("MostRecentParamSetIdentifier");
			_MostRecentParamSetIdentifierChanged?.Invoke(this, v);
		}

		public event EventHandler<OcaLibVolIdentifier> MostRecentParamSetIdentifierChanged
		{
			add { lock (EventLock) { _MostRecentParamSetIdentifierChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _MostRecentParamSetIdentifierChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// Follows the same pattern as the other fetches: quiet return on NotImplemented,
		/// CommandError on any other status, otherwise cache and notify.
		/// </summary>
		public async Task FetchMostRecentParamSetIdentifier()
		{
			object result = await ((OcaBlockBase)o).TryGetMostRecentParamSetIdentifier();

			if (result is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented)
					return;

				throw new CommandError(st);
			}

			OcaLibVolIdentifier v = (OcaLibVolIdentifier)result;
			OnMostRecentParamSetIdentifierChanged(v);
		}
		public OcaLibVolIdentifier? MostRecentParamSetIdentifier
		{
			get { return _MostRecentParamSetIdentifier; }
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
			object result = await ((OcaBlockBase)o).TryGetGlobalType();

			if (result is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented)
					return;

				throw new CommandError(st);
			}

			OcaGlobalTypeIdentifier v = (OcaGlobalTypeIdentifier)result;
			OnGlobalTypeChanged(v);
		}
		/// <summary>
		/// Read-only here, unlike the block factory's GlobalType, which also has a setter. This
		/// class changes it only through fetch or notification.
		/// </summary>
		public OcaGlobalTypeIdentifier GlobalType
		{
			get { return _GlobalType; }
		}
		/// <summary>
		/// Both keys and values are decoded as UInt32 in the notification handler.
		/// </summary>
		private Dictionary<uint, uint> _ONoMap;
		private event EventHandler<Dictionary<uint, uint>> _ONoMapChanged;

		private void OnONoMapChanged(Dictionary<uint, uint> v)
		{
			_ONoMap = v;
			OnPropertyChanged("ONoMap");
			_ONoMapChanged?.Invoke(this, v);
		}

		public event EventHandler<Dictionary<uint, uint>> ONoMapChanged
		{
			add { lock (EventLock) { _ONoMapChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _ONoMapChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// Errors other than NotImplemented throw CommandError inside the task, so
		/// FetchAllProperties callers see them when they await.
		/// </summary>
		public async Task FetchONoMap()
		{
			object result = await ((OcaBlockBase)o).TryGetONoMap();

			if (result is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented)
					return;

				throw new CommandError(st);
			}

			Dictionary<uint, uint> v = (Dictionary<uint, uint>)result;
			OnONoMapChanged(v);
		}
		public Dictionary<uint, uint> ONoMap
		{
			get { return _ONoMap; }
		}

		/// <summary>
		/// Properties from deeper classes are ignored, and lower levels are passed up to the base
		/// handler. Level 3 selects by PropertyIndex, 1 to 6. For example, index 6 decodes a
		/// uint-to-uint map into ONoMap. Any other index matches no case and does nothing.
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

			switch (ID.PropertyIndex)
			{
				case 1:
				{
					// Decodes from offset 0. The value is boxed into the nullable _Type only if
					// the change type is CurrentChanged.
					OCP1.DecodeUInt32(data, 0, out UInt32 v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnTypeChanged(v);
					break;
				}

				case 2:
				{
					// The element decoder is passed in so that DecodeArray can read each
					// OcaObjectIdentification in turn.
					OCP1.DecodeArray(data, 0, out OcaObjectIdentification[] v, OcaObjectIdentification.OCP1Decode);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnMembersChanged(v);
					break;
				}

				case 3:
				{
					// DecodeMap takes separate key and value decoders, here UInt16 keys and
					// OcaSignalPath values.
					OCP1.DecodeMap(data, 0, out Dictionary<ushort, OcaSignalPath> v, OCP1.DecodeUInt16, OcaSignalPath.OCP1Decode);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnSignalPathsChanged(v);
					break;
				}

				case 4:
				{
					// Uses the struct's own static decoder rather than an OCP1 helper. Other
					// change types decode the value and discard it.
					OcaLibVolIdentifier.OCP1Decode(data, 0, out OcaLibVolIdentifier v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnMostRecentParamSetIdentifierChanged(v);
					break;
				}

				case 5:
				{
					OcaGlobalTypeIdentifier.OCP1Decode(data, 0, out OcaGlobalTypeIdentifier v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnGlobalTypeChanged(v);
					break;
				}

				case 6:
				{
					// UInt32 is passed twice, once for keys and once for values.
					OCP1.DecodeMap(data, 0, out Dictionary<uint, uint> v, OCP1.DecodeUInt32, OCP1.DecodeUInt32);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnONoMapChanged(v);
					break;
				}
			}
		}

		/// <summary>
		/// Starts the base fetches first, then up to six of this class's own, each skipped when its
		/// exact name is in the blacklist. With a null blacklist, all six are added after the base
		/// tasks.
		/// </summary>
		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{

			List<Task> result = base.FetchAllProperties(blacklist);

			// The string "Type" must match the name used in GetAllOcaPropertyValues and
			// OnPropertyChanged, not the getter name BlockType.
			if (blacklist is null || !blacklist.Contains("Type"))
				result.Add(FetchType());
			if (blacklist is null || !blacklist.Contains("Members"))
				result.Add(FetchMembers());
			if (blacklist is null || !blacklist.Contains("SignalPaths"))
				result.Add(FetchSignalPaths());
			if (blacklist is null || !blacklist.Contains("MostRecentParamSetIdentifier"))
				result.Add(FetchMostRecentParamSetIdentifier());
			if (blacklist is null || !blacklist.Contains("GlobalType"))
				result.Add(FetchGlobalType());
			if (blacklist is null || !blacklist.Contains("ONoMap"))
				result.Add(FetchONoMap());

			return result;
		}

		/// <summary>
		/// Takes a snapshot of the cached values on top of the base dictionary. Dictionary.Add
		/// throws if a key is already present, so these names must not collide with keys the base
		/// class adds.
		/// </summary>
		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			Dictionary<string, object> result = base.GetAllOcaPropertyValues();

			// Type and MostRecentParamSetIdentifier are boxed as nullable values, so an unfetched
			// one appears as null.
			result.Add("Type", Type);
			result.Add("Members", Members);
			result.Add("SignalPaths", SignalPaths);
			result.Add("MostRecentParamSetIdentifier", MostRecentParamSetIdentifier);
			result.Add("GlobalType", GlobalType);
			result.Add("ONoMap", ONoMap);

			return result;
		}

		/// <summary>
		/// Accepts any ObjectBase. The fetch methods cast it to OcaBlockBase, so any other object
		/// fails on the first fetch.
		/// </summary>
		public OcaBlockPropertiesBase(ObjectBase o) : base(o) { }
	};

	public class OcaBlockProperties : OcaBlockPropertiesBase, IRemoteProperties<OcaBlock>
	{
		/// <summary>
		/// Casts the stored object back to OcaBlock. The constructor below only accepts that type.
		/// </summary>
		public OcaBlock GetObject()
		{
			return (OcaBlock)o;
		}

		public OcaBlockProperties(OcaBlock o) : base(o) { }
	};
}
