/*
 * Controller-side wrapper for a remote security manager that declares no properties of its own.
 * Fetching, listing values and notification handling all fall through to OcaManagerPropertiesBase.
 * OcaSecurityManagerProperties only adds a typed accessor to the wrapped object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    public class OcaSecurityManagerPropertiesBase : OcaManagerPropertiesBase
    {
        public static readonly ushort[] ClassID = { 0x0001, 0x0003, 0x0002 };

        /// <summary>
        /// Class version corresponding to this *CS* API release.
        /// </summary>
        public static readonly ushort ClassVersion = 2;

        #region Property handlers

        #endregion

        /// <inheritdoc />
        public override List<Task> FetchAllProperties(HashSet<string>? blacklist=null)
        {
            // The returned list holds only the base class's fetch tasks, and the blacklist is
            // passed on unchanged.
            return base.FetchAllProperties(blacklist);
        }

        /// <inheritdoc />
        public override Dictionary<string, object?> GetAllOcaPropertyValues()
        {
            return base.GetAllOcaPropertyValues();
        }

        public OcaSecurityManagerPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaSecurityManagerProperties : OcaSecurityManagerPropertiesBase, IRemoteProperties<OcaSecurityManager>
    {
        public OcaSecurityManager GetObject()
        {
            return (OcaSecurityManager)o;
        }

        public OcaSecurityManagerProperties(OcaSecurityManager o) : base(o)
        {
        }
    }
}
