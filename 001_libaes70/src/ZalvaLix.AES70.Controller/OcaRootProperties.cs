using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Abstract class which constitutes the singleton root of the OCA object model.
	/// </summary>
	public class OcaRootPropertiesBase : ObjectPropertiesBase
	{
		/// <summary>
		/// {1} is the path OCC.CreateObject maps to OcaRoot.
		/// </summary>
		public static readonly ushort[] ClassID = new ushort[] { 1 };
		public static readonly ushort ClassVersion = 2;

		#region Property Lockable

		private bool? _Lockable;
		private event EventHandler<bool> _LockableChanged;

		public event EventHandler<bool> LockableChanged
		{
			// Every add calls RegisterPropertyChanged once and every remove calls
			// UnregisterPropertyChanged once, both outside the lock.
			add
			{
				lock (EventLock)
				{
					_LockableChanged += value;
				}
				RegisterPropertyChanged();
			}
			remove
			{
				lock (EventLock)
				{
					_LockableChanged -= value;
				}
				UnregisterPropertyChanged();
			}
		}

		private void OnLockableChanged(bool v)
		{
			// The field is stored before either notification so that handlers reading Lockable
			// already see the new value.
			_Lockable = v;
			OnPropertyChanged(nameof(Lockable));
			_LockableChanged?.Invoke(this, v);
		}

		/// <summary>
		/// Asynchronously requests the property's value from the device.
		/// </summary>
		public async Task FetchLockable()
		{
			// A NotImplemented reply leaves Lockable null, meaning unknown, and raises no events.
			// Any other non-value reply throws CommandError.
			var response = await ((OcaRootBase)o).TryGetLockable();
			bool v;
			if (response is OcaStatus status)
			{
				if (status == OcaStatus.NotImplemented)
					return;
				else
					throw new CommandError(status);
			}
			else
			{
				v = (bool)response;
			}
			OnLockableChanged(v);
		}

		/// <summary>
		/// Indicates whether the OCA root singleton object is read-only (false) or can be read and written (true).
		/// </summary>
		public bool? Lockable => _Lockable;

		#endregion
		#region Property Role

		private string _Role;
		private event EventHandler<string> _RoleChanged;

		public event EventHandler<string> RoleChanged
		{
			add
			{
				lock (EventLock)
				{
					_RoleChanged += value;
				}
				RegisterPropertyChanged();
			}
			remove
			{
				lock (EventLock)
				{
					_RoleChanged -= value;
				}
				UnregisterPropertyChanged();
			}
		}

		private void OnRoleChanged(string v)
		{
			_Role = v;
			OnPropertyChanged(nameof(Role));
			_RoleChanged?.Invoke(this, v);
		}

		/// <summary>
		/// Asynchronously requests the property's value from the device.
		/// </summary>
		public async Task FetchRole()
		{
			var response = await ((OcaRootBase)o).TryGetRole();
			string v;
			if (response is OcaStatus status)
			{
				if (status == OcaStatus.NotImplemented)
					return;
				else
					throw new CommandError(status);
			}
			else
			{
				v = (string)response;
			}
			OnRoleChanged(v);
		}

		/// <summary>
		/// Contains a label for the role played by the device or of the services performed on the device, for reference purposes.
		/// </summary>
		public string Role => _Role;

		#endregion
		#region Synchronization

		// Verifies the incoming property change and calls the respective setter
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// Filter out mismatching PropertyIDs
			if (ID.DefLevel > 1)
				return;
			// If this class does not handle the property, pass it down to the base class handler (recursively)
			if (ID.DefLevel < 1)
			{
				// Lower DefLevels belong to ancestor classes and are handed down. Higher ones
				// belong to subclasses and were ignored above.
				base.SynchronizeAllPropertiesHandler(ID, data, type);
				return;
			}

			// Call OCA object level property setters
			switch (ID.PropertyIndex)
			{
				// Lockable
				case 4:
					{
						// Only CurrentChanged notifications update the cached value; other change
						// types are decoded and then dropped.
						bool v; OCP1.DecodeBoolean(data, 0, out v);
						if (type == OcaPropertyChangeType.CurrentChanged) OnLockableChanged(v);
						break;
					}
				// Role
				case 5:
					{
						string v; OCP1.DecodeString(data, 0, out v);
						if (type == OcaPropertyChangeType.CurrentChanged) OnRoleChanged(v);
						break;
					}
			}
		}

		/// <summary>
		/// Returns an awaitable task for each property making a request to the device to get its initial value. Useful for group requests.
		/// </summary>
		/// <returns>List of awaitable request tasks</returns>
		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{
			var tasks = base.FetchAllProperties(blacklist);
			// A null blacklist fetches every property, and the base-class fetches are listed
			// before this level's.
			if (blacklist == null || !blacklist.Contains("Lockable")) tasks.Add(FetchLockable());
			if (blacklist == null || !blacklist.Contains("Role")) tasks.Add(FetchRole());
			return tasks;
		}

		// Returns all OCA property values
		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			var dict = base.GetAllOcaPropertyValues();
			// Dictionary.Add throws on a duplicate key, so these names must differ from every
			// inherited one. Properties that were never fetched appear as null.
			dict.Add("Lockable", Lockable);
			dict.Add("Role", Role);
			return dict;
		}

		#endregion
		#region Standard class methods

		public OcaRootPropertiesBase(ObjectBase o) : base(o) { }

		#endregion
	}

	/// <summary>
	/// Abstract class which constitutes the singleton root of the OCA object model.
	/// </summary>
	public class OcaRootProperties : OcaRootPropertiesBase, IRemoteProperties<OcaRoot>
	{
		#region Standard class methods

		// Public type-specific getter for typed object
		public new OcaRoot GetObject() => (OcaRoot)o;

		// Type-specific constructor
		public OcaRootProperties(OcaRoot o) : base(o) { }

		#endregion
	}
}
