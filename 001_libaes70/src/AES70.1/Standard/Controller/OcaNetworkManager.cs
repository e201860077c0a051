/*
 * Wraps the network manager's four level-3 getters as asynchronous remote calls. Each getter
 * returns a list of network object numbers and differs from the others only in its method index.
 * Each Try getter sends an empty parameter set and returns either the non-OK status or the decoded
 * uint array; each plain getter throws CommandError on failure and otherwise unboxes the array.
 * The property handler maps indices 1 to 4 to four names, and PropertyExists probes each with the
 * getter of the same index. The concrete subclass supplies the typed property set for
 * IRemoteObject.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    // Network Manager for OCP.1 control PDUs (SAs)
    //
    public class OcaNetworkManagerBase : OcaManagerBase
    {
        /// <summary>
        /// The three-element class path places this class's methods and properties at definition
        /// level 3.
        /// </summary>
        public static readonly ushort[] ClassID = { 1, 3, 6 };
        public static readonly ushort ClassVersion = 2;

        public OcaNetworkManagerBase(Device device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // Returns a list of networks that the device is requested to manage
        // for general management messages.
        // Method returns: object networks (OcaStatus|OcaNetworkList)
        //
        public async Task<object> TryGetNetworks()
        {
            // No arguments are sent, so the parameter set is empty.
            Parameters cmdParams = new Parameters();

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 1),
                cmdParams);

            // A non-OK status replaces the list as the result, so callers must test the object's
            // type.
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            uint[] networks;
            uint index = 0;

            // The list of network object numbers is decoded element by element with DecodeUInt32
            // from offset 0.
            OCP1.DecodeArray<uint>(rsp.parameters.data, index, out networks, OCP1.DecodeUInt32);

            return networks;
        }

        public async Task<uint[]> GetNetworks()
        {
            object result = await TryGetNetworks();

            // The Try method returns a status only when it is not OK, so this branch always
            // throws.
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            // Reached only on success, where the boxed value is the decoded uint array.
            return (uint[])result;
        }

        // Returns a list of networks that the device is requested to manage
        // for stream related management messages.
        // Method returns: object networks (OcaStatus|OcaNetworkList)
        //
        public async Task<object> TryGetStreamNetworks()
        {
            Parameters cmdParams = new Parameters();

            // Method index 2 at level 3; the reply is decoded the same way as the general network
            // list.
            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 2),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            uint[] networks;
            uint index = 0;

            OCP1.DecodeArray<uint>(rsp.parameters.data, index, out networks, OCP1.DecodeUInt32);

            return networks;
        }

        public async Task<uint[]> GetStreamNetworks()
        {
            object result = await TryGetStreamNetworks();

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                // Any failing status becomes a CommandError.
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            return (uint[])result;
        }

        // Returns a list of set of networks that the device is requested to manage
        // for control data.
        // Method returns: object networks (OcaStatus|OcaNetworkList)
        //
        public async Task<object> TryGetControlNetworks()
        {
            Parameters cmdParams = new Parameters();

            // Method index 3 at level 3, with an empty parameter set.
            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 3),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            uint[] networks;
            uint index = 0;

            // Decoded the same way as the other network lists, one UInt32 per element.
            OCP1.DecodeArray<uint>(rsp.parameters.data, index, out networks, OCP1.DecodeUInt32);

            return networks;
        }

        public async Task<uint[]> GetControlNetworks()
        {
            object result = await TryGetControlNetworks();

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                // Throws on a non-OK status; otherwise the array is returned.
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            return (uint[])result;
        }

        // Returns a list of that define the set of networks that the device
        // is requested to manage for synchronization of media streams.
        // Method returns: object networks (OcaStatus|OcaNetworkList)
        //
        public async Task<object> TryGetMediaTransportNetworks()
        {
            Parameters cmdParams = new Parameters();

            // Method index 4 at level 3, the last of the four list getters.
            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 4),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            uint[] networks;
            uint index = 0;

            // Same element-by-element decoding from offset 0.
            OCP1.DecodeArray<uint>(rsp.parameters.data, index, out networks, OCP1.DecodeUInt32);

            return networks;
        }

        public async Task<uint[]> GetMediaTransportNetworks()
        {
            object result = await TryGetMediaTransportNetworks();

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            // Unboxes the array once any failing status has been thrown.
            return (uint[])result;
        }
    
        // PROPERTY HANDLER

        public static new List<string> OcaPropertyNames()
        {
            // Appends the four names in index order, so their positions match indices 1 to 4
            // below.
            List<string> list = OcaManagerBase.OcaPropertyNames();
            list.Add("Networks");
            list.Add("StreamNetworks");
            list.Add("ControlNetworks");
            list.Add("MediaTransportNetworks");
            return list;
        }

        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Levels above 3 have no names; lower levels are resolved by the base classes.
            if (id.DefLevel > 3) {
                return null;
            }
            else if (id.DefLevel < 3) {
                return base.GetOcaPropertyName(id);
            }
            else // id.DefLevel = 3
            { 
                // Indices 1 to 4 map to the appended names; any other level-3 index gives null.
                switch (id.PropertyIndex)
                {
                    case 1: return "Networks";
                    case 2: return "StreamNetworks";
                    case 3: return "ControlNetworks";
                    case 4: return "MediaTransportNetworks";
                    default: return null;
                }
            }
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // Inverse of GetOcaPropertyName at level 3; unknown names fall through to the base
            // lookup.
            switch (name)
            {
                case "Networks": return new OcaPropertyID(3, 1);
                case "StreamNetworks": return new OcaPropertyID(3, 2);
                case "ControlNetworks": return new OcaPropertyID(3, 3);
                case "MediaTransportNetworks": return new OcaPropertyID(3, 4);
                default: return base.GetOcaPropertyID(name);
            }
        }

        public override List<string> GetAllOcaPropertyNames()
        {
            // Returns this class's static list, which hides the base version with new.
            return OcaPropertyNames();
        }

        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            if (id.DefLevel > 3)
            {
                return false;
            }
            else if (id.DefLevel < 3)
            {
                return await base.PropertyExists(id);
            }
            else // id.DefLevel = 3
            {
                Response rsp;
                Parameters cmdParams = new Parameters();
                // Each property index is probed with the getter of the same method index, 1 to 4;
                // for example, ControlNetworks (3, 3) is tested with method (3, 3).
                if (id.PropertyIndex == 1)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 1),
                        cmdParams);
                }
                else if (id.PropertyIndex == 2)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 2),
                        cmdParams);
                }
                else if (id.PropertyIndex == 3)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 3),
                        cmdParams);
                }
                else if (id.PropertyIndex == 4)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 4),
                        cmdParams);
                }
                else
                {
                    // Indices outside 1 to 4 are reported absent without a device call.
                    return false;
                }

                // OK means present and NotImplemented means absent. Any other status is thrown as
                // a CommandError.
                if (rsp.status == OcaStatus.OK)
                {
                    return true;
                }
                else if (rsp.status == OcaStatus.NotImplemented)
                {
                    return false;
                }
                else
                {
                    throw new CommandError(rsp.status);
                }
            }
        }
    }

    // Concrete implementation OcaNetworkManager of OcaNetworkManagerBase
    //
    public class OcaNetworkManager : OcaNetworkManagerBase, IRemoteObject ///< IRemoteObject is a Controller-specific concept
    {
        public OcaNetworkManagerProperties CreateProperties()
        { ///< as ObjectPropertiesBase does not know the class-specific class OcaNetworkManagerProperties
            // Each call builds a new property set bound to this proxy.
            return new OcaNetworkManagerProperties(this);
        }

        public OcaNetworkManager(Device device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // IRemoteObject
        ObjectPropertiesBase IRemoteObject.CreateProperties() ///< find the class-specific implementation
        {
            // The interface member forwards to the typed method, so both paths yield the same
            // object.
            return CreateProperties();
        }
        public async Task<OcaNetworkManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaNetworkManagerProperties properties = CreateProperties();
            // Completes only once all synchronisation tasks are done; a faulted task rethrows its
            // exception when awaited.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            // The typed property set is returned upcast to ObjectPropertiesBase.
            return await FetchProperties(blacklist);
        }
    }
}
