using System.Collections.Generic;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace ZalvaLix.AES70.Controller
{
    public interface IRemoteObject
    {
        public ObjectPropertiesBase CreateProperties();
        public Task<ObjectPropertiesBase> FetchProperties(HashSet<string>? blacklist = null);

        public Device GetDevice();
        public uint GetObjectNumber();

        public List<string> GetAllOcaPropertyNames();

        /// Check if the object has a property with the given ID.
        public Task<bool> PropertyExists(OcaPropertyID id);

        /// <summary>
        /// Checks if the given property name is valid for this object.
        /// </summary>
        public Task<bool> PropertyExists(string name);
    }

    /// <summary>
    /// Builds the proxy for a remote object from its class ID, the device that holds it and its
    /// object number.
    /// </summary>
    public delegate IRemoteObject FactoryFunc(ushort[] ClassID, Device device, uint ObjectNumber);

    public interface IRemoteProperties<T>
    {
        public T GetObject();
    }

    /// <summary>
    /// Names the OCA class that a proxy class stands for: the class authority's ID, the class ID and the class version.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassAttribute : Attribute
    {
        public byte[] AuthorityID { get; }
        public ushort[] ClassID { get; }
        public ushort ClassVersion { get; }

        /// <summary>
        /// The arrays are stored by reference, so changing them afterwards changes what the
        /// attribute reports.
        /// </summary>
        public ClassAttribute(byte[] AuthorityID, ushort[] ClassID, ushort ClassVersion)
        {
            this.AuthorityID = AuthorityID;
            this.ClassID = ClassID;
            this.ClassVersion = ClassVersion;
        }
    }
}
