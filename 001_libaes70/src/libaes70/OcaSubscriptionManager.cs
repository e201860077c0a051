/*
 * Wraps a remote subscription manager for controllers. It has no properties of its own, so the
 * overrides of FetchAllProperties and GetAllOcaPropertyValues return exactly what
 * OcaManagerPropertiesBase produces. OcaSubscriptionManagerProperties adds a constructor
 * restricted to OcaSubscriptionManager and a cast back to that type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    public class OcaSubscriptionManagerPropertiesBase : OcaManagerPropertiesBase
    {
        public static readonly ushort[] ClassID = { 0x0001, 0x0003, 0x0004 };

        /// <summary>
        /// Class version corresponding to this *CS* API release.
        /// </summary>
        public static readonly ushort ClassVersion = 2;

        #region Property handlers

        #endregion

        /// <inheritdoc />
        public override List<Task> FetchAllProperties(HashSet<string>? blacklist=null)
        {
            // With nothing added, the blacklist only filters names known to the base classes.
            return base.FetchAllProperties(blacklist);
        }

        /// <inheritdoc />
        public override Dictionary<string, object?> GetAllOcaPropertyValues()
        {
            // The dictionary holds only inherited entries.
            return base.GetAllOcaPropertyValues();
        }

        public OcaSubscriptionManagerPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaSubscriptionManagerProperties : OcaSubscriptionManagerPropertiesBase, IRemoteProperties<OcaSubscriptionManager>
    {
        public OcaSubscriptionManager GetObject()
        {
            return (OcaSubscriptionManager)o;
        }

        public OcaSubscriptionManagerProperties(OcaSubscriptionManager o) : base(o)
        {
        }
    }
}
