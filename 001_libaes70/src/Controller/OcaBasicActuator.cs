/*
 * Adds no properties of its own. Both overrides pass straight through to the actuator base, and
 * the class supplies only the identity constants and the typed GetObject cast.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    public class OcaBasicActuatorPropertiesBase : OcaActuatorPropertiesBase
    {


        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            return base.FetchAllProperties(blacklist);
        }

        /// <summary>
        /// The actuators derived from this class extend these four entries by one, for example
        /// 1,1,1,1,10 for the float32 actuator, and treat level 5 as their own.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 1 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            return base.GetAllOcaPropertyValues();
        }

        public OcaBasicActuatorPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaBasicActuatorProperties : OcaBasicActuatorPropertiesBase, IRemoteProperties<OcaBasicActuator>
    {
        public OcaBasicActuator GetObject()
        {
            return (OcaBasicActuator)o;
        }
        public OcaBasicActuatorProperties(OcaBasicActuator o) : base(o)
        {
        }
    }
}
