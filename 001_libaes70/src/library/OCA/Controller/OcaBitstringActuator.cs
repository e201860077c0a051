using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// 11302 page 74
    ///
    /// <para>Monitors a digital value of a bitstring.
    /// </para>
    /// </summary>
    public class OcaBitstringActuatorBase : OcaBasicActuatorBase
    {
        /// <summary>
        /// 11302 page 75
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Monitors a digital value of a bitstring.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaBitstringActuatorBase(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// 11302 page 75
        /// TryGetNrBits: Method for reading the number of Bits in the actuator.
        ///
        /// <para>Returns: The number of bits in the monitored bitstring.
        /// </para>
        /// </summary>
        public async Task<object> TryGetNrBits()
        {
            // Method 5.1 reads the number of bits. A failing status is returned in place of the
            // value.
            var res = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 1));
            if (res.status != OcaStatus.OK) return res.status;

            UInt16 val;
            // The bit count is a UInt16 at the start of the reply.
            OCP1.DecodeUInt16(res.parameters.data, 0, out val);
            return val;
        }

        /// <summary>
        /// 11302 page 75
        /// GetNrBits: Method for reading the number of Bits in the actuator.
        ///
        /// <para>Returns: The number of bits in the monitored bitstring.
        /// </para>
        /// </summary>
        public async Task<UInt16> GetNrBits() {
            var retVal = await TryGetNrBits();
            // A status here can only be a failure, because TryGetNrBits returns the count itself
            // on OK.
            if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) throw new CommandError((OcaStatus)retVal);
            return (UInt16)retVal;
        }

        /// <summary>
        /// 11302 page 75
        /// TryGetBit: Returns one bit of the bitstring.
        ///
        /// <para>Gets failed by: BadFormat (Parameter not bool).
        /// BadIndex (Index out of bounds).</para>
        /// </summary>
        public async Task<object> TryGetBit(UInt16  bitNr)
        {
            Parameters par;
            // Two bytes hold the encoded UInt16 bit index, the only parameter.
            byte[] buf = new byte[0 
                  + 2];
            uint pos = 0;

            pos = OCP1.EncodeUInt16(buf, pos, bitNr);
            par = new Parameters(1, buf);
            // Any error the device reports for the index, such as one past the last bit, comes
            // back as the status instead of a value.
            var res = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 2), par);
            if (res.status != OcaStatus.OK) return res.status;

            // The bit is a Boolean at the start of the reply.
            OCP1.DecodeBoolean(res.parameters.data, 0, out Boolean Value);
            return Value;
        }

        /// <summary>
        /// 11302 page 75
        /// GetBit: Returns one bit of the bitstring.
        ///
        /// <para>Gets failed by: BadFormat (Parameter not bool).
        /// BadIndex (Index out of bounds).</para>
        /// </summary>
        public async Task<Boolean> GetBit(UInt16  bitNr) {
            var retVal = await TryGetBit(bitNr);
            // A status result means the call failed; otherwise the result is the Boolean bit.
            if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) throw new CommandError((OcaStatus)retVal);
            return (Boolean)retVal;
        }

        /// <summary>
        /// 11302 page 75
        /// TrySetBit: Sets the value of one bit when control is local.
        ///
        /// <para>Sets failed by: ParameterError (Value: bool, Index: integer).
        /// Locked (Control: remote). 
        /// BadIndex (Index out of bounds).</para>
        /// </summary>
        public async Task<OcaStatus> TrySetBit(UInt16  bitNr, Boolean  Value)
        {
            Parameters par;
            // Two bytes for the index plus one for the Boolean. The index must be encoded first,
            // since the value is written at the position it returns.
            byte[] buf = new byte[0 
                  + 2
                  + 1];
            uint pos = 0;

            pos = OCP1.EncodeUInt16(buf, pos, bitNr);
            pos = OCP1.EncodeBoolean(buf, pos, Value);
            // The parameter count must be two to match the index and the value in the buffer.
            par = new Parameters(2, buf);
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 3), par);
            return response.status;
        }

        /// <summary>
        /// 11302 page 75
        /// SetBit: Sets the value of one bit when control is local.
        ///
        /// <para>Sets failed by: ParameterError (Value: bool, Index: integer).
        /// Locked (Control: remote). 
        /// BadIndex (Index out of bounds).</para>
        /// </summary>
        public async Task SetBit(UInt16  bitNr, Boolean  Value) {
            var retVal = await TrySetBit(bitNr, Value);
            if (retVal != OcaStatus.OK) throw new CommandError(retVal);
        }

        /// <summary>
        /// 11302 page 75
        /// TryGetBitstring: Returns the bitstring.
        /// </summary>
        public async Task<object> TryGetBitstring()
        {
            // Method 5.4 returns the whole bitstring; 5.1 in this class reads only its length.
            var res = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 4));
            if (res.status != OcaStatus.OK) return res.status;

            BitArray BitString;
            OCP1.DecodeBitstring(res.parameters.data, 0, out BitString);
            return BitString;
        }

        /// <summary>
        /// 11302 page 75
        /// GetBitstring: Returns the bitstring.
        /// </summary>
        public async Task<BitArray> GetBitstring() {
            var retVal = await TryGetBitstring();
            if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) throw new CommandError((OcaStatus)retVal);
            return (BitArray)retVal;
        }

        /// <summary>
        /// 11302 page 75
        /// TrySetBitstring: Sets the bitstring when control is on local.
        ///
        /// <para>Sets failed by: ParameterError (TooLong).
        /// Locked (Control: remote).</para>
        /// </summary>
        public async Task<OcaStatus> TrySetBitstring(BitArray BitString)
        {
            Parameters par;
            // The buffer is sized from the encoded length of the given bitstring, so it grows with
            // the number of bits and leaves no spare bytes.
            byte[] buf = new byte[0 
                  + (int)OCP1.EncodedLengthBitstring(BitString)];
            uint pos = 0;

            pos = OCP1.EncodeBitstring(buf, pos, BitString);
            // The whole bitstring goes as one parameter to method 5.5.
            par = new Parameters(1, buf);
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 5), par);
            return response.status;
        }

        /// <summary>
        /// 11302 page 75
        /// SetBitstring: Sets the bitstring when control is on local.
        ///
        /// <para>Sets failed by: ParameterError (TooLong).
        /// Locked (Control: remote).</para>
        /// </summary>
        public async Task SetBitstring(BitArray BitString) {
            var retVal = await TrySetBitstring(BitString);
            if (retVal != OcaStatus.OK) throw new CommandError(retVal);
        }

        /// <summary>
        /// 11302 page 74
        /// ClassID for the OcaBitstringActuator
        ///
        /// <para>Monitors a digital value of a bitstring.
        /// </para>
        /// </summary>
        public static readonly UInt16[] ClassID = { 1, 1, 1, 1, 13 };

        /// <summary>
        /// The ClassVersion of every OcaBitstringActuatorBase must carry this value
        /// </summary>
        public static readonly UInt16 ClassVersion = 2;

        /// <summary>
        /// 11302 page 75
        /// Lists all property names defined for OcaBitstringActuatorBase
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            // Bitstring is appended after the inherited actuator names.
            var list = OcaBasicActuatorBase.OcaPropertyNames();
            list.Add("Bitstring");
            return list;
        }

        /// <summary>
        /// Only index 1 at level 5 names Bitstring. Higher levels are unknown and return null;
        /// lower ones are resolved by the base class.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if (id.DefLevel > 5) return null;
            if (id.DefLevel < 5) return base.GetOcaPropertyName(id);
            if (id.PropertyIndex == 1) return "Bitstring";
            return null;
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // Bitstring is property 5.1 even though it is read through method 5.4.
            if (name == "Bitstring") return new OcaPropertyID(5, 1);
            return base.GetOcaPropertyID(name);
        }

        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

        /// <summary>
        /// The probe calls method 5.4, not 5.1, because at this level the property index and the
        /// getter's method index differ. NotImplemented counts as absent; any other failure throws.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id) {
            if (id.DefLevel > 5) return false;
            if (id.DefLevel < 5) return await base.PropertyExists(id);
            Response res;
            switch (id.PropertyIndex) {
                case 1 : res = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 4)); break;
                default: return false;
            }
            if (res.status == OcaStatus.OK) return true;
            if (res.status == OcaStatus.NotImplemented) return false;
            throw new CommandError(res.status);
        }

    }

    /// <summary>
    /// 11302 page 74
    /// ClassID for the OcaBitstringActuator
    ///
    /// <para>Monitors a digital value of a bitstring.
    /// </para>
    /// </summary>
    public class OcaBitstringActuator : OcaBitstringActuatorBase, IRemoteObject
    {

        /// <summary>
        /// Creates a new instance of OcaBitstringActuatorProperties initialized with the properties from this
        /// object.
        /// </summary>
        public OcaBitstringActuatorProperties CreateProperties()
        {
            return new OcaBitstringActuatorProperties(this);
        }

        /// <summary>
        /// 11302 page 75
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Monitors a digital value of a bitstring.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaBitstringActuator(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Explicit implementation so IRemoteObject callers get the typed properties object.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        /// <summary>
        /// Creates a new instance of OcaBitstringActuatorProperties and then takes all properties from the remote
        /// object and stores them in the new objects.
        /// </summary>
        public async Task<OcaBitstringActuatorProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var propClass = CreateProperties();
            // Waits for every property task before the filled object is returned.
            await Task.WhenAll(propClass.SynchronizeAllProperties(blacklist));
            return propClass;
        }

        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist);
    }
}
