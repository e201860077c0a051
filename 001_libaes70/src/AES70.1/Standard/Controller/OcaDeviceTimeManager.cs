/*
 * Wraps the device time manager's level-3 methods as asynchronous remote calls over the device
 * connection. Each operation has two forms. The Try form encodes any argument into an OCP.1
 * parameter buffer, sends a command that expects a response, and hands back either the non-OK
 * status or the decoded value. The plain form turns a failing status into a CommandError. The
 * property handler maps the two level-3 properties between names and indices, and PropertyExists
 * tests support by calling the matching getter. The concrete subclass exposes a typed property set
 * through IRemoteObject.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using OcaDevice = ZalvaLix.AES70.Controller.Device;

namespace ZalvaLix.AES70.Controller
{
    // Device Time Managerfor OCP.1 control PDUs (SAs)
    //
    public class OcaDeviceTimeManagerBase : OcaManagerBase
    {
        /// <summary>
        /// Three path elements put this class's own members at definition level 3, which is why
        /// every OcaMethodID and OcaPropertyID below begins with 3.
        /// </summary>
        public static readonly ushort[] ClassID = { 1, 3, 10 };
        public static readonly ushort ClassVersion = 2;

        public OcaDeviceTimeManagerBase(OcaDevice device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // Method returns: object DeviceTime (OcaStatus|OcaTimeNTP)
        //
        public async Task<object> TryGetDeviceTimeNTP()
        {
            // Getters carry no arguments, so an empty parameter set is sent.
            Parameters cmdParams = new Parameters();

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 1),
                cmdParams);

            // On any non-OK status the status itself is returned instead of a time, so callers
            // must test the object's type before using it.
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            ulong DeviceTime;
            uint index = 0;

            // The 64-bit NTP time is read from the start of the response payload; index stays 0
            // because nothing precedes it.
            OCP1.DecodeUInt64(rsp.parameters.data, index, out DeviceTime);

            return DeviceTime;
        }

        public async Task<ulong> GetDeviceTimeNTP()
        {
            object result = await TryGetDeviceTimeNTP();

            // The Try method returns a status only when it is not OK, so reaching this branch
            // always throws.
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            // Unboxes the decoded ulong; any other boxed type here would raise
            // InvalidCastException.
            return (ulong)result;
        }


        // Set the device time using NTP.
        //
        // Method returns: OcaStatus status.
        //
        public async Task<OcaStatus> TrySetDeviceTimeNTP(ulong DeviceTime)
        {
            byte[] data;
            uint index = 0;
            // Exactly 8 bytes: one UInt64 argument written at offset 0.
            data = new byte[0 + 8];
            OCP1.EncodeUInt64(data, index, DeviceTime);
            Parameters cmdParams = new Parameters(1, data);

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 2),
                cmdParams);

            // Setters decode nothing from the reply; only the status is passed back.
            return rsp.status;
        }

        public async Task SetDeviceTimeNTP(ulong DeviceTime)
        {
            OcaStatus status = await TrySetDeviceTimeNTP(DeviceTime);
            // The throwing form returns normally only when the device answers OK.
            if (status != OcaStatus.OK) throw new CommandError(status);
        }


        // Method returns: object timeSource (OcaStatus|OcaONoList)
        //
        public async Task<object> TryGetTimeSources()
        {
            Parameters cmdParams = new Parameters();

            // Method index 3 at level 3 returns the list of time source object numbers.
            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 3),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            uint[] timeSource;
            uint index = 0;

            // The list is decoded element by element with DecodeUInt32, starting at offset 0.
            OCP1.DecodeArray<uint>(rsp.parameters.data, index, out timeSource, OCP1.DecodeUInt32);

            return timeSource;
        }

        public async Task<uint[]> GetTimeSources()
        {
            object result = await TryGetTimeSources();

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            // Reached only on success, so the boxed value is the uint[] decoded above.
            return (uint[])result;
        }


        // Method returns: object timeSourceONo (OcaStatus|OcaONo)
        //
        public async Task<object> TryGetCurrentDeviceTimeSource()
        {
            Parameters cmdParams = new Parameters();

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 4),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            uint timeSourceONo;
            uint index = 0;

            // The reply holds a single 32-bit object number at offset 0.
            OCP1.DecodeUInt32(rsp.parameters.data, index, out timeSourceONo);

            return timeSourceONo;
        }

        public async Task<uint> GetCurrentDeviceTimeSource()
        {
            object result = await TryGetCurrentDeviceTimeSource();

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            return (uint)result;
        }


        // Method returns: OcaStatus status.
        //
        public async Task<OcaStatus> TrySetCurrentDeviceTimeSource(uint TimeSourceONo)
        {
            byte[] data;
            uint index = 0;
            // 4 bytes for the single UInt32 object number.
            data = new byte[0 + 4];
            OCP1.EncodeUInt32(data, index, TimeSourceONo);
            Parameters cmdParams = new Parameters(1, data);

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 5),
                cmdParams);

            return rsp.status;
        }

        public async Task SetCurrentDeviceTimeSource(uint TimeSourceONo)
        {
            OcaStatus status = await TrySetCurrentDeviceTimeSource(TimeSourceONo);
            // Throws CommandError with the device's status unless it is OK.
            if (status != OcaStatus.OK) throw new CommandError(status);
        }


        // Get the current value of the device time expressed as an OcaTimePTP value.
        //
        // Method returns: object DeviceTime (OcaStatus|OcaTimePTP)
        //
        public async Task<object> TryGetDeviceTimePTP()
        {
            Parameters cmdParams = new Parameters();

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 6),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            OcaTimePTP DeviceTime;
            uint index = 0;

            // The PTP time is decoded by the struct's own OCP1Decode rather than a scalar helper.
            OcaTimePTP.OCP1Decode(rsp.parameters.data, index, out DeviceTime);

            return DeviceTime;
        }

        public async Task<OcaTimePTP> GetDeviceTimePTP()
        {
            object result = await TryGetDeviceTimePTP();

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            return (OcaTimePTP)result;
        }


        // Set the device time using PTP.
        //
        // Method returns: OcaStatus status.
        //
        public async Task<OcaStatus> TrySetDeviceTimePTP(OcaTimePTP DeviceTime)
        {
            byte[] data;
            uint index = 0;
            // The buffer is a fixed 13 bytes, which OcaTimePTP.OCP1Encode fills from offset 0.
            data = new byte[0 + 13];
            DeviceTime.OCP1Encode(data, index);
            Parameters cmdParams = new Parameters(1, data);

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 7),
                cmdParams);

            return rsp.status;
        }

        public async Task SetDeviceTimePTP(OcaTimePTP DeviceTime)
        {
            OcaStatus status = await TrySetDeviceTimePTP(DeviceTime);
            // Same pattern as the other setters: any non-OK status becomes a CommandError.
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        // PROPERTY HANDLER

        public static new List<string> OcaPropertyNames()
        {
            // Appends this level's two names to the base names in index order: TimeSources (index
            // 1), then CurrentDeviceTimeSource (index 2).
            List<string> list = OcaManagerBase.OcaPropertyNames();
            list.Add("TimeSources");
            list.Add("CurrentDeviceTimeSource");
            return list;
        }

        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Levels above 3 belong to no class in this chain, so nothing is named; lower levels
            // are resolved by the base classes.
            if (id.DefLevel > 3) {
                return null;
            }
            else if (id.DefLevel < 3) {
                return base.GetOcaPropertyName(id);
            }
            else // id.DefLevel = 3
            { 
                switch (id.PropertyIndex)
                {
                    case 1: return "TimeSources";
                    case 2: return "CurrentDeviceTimeSource";
                    // Any other index at level 3 has no name; for example, (3, 3) yields null.
                    default: return null;
                }
            }
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // Inverse of GetOcaPropertyName for this level; any other name falls through to the
            // base lookup.
            switch (name)
            {
                case "TimeSources": return new OcaPropertyID(3, 1);
                case "CurrentDeviceTimeSource": return new OcaPropertyID(3, 2);
                default: return base.GetOcaPropertyID(name);
            }
        }

        public override List<string> GetAllOcaPropertyNames()
        {
            // Returns this class's static list, which hides the base one with new, so a caller
            // holding a base reference still gets the level-3 names through this override.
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
                // Existence is tested by calling the property's getter: index 1 uses the time
                // source list getter (3, 3) and index 2 the current source getter (3, 4).
                if (id.PropertyIndex == 1)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 3),
                        cmdParams);
                }
                else if (id.PropertyIndex == 2)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 4),
                        cmdParams);
                }
                else
                {
                    // Any other level-3 index is reported absent without contacting the device.
                    return false;
                }

                // OK means the getter works and NotImplemented means the device lacks the
                // property. Any other status is treated as a failure and thrown as a CommandError.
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

    // Concrete implementation OcaDeviceTimeManager of OcaDeviceTimeManagerBase
    //
    public class OcaDeviceTimeManager : OcaDeviceTimeManagerBase, IRemoteObject ///< IRemoteObject is a Controller-specific concept
    {
        public OcaDeviceTimeManagerProperties CreateProperties()
        { ///< as ObjectPropertiesBase does not know the class-specific class OcaDeviceTimeManagerProperties
            // A new property set tied to this proxy is built on each call.
            return new OcaDeviceTimeManagerProperties(this);
        }

        public OcaDeviceTimeManager(OcaDevice device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // IRemoteObject
        ObjectPropertiesBase IRemoteObject.CreateProperties() ///< find the class-specific implementation
        {
            // The explicit interface member forwards to the typed public method, so IRemoteObject
            // callers get the same object typed as ObjectPropertiesBase.
            return CreateProperties();
        }
        public async Task<OcaDeviceTimeManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaDeviceTimeManagerProperties properties = CreateProperties();
            // Waits for all synchronisation tasks before returning; if any task faults, awaiting
            // here rethrows its exception.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            // Awaits the typed fetch, so the interface version returns the same property set
            // upcast.
            return await FetchProperties(blacklist);
        }
    }
}
