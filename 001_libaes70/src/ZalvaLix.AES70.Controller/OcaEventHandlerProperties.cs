// AUTO GENERATED
namespace ZalvaLix.AES70.Controller
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Adds no properties of its own, so every override here passes straight through to
    /// OcaAgentPropertiesBase.
    /// </summary>
    public class OcaEventHandlerPropertiesBase : OcaAgentPropertiesBase
    {
        /// <summary>
        /// The returned list holds only the tasks the base class starts for names not in blacklist.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string>? blacklist=null)
        {
            return base.FetchAllProperties(blacklist);
        }
        public override Dictionary<string, object?> GetAllOcaPropertyValues()
        {
            return base.GetAllOcaPropertyValues();
        }
        public OcaEventHandlerPropertiesBase(ObjectBase o)
            : base(o)
        {
        }
        /// <summary>
        /// The new modifier hides the base class's static ClassID and ClassVersion, so which value
        /// is read depends on the type named at the access site.
        /// </summary>
        new public static readonly ushort[] ClassID = new ushort[] { 1, 2, 8 };
        new public static readonly ushort ClassVersion = 2;
    }
    public class OcaEventHandlerProperties : OcaEventHandlerPropertiesBase, IRemoteProperties<OcaEventHandler>
    {
        public OcaEventHandler GetObject()
        {
            return (OcaEventHandler)o;
        }
        public OcaEventHandlerProperties(OcaEventHandler o)
            : base(o)
        {
        }
    }
}
