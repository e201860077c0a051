namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    using ZalvaLix.AES70;

    /// <summary>
    ///  <para>OcaFrequencyActuator defines a Frequency actuator.  The
    ///  monitor object that is the associated member of the Actuator
    ///  is used to measure the actual frequency of the controlled source
    ///  that is the target of the Actuator.</para>
    ///  <para> OcaFrequencyActuatorBase provides implementation details that are
    ///  common to the remote controller and the local object.  Method
    ///  OcaFrequencyActuatorBase.OcaPropertyNames provides the set of OCA
    ///  Property names supported and is common to both implementations.
    ///  Method OcaFrequencyActuatorBase.GetOcaPropertyName returns the ONo
    ///  Property name and method OcaFrequencyActuatorBase.GetOcaPropertyID
    ///  returns the OCA Property ID.</para>
    ///  <para>The OCA class ID of OcaFrequencyActuator is 1.1.1.8.  The OCA
    ///  class version of OcaFrequencyActuator at the time this class definition
    ///  was generated was 2.</para>      
    /// <para> See AES70-1 Section 14.12.2 for a description of the class
    /// OcaFrequencyActuator.</para>
    /// 
    /// </summary>
    public class OcaFrequencyActuatorBase : OcaActuatorBase
    {
        /// <summary>
        /// Class identification for OcaFrequencyActuator.
        /// </summary>
        public static readonly ushort[] ClassID = { 1 , 1 , 1 , 8 };

        /// <summary>
        /// Class version for OcaFrequencyActuator.
        /// </summary>
        public static new readonly ushort ClassVersion = 2;

        /// <summary> 
        /// Constructor for OcaFrequencyActuatorBase
        /// </summary>
        /// <param name="Device">
        ///  The device on which the OcaFrequencyActuator object resides.
        /// </param>
        /// <param name="ObjectNumber">
        ///  The object number of the OcaFrequencyActuator object.
        /// </param>
        public OcaFrequencyActuatorBase(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber)
        { 
        }

        /// <summary>
        /// GetFrequency to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.2.2.1 
        /// for a description of how to use OcaFrequencyActuator.GetFrequency.
        /// </summary>
        public async Task<Object> TryGetFrequency()
        {
            Parameters parameters = new Parameters();

            // GetFrequency is method 4.1. Level 4 matches the four-part ClassID {1,1,1,8}, which
            // is why the same ID also appears in OcaFilterClassical.
            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 1),
                parameters: parameters
            );

            // On failure the bare status is returned instead of Arguments, and GetFrequency tells
            // the two apart by type.
            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            parameters = response.parameters;

            UInt32 index = 0;
            Byte parameterCount = parameters.count;

            // These defaults of 0 are what callers see for values the reply did not carry.
            float Frequency = new float();
            float MinFrequency = new float();
            float MaxFrequency = new float();

            // limit parameter decode to max parameters
            // (at time of method design)
            if (parameterCount > 3)
            {
                parameterCount = 3;
            }

            // Frequency, MinFrequency and MaxFrequency are decoded in sequence, each from the
            // index the previous decode returned. A one-parameter reply leaves the limits at 0.
            if (parameterCount >= 1)
            {
                index = OCP1.DecodeSingle(parameters!.data !, index, out Frequency);

                if (parameterCount >= 2)
                {
                    index = OCP1.DecodeSingle(parameters.data !, index, out MinFrequency);

                if (parameterCount >= 3)
                {
                    index = OCP1.DecodeSingle(parameters.data !, index, out MaxFrequency);

                }
                }
            }

            // The clamped count tells callers how many of the three floats were really decoded.
            // For example, a reply reporting 4 yields 3.
            return new Arguments<float, float, float>(
                parameterCount,
                Frequency,
                MinFrequency,
                MaxFrequency
            );
        }

        /// <summary>
        /// GetFrequency, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.2.2.1
        /// for a description of how to use OcaFrequencyActuator.GetFrequency.
        /// </summary>
        public async Task <Arguments<float, float, float>> GetFrequency()
        {
            var result = await this.TryGetFrequency();
            // TryGetFrequency returns a status only when it is not OK, so this branch always
            // throws. Otherwise the cast holds.
            if (result is OcaStatus status) 
            {
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }

            return (Arguments<float, float, float>)result;
        }

        /// <summary>
        /// SetFrequency to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.2.2.2 
        /// for a description of how to use OcaFrequencyActuator.SetFrequency.
        /// </summary> 
        public async Task<OcaStatus> TrySetFrequency(
            float Frequency
        )
        {
            Parameters parameters;

            // Four bytes, the size of one single-precision float.
            Byte[] bytes = new Byte[0 
                + 4];
            UInt32 index = 0;

            index = OCP1.EncodeSingle(bytes, index, Frequency);

            // The count must match the single value encoded above.
            parameters = new Parameters(
                count: 1,  
                bytes
            );

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 2),
                parameters: parameters
            );

            // Only the status is reported, and the reply's parameters are ignored.
            return response.status;
        }

        /// <summary>
        /// SetFrequency, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.2.2.2
        /// for a description of how to use OcaFrequencyActuator.SetFrequency.
        /// </summary>
        public async Task SetFrequency(
            float Frequency
        )
        {
            var result = await this.TrySetFrequency(Frequency);
                // Any non-OK status becomes a CommandError carrying that status.
                if (result != OcaStatus.OK)
                {
                    throw new CommandError(result);
                }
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
            // Inherited actuator names come first, then Frequency, property 4.1.
            List <string> names = OcaActuatorBase.OcaPropertyNames();
            names.Add("Frequency");
            return names;
        }

        /// <summary>
        /// OcaPropertyID returns the OCA Property ID corresponding
        /// to a property name of class OcaFrequencyActuator.  Where
        /// not found, the return value is null.
        /// </summary>
        /// <param name="name">
        /// The Property name.
        /// </param>'
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // Matching is exact and case-sensitive. Unknown names go to the base chain, which
            // yields null if no level knows them.
            switch (name)
            {
            case "Frequency":
                return new OcaPropertyID(4, 1);
            default:
                return base.GetOcaPropertyID(name);
            }
        }

        /// <summary>
        /// GetOcaPropertyName returns the Property name of class OcaFrequencyActuator
        /// corresponding to its Property ID.  Where not found, the
        /// return value is null.</param>
        /// <param name="name">The Property ID.</param>
        public override string? GetOcaPropertyName(OcaPropertyID id)
        {
            // A level above 4 lies beyond this class chain and gives null. Levels below 4 are
            // answered by the inherited classes.
            if (id.DefLevel > 4)
            {
                return null;
            }
            if (id.DefLevel < 4)
            {
                return base.GetOcaPropertyName(id);
            }

            switch (id.PropertyIndex)
            {
            case 1:
                return "Frequency";
            default:
                return null;
            }
        }

        /// <summary>
        /// GetAllOcaPropertyNames for OcaFrequencyActuator.  Short form of OcaPropertyNames.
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
            // Out-of-range levels answer false without any traffic to the device.
            if (id.DefLevel > 4)
            {
                return false;
            }
            if (id.DefLevel < 4)
            {
                return await base.PropertyExists(id);
            }

            Response response;
            switch (id.PropertyIndex)
            {
            case 1:
                // Existence is probed by calling the getter, method 4.1, and the returned values
                // are discarded.
                response = await device.SendCommandRrq(
                    ObjectNumber,
                    new OcaMethodID(4, 1),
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
