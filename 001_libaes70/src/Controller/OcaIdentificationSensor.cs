/*
 * Supplies the identification sensor's property holder, which adds no properties beyond its class
 * ID and version, and a typed wrapper whose GetObject hands back the remote sensor it was built
 * on.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaIdentificationSensorPropertiesBase : OcaSensorPropertiesBase
    {
        // OcaIdentificationSensor defines no properties of its own, only the Identify event
        // (see OcaIdentificationSensorBase.Identify).

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 6 };
        public static readonly ushort ClassVersion = 2;

        public OcaIdentificationSensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaIdentificationSensorProperties : OcaIdentificationSensorPropertiesBase, IRemoteProperties<OcaIdentificationSensor>
    {
        public OcaIdentificationSensor GetObject()
        {
            // The cast holds because the only constructor accepts an OcaIdentificationSensor.
            return (OcaIdentificationSensor)o;
        }
        public OcaIdentificationSensorProperties(OcaIdentificationSensor o) : base(o)
        {
        }
    }
}
