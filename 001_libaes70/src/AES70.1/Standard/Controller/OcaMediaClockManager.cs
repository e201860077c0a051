/*
 * Wraps the media clock manager's level-3 getters as asynchronous remote calls. There are three:
 * the clock object list, the supported clock types and a second clock object list. Each Try getter
 * returns either the non-OK status or the decoded array, and each plain getter throws CommandError
 * on failure. The property handler maps three level-3 properties to names. Its existence check
 * calls getters whose method indices do not line up with the property indices, as the mapping
 * inside PropertyExists shows. The concrete subclass provides the typed property set for
 * IRemoteObject.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using OcaDevice = ZalvaLix.AES70.Controller.Device;

namespace ZalvaLix.AES70.Controller
{
    // Media Clock Managerfor OCP.1 control PDUs (SAs)
    //
    public class OcaMediaClockManagerBase : OcaManagerBase
    {
        /// <summary>
        /// The three-element class path places this class's members at definition level 3.
        /// </summary>
        public static readonly ushort[] ClassID = { 1, 3, 7 };
        public static readonly ushort ClassVersion = 2;

        public OcaMediaClockManagerBase(OcaDevice device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // Method returns: object clocks (OcaStatus|OcaONoList)
        //
        public async Task<object> TryGetClocks()
        {
            Parameters cmdParams = new Parameters();

            // Method index 1 at level 3 returns the list of clock object numbers.
            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 1),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            uint[] clocks;
            uint index = 0;

            // The list is decoded element by element with DecodeUInt32 from offset 0.
            OCP1.DecodeArray<uint>(rsp.parameters.data, index, out clocks, OCP1.DecodeUInt32);

            return clocks;
        }

        public async Task<uint[]> GetClocks()
        {
            object result = await TryGetClocks();

            // Only a non-OK status is ever returned as OcaStatus, so this branch always throws.
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            return (uint[])result;
        }

        // PROPERTY HANDLER


        // Get accesor for the ClockTypesSupported property.
        // Property value: OcaMediaClockTypeList supported media clock types
        // Method returns: object mediaClockTypes (OcaStatus|OcaMediaClockType[])
        //
        // The ClockTypesSupported property indicates the media clock types that
        // are supported by this OcaMediaClockManager object. It is an error for
        // clocks that are controlled by this object to be of a type other than
        // a type in this list.
        //
        public async Task<object> TryGetMediaClockTypesSupported()
        {
            Parameters cmdParams = new Parameters();

            // Method index 2 at level 3 returns the supported clock types.
            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 2),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            OcaMediaClockType[] clockTypes;
            uint index = 0;

            // Elements are decoded with EncodersOcaMediaClockType.OCP1Decode.
            OCP1.DecodeArray<OcaMediaClockType>(rsp.parameters.data, index, out clockTypes, EncodersOcaMediaClockType.OCP1Decode);

            return clockTypes;
        }

        public async Task<OcaMediaClockType[]> GetMediaClockTypesSupported()
        {
            object result = await TryGetMediaClockTypesSupported();

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            // Reached only on success, so the boxed value is the decoded OcaMediaClockType array.
            return (OcaMediaClockType[])result;
        }


        // Method returns: object clock3s (OcaStatus|OcaONoList)
        //
        public async Task<object> TryGetClock3s()
        {
            Parameters cmdParams = new Parameters();

            // Method index 3 at level 3 returns the second list of object numbers.
            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 3),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            uint[] clocks3;
            uint index = 0;

            // Decoded the same way as the clock list, one UInt32 per element.
            OCP1.DecodeArray<uint>(rsp.parameters.data, index, out clocks3, OCP1.DecodeUInt32);

            return clocks3;
        }

        public async Task<uint[]> GetClock3s()
        {
            object result = await TryGetClock3s();

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            return (uint[])result;
        }

        public static new List<string> OcaPropertyNames()
        {
            List<string> list = OcaManagerBase.OcaPropertyNames();
            // Appended in index order, so their positions match indices 1, 2 and 3 in the mappings
            // below.
            list.Add("ClockSourceTypesSupported");
            list.Add("Clocks");
            list.Add("Clock3s");
            return list;
        }

        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Levels above 3 have no names here; lower levels are delegated to the base.
            if (id.DefLevel > 3) {
                return null;
            }
            else if (id.DefLevel < 3) {
                return base.GetOcaPropertyName(id);
            }
            else // id.DefLevel = 3
            { 
                // Level-3 indices 1 to 3 map to the names appended above; any other index gives
                // null.
                switch (id.PropertyIndex)
                {
                    case 1: return "ClockSourceTypesSupported";
                    case 2: return "Clocks";
                    case 3: return "Clock3s";
                    default: return null;
                }
            }
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch (name)
            {
                // Inverse of GetOcaPropertyName at level 3; unknown names go to the base lookup.
                case "ClockSourceTypesSupported": return new OcaPropertyID(3, 1);
                case "Clocks": return new OcaPropertyID(3, 2);
                case "Clock3s": return new OcaPropertyID(3, 3);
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
                // The probe does not follow the property index. ClockSourceTypesSupported (index
                // 1) is tested with method (3, 2), the supported types getter, and Clocks (index
                // 2) with method (3, 1), the clock list getter. Clock3s uses (3, 3).
                if (id.PropertyIndex == 1)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 2),
                        cmdParams);
                }
                else if (id.PropertyIndex == 2)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 1),
                        cmdParams);
                }
                else if (id.PropertyIndex == 3)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 3),
                        cmdParams);
                }
                else
                {
                    // Any other level-3 index is absent, and no command is sent.
                    return false;
                }

                // OK means present and NotImplemented means absent. Every other status is thrown
                // as a CommandError.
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

    // Concrete implementation OcaMediaClockManager of OcaMediaClockManagerBase
    //
    public class OcaMediaClockManager : OcaMediaClockManagerBase, IRemoteObject ///< IRemoteObject is a Controller-specific concept
    {
        public OcaMediaClockManagerProperties CreateProperties()
        { ///< as ObjectPropertiesBase does not know the class-specific class OcaMediaClockManagerProperties
            // A new property set bound to this proxy is created on each call.
            return new OcaMediaClockManagerProperties(this);
        }

        public OcaMediaClockManager(OcaDevice device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // IRemoteObject
        ObjectPropertiesBase IRemoteObject.CreateProperties() ///< find the class-specific implementation
        {
            // The interface member forwards to the typed method.
            return CreateProperties();
        }
        public async Task<OcaMediaClockManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaMediaClockManagerProperties properties = CreateProperties();
            // Waits for every property synchronisation to finish; a faulted task rethrows here.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            // The typed result is returned upcast to ObjectPropertiesBase.
            return await FetchProperties(blacklist);
        }
    }
}
