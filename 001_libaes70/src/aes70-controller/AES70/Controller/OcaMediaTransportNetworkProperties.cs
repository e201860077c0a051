/*
 * Typed wrapper that gives the property cache of an OcaMediaTransportNetwork and returns that same
 * object, already cast, from GetObject.
 */
using System.Net.Sockets;

namespace ZalvaLix.AES70.Controller;

public class OcaMediaTransportNetworkProperties : OcaMediaTransportNetworkPropertiesBase, IRemoteProperties<OcaMediaTransportNetwork>
{
    /// <summary>
    /// Hides the base GetObject with a version typed to OcaMediaTransportNetwork; the cast holds
    /// because the constructor only accepts that type.
    /// </summary>
    public new OcaMediaTransportNetwork GetObject()
    {
        return (OcaMediaTransportNetwork)o;
    }

    #region Class OcaMediaTransportNetwork values

    public OcaMediaTransportNetworkProperties(OcaMediaTransportNetwork  o) : base(o) { }

    #endregion
}
