namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    using ZalvaLix.AES70;

    /// <summary>
    ///  <para>OcaDelayExtended extends OcaDelay by providing support for long
    ///  delays, there being no requirement for the number of bits to be
    ///  transmitted per sample to be equal to or greater than the number of
    ///  bits required to code the delay.</para>
    ///  <para> OcaDelayExtendedBase provides implementation details that are
    ///  common to the remote controller and the local object.  Method
    ///  OcaDelayExtendedBase.OcaPropertyNames provides the set of OCA
    ///  Property names supported and is common to both implementations.
    ///  Method OcaDelayExtendedBase.GetOcaPropertyName returns the ONo
    ///  Property name and method OcaDelayExtendedBase.GetOcaPropertyID
    ///  returns the OCA Property ID.</para>
    ///  <para>The OCA class ID of OcaDelayExtended is 1.1.1.7.1.  The OCA
    ///  class version of OcaDelayExtended at the time this class definition
    ///  was generated was 2.</para>      
    /// <para> See AES70-1 Section 14.2.6 for a description of the class
    /// OcaDelayExtended.</para>
    /// 
    /// </summary>
    public class OcaDelayExtendedBase : OcaDelayBase
    {
        /// <summary>
        /// Class identification for OcaDelayExtended.
        /// </summary>
        public static readonly ushort[] ClassID = { 1 , 1 , 1 , 7 , 1 };

        /// <summary>
        /// Class version for OcaDelayExtended.
        /// </summary>
        public static new readonly ushort ClassVersion = 2;

        /// <summary> 
        /// Constructor for OcaDelayExtendedBase
        /// </summary>
        /// <param name="Device">
        ///  The device on which the OcaDelayExtended object resides.
        /// </param>
        /// <param name="ObjectNumber">
        ///  The object number of the OcaDelayExtended object.
        /// </param>
        public OcaDelayExtendedBase(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber)
        { 
        }

        /// <summary>
        /// GetDelayValue to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.2.6.2.1 
        /// for a description of how to use OcaDelayExtended.GetDelayValue.
        /// </summary>
        public async Task<Object> TryGetDelayValue()
        {
            Parameters parameters = new Parameters();

            // GetDelayValue is method 5.1. Level 5 matches the five-part ClassID {1,1,1,7,1}.
            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(5, 1),
                parameters: parameters
            );

            // On failure the bare status is returned instead of Arguments, and callers tell the
            // two apart by type, as GetDelayValue does.
            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            parameters = response.parameters;

            UInt32 index = 0;
            Byte parameterCount = parameters.count;

            OcaDelayValue Value = new OcaDelayValue();
            OcaDelayValue MinValue = new OcaDelayValue();
            OcaDelayValue MaxValue = new OcaDelayValue();

            // limit parameter decode to max parameters
            // (at time of method design)
            if (parameterCount > 3)
            {
                parameterCount = 3;
            }

            // Values are decoded in order Value, MinValue, MaxValue, each starting at the index
            // the previous decode returned. A reply with one parameter leaves MinValue and
            // MaxValue at their defaults.
            if (parameterCount >= 1)
            {
                index = OcaDelayValue.OCP1Decode(parameters!.data !, index, out Value);

                if (parameterCount >= 2)
                {
                    index = OcaDelayValue.OCP1Decode(parameters.data !, index, out MinValue);

                if (parameterCount >= 3)
                {
                    index = OcaDelayValue.OCP1Decode(parameters.data !, index, out MaxValue);

                }
                }
            }

            // The clamped count travels with the values so callers can tell which of the three
            // were actually decoded. For example, a reply reporting 5 parameters yields a count of
            // 3.
            return new Arguments<OcaDelayValue, OcaDelayValue, OcaDelayValue>(
                parameterCount,
                Value,
                MinValue,
                MaxValue
            );
        }

        /// <summary>
        /// GetDelayValue, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.2.6.2.1
        /// for a description of how to use OcaDelayExtended.GetDelayValue.
        /// </summary>
        public async Task <Arguments<OcaDelayValue, OcaDelayValue, OcaDelayValue>> GetDelayValue()
        {
            var result = await this.TryGetDelayValue();
            // TryGetDelayValue returns a status only when it is not OK, so a status here always
            // throws. Anything else is the Arguments object, and the cast holds.
            if (result is OcaStatus status) 
            {
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }

            return (Arguments<OcaDelayValue, OcaDelayValue, OcaDelayValue>)result;
        }

        /// <summary>
        /// SetDelayValue to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.2.6.2.2 
        /// for a description of how to use OcaDelayExtended.SetDelayValue.
        /// </summary> 
        public async Task<OcaStatus> TrySetDelayValue(
            OcaDelayValue Value
        )
        {
            Parameters parameters;

            // The buffer is exactly 5 bytes and must equal the encoded size of OcaDelayValue,
            // because a fixed array cannot grow if the encoder writes more.
            Byte[] bytes = new Byte[0 
                + 5];
            UInt32 index = 0;

            index = Value.OCP1Encode(bytes, index);

            // The count must agree with the number of values encoded into bytes, here one.
            parameters = new Parameters(
                count: 1,  
                bytes
            );

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(5, 2),
                parameters: parameters
            );

            // Only the status is reported, and any parameters in the reply are ignored.
            return response.status;
        }

        /// <summary>
        /// SetDelayValue, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.2.6.2.2
        /// for a description of how to use OcaDelayExtended.SetDelayValue.
        /// </summary>
        public async Task SetDelayValue(
            OcaDelayValue Value
        )
        {
            var result = await this.TrySetDelayValue(Value);
                // Any status other than OK becomes a CommandError carrying that status.
                if (result != OcaStatus.OK)
                {
                    throw new CommandError(result);
                }
        }

        /// <summary>
        /// GetDelayValueConverted to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.2.6.2.3 
        /// for a description of how to use OcaDelayExtended.GetDelayValueConverted.
        /// </summary>
        public async Task<Object> TryGetDelayValueConverted(
            OcaDelayUnit UoM
        )
        {
            Parameters parameters;

            // One byte for the encoded OcaDelayUnit.
            Byte[] bytes = new Byte[0 
                + 1];
            UInt32 index = 0;

            index = EncodersOcaDelayUnit.OCP1Encode(bytes, index, UoM);

            parameters = new Parameters(
                count: 1,  
                bytes
            );

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(5, 3),
                parameters: parameters
            );

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            // The reply is decoded as a single OcaDelayValue from offset 0, and its parameter
            // count is not consulted.
            OcaDelayValue.OCP1Decode(response.parameters!.data !, 0, out OcaDelayValue result);
            return result;
        }

        /// <summary>
        /// GetDelayValueConverted to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.2.6.2.3 
        /// for a description of how to use OcaDelayExtended.GetDelayValueConverted.
        /// </summary>
        public async Task <OcaDelayValue> GetDelayValueConverted(
            OcaDelayUnit UoM
        )
        {
            var result = await this.TryGetDelayValueConverted(UoM);
            if (result is OcaStatus status) 
            {
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }

            return (OcaDelayValue)result;
        }

        /// <summary>
        /// OcaPropertyNames returns the ONo names of the OCA Properties
        /// of this class without setting up a Manager OCA Property
        /// Descriptor for each.  This enables the other code and data in 
        /// memory used with each Descriptor to be omitted from the 
        /// controller where enumerating all Property Descriptors is not needed.
        /// </summary>
        public new static List<string> OcaPropertyNames()
        {
            List <string> names = OcaDelayBase.OcaPropertyNames();
            // Inherited OcaDelay names come first, then DelayValue, whose property ID is 5.1.
            names.Add("DelayValue");
            return names;
        }

        /// <summary>
        /// OcaPropertyID returns the OCA Property ID corresponding
        /// to a property name of class OcaDelayExtended.  Where
        /// not found, the return value is null.
        /// </summary>
        /// <param name="name">
        /// The Property name.
        /// </param>'
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // String switch matching is exact and case-sensitive. Names not listed here go down
            // the base chain, which yields null when no level knows them.
            switch (name)
            {
            case "DelayValue":
                return new OcaPropertyID(5, 1);
            default:
                return base.GetOcaPropertyID(name);
            }
        }

        /// <summary>
        /// GetOcaPropertyName returns the Property name of class OcaDelayExtended
        /// corresponding to its Property ID.  Where not found, the
        /// return value is null.</param>
        /// <param name="name">The Property ID.</param>
        public override string? GetOcaPropertyName(OcaPropertyID id)
        {
            // IDs above level 5 belong to no class in this chain and resolve to null without
            // asking the base. Lower levels are answered by the inherited classes.
            if (id.DefLevel > 5)
            {
                return null;
            }
            if (id.DefLevel < 5)
            {
                return base.GetOcaPropertyName(id);
            }

            // Only index 1 is defined at level 5.
            switch (id.PropertyIndex)
            {
            case 1:
                return "DelayValue";
            default:
                return null;
            }
        }

        /// <summary>
        /// GetAllOcaPropertyNames for OcaDelayExtended.  Short form of OcaPropertyNames.
        /// </summary>
        /// <returns>
        /// GetAllOcaPropertyNames returns the ONo names of the OCA Properties
        /// of this class without setting up a Manager OCA Property
        /// Descriptor for each.  This enables the other code and data in 
        /// memory used with each Descriptor to be omitted from the 
        /// controller where enumerating all Property Descriptors is not needed.
        /// </returns>
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

       /// <summary>
       /// Determines if a certain property exists.
       /// </summary>
       /// <param name="id">Property ID to query</param>
        public async override Task<bool> PropertyExists(OcaPropertyID id)
        {
            // The level checks mirror GetOcaPropertyName, and an out-of-range level answers false
            // without any traffic to the device.
            if (id.DefLevel > 5)
            {
                return false;
            }
            if (id.DefLevel < 5)
            {
                return await base.PropertyExists(id);
            }

            Response response;
            switch (id.PropertyIndex)
            {
            // Existence is probed by calling the property's getter, method 5.1, and the returned
            // values are discarded.
            case 1:
                response = await device.SendCommandRrq(
                    ObjectNumber,
                    new OcaMethodID(5, 1),
                    parameters: new Parameters()
                );
                break;
            default:
                return false;
            }

            // OK means present and NotImplemented means absent. Any other status is thrown rather
            // than read as absent.
            if (response.status == OcaStatus.OK)
            {
                return true;
            }
            
            if (response.status == OcaStatus.NotImplemented) {
                return false;
            }

            throw new CommandError(status: response.status);
        }

    }
}
