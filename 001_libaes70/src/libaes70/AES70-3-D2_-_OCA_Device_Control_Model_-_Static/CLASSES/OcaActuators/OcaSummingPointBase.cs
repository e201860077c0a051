#region Using Directives

using System.Collections.Generic;

#endregion

namespace ZalvaLix.AES70.Controller
{
    public class OcaSummingPointBase : OcaActuatorBase
    {
        public OcaSummingPointBase(Device device, uint ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Hides the base static method but returns exactly its list.
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            return OcaActuatorBase.OcaPropertyNames();
        }

        public static new readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 22 };
        public static readonly ushort ClassVersion = 1;
    }
}
