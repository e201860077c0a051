/*
 * Defines the controller-side property cache for the basic sensor class, which adds no properties
 * of its own. The ClassID and ClassVersion here are this class's identifiers, and the fetch and
 * value-listing overrides pass straight to the sensor base. OcaBasicSensorProperties then gives
 * typed access to the wrapped object.
 */
using OCP1 = ZalvaLix.AES70.OCP1;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaBasicSensorPropertiesBase : OcaSensorPropertiesBase
	{
		public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1 };
		public static readonly ushort ClassVersion = 2;

		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{

			return base.FetchAllProperties(blacklist);
		}

		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			return base.GetAllOcaPropertyValues();
		}

		public OcaBasicSensorPropertiesBase(ObjectBase o) : base(o) { }
	};

	public class OcaBasicSensorProperties : OcaBasicSensorPropertiesBase, IRemoteProperties<OcaBasicSensor>
	{
		/// <summary>
		/// Casts the stored object back to OcaBasicSensor. The constructor below only accepts that
		/// type, so the cast holds for instances built through it.
		/// </summary>
		public OcaBasicSensor GetObject()
		{
			return (OcaBasicSensor)o;
		}

		public OcaBasicSensorProperties(OcaBasicSensor o) : base(o) { }
	};
}
