/*
 * Client-side access to a remote diagnostic-manager object, whose single command asks for the lock
 * status of another object, given by its object number, and gets back a string. TryGetLockStatus
 * encodes the argument, sends method (3, 1), and returns either the failing status or the decoded
 * string. GetLockStatus turns a failure into a CommandError. No properties are added beyond those
 * of OcaManagerBase. OcaDiagnosticManager supplies the IRemoteObject property snapshot.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    public class OcaDiagnosticManagerBase : OcaManagerBase
    {
        /// <summary>
        /// The class path extends the manager's { 1, 3 }, so this class's method IDs use level 3.
        /// </summary>
        static public readonly ushort[] ClassID = new ushort[] { 1, 3, 13 };
        static public readonly ushort ClassVersion = 1;

        public OcaDiagnosticManagerBase(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber)
        {
        }

    #region Method Wrappers
        public async Task<Object> TryGetLockStatus(UInt32 ONo)
        {
            // The buffer is exactly the 4 bytes of the UInt32 object number. The returned Index is
            // not needed afterwards because nothing else is written.
            byte[] TemporaryParameterBuffer = new byte[0 + 4];
            UInt32 Index = 0;
            {
                Index = OCP1.EncodeUInt32(TemporaryParameterBuffer, Index, ONo);
            }
            // The count 1 tells the transport that the buffer holds one encoded parameter.
            var Parameters = new Parameters(1, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), Parameters);
            if(Result.status != OcaStatus.OK)
                return Result.status;
            String _Result;
            // The whole reply payload is read as one string starting at offset 0.
            OCP1.DecodeString(Result.parameters.data, 0, out _Result);
            return _Result;
        }

        public async Task<String> GetLockStatus(UInt32 ONo)
        {
            var status = await TryGetLockStatus(ONo);
            if(status is OcaStatus && (OcaStatus)status != OcaStatus.OK)
                throw new CommandError((OcaStatus)status);
            return (String)status;
        }

    #endregion
    #region Property Expansion
        /// <summary>
        /// No level-3 properties exist here, so the list is the base list unchanged. Name and ID
        /// lookups are left entirely to the inherited overrides.
        /// </summary>
        new public static List<string> OcaPropertyNames()
        {
            return OcaManagerBase.OcaPropertyNames();
        }

    #endregion
    }

    public class OcaDiagnosticManager : OcaDiagnosticManagerBase, IRemoteObject
    {
        public OcaDiagnosticManagerProperties CreateProperties()
        {
            return new OcaDiagnosticManagerProperties(this);
        }

        public OcaDiagnosticManager(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber)
        {
        }

    #region Interface implementation
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }

        /// <summary>
        /// This builds a fresh OcaDiagnosticManagerProperties and returns it only after all its
        /// synchronisation tasks finish.
        /// </summary>
        public async Task<OcaDiagnosticManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var props = CreateProperties();
            await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
            return props;
        }

        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }
    #endregion
    }
}
