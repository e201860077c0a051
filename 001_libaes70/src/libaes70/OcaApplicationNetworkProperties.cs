/*
 * Adds to OcaApplicationNetworkPropertiesBase a constructor that takes an OcaApplicationNetwork
 * and a GetObject that casts the wrapped object back to that type.
 */
namespace ZalvaLix.AES70.Controller
{
    public class OcaApplicationNetworkProperties : OcaApplicationNetworkPropertiesBase, IRemoteProperties<OcaApplicationNetwork>
    {
        public OcaApplicationNetwork GetObject()
        {
            return (OcaApplicationNetwork)o;
        }

        public OcaApplicationNetworkProperties(OcaApplicationNetwork o) : base(o)
        {
        }
    }
}
