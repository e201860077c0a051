/*
 * Drives a remote object through its definition-level-4 methods: getter and setter pairs for two
 * frequencies, level, waveform, sweep type, sweep time and sweep repeat, a Generating getter,
 * Start, Stop and a combined SetMultiple. Property index i is read with method (4, 2i-1) and
 * written with (4, 2i); Level, index 3, uses 4.5 and 4.6. Generating, index 8, has only the getter
 * 4.15, and Start, Stop and SetMultiple use 4.16 to 4.18. Each Try method returns the device
 * status or the decoded value, and its plain twin throws CommandError on a non-OK status.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace ZalvaLix.AES70.Controller
{
    public class OcaSignalGeneratorBase : OcaActuatorBase
    {
        public OcaSignalGeneratorBase(Device device, uint ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Decodes a range reply whose parameter count says how many of value, minimum and maximum
        /// follow, each as an OCP1 single-precision float in that order. A reply with count 1
        /// yields Arguments(1, value, 0, 0), and count 3 fills all three. Fields that are never
        /// decoded stay 0, and the clamped count is passed to Arguments as its first value.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetFrequency1()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            byte N = parameters.count;
            float Value = 0;
            float MinValue = 0;
            float MaxValue = 0;
            // Counts above 3 are clamped so that surplus parameters are ignored: a count of 5
            // decodes only the first three floats.
            if (N > 3) N = 3;
            // Each decode starts at the index the previous decode returned, so value, minimum and
            // maximum must be read in the order the reply lays them out.
            if (N > 0) index = OCP1.DecodeSingle(parameters.data, index, out Value);
            if (N > 1) index = OCP1.DecodeSingle(parameters.data, index, out MinValue);
            if (N > 2) index = OCP1.DecodeSingle(parameters.data, index, out MaxValue);
            return new Arguments<float,float,float>(N,Value,MinValue,MaxValue);
        }
        /// <summary>
        /// Unwraps TryGetFrequency1. A boxed OcaStatus means the request failed and becomes a
        /// CommandError; any other result is cast to the range Arguments.
        /// </summary>
        public async System.Threading.Tasks.Task<Arguments<float,float,float>> GetFrequency1()
        {
            object result = await TryGetFrequency1();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (Arguments<float,float,float>)result;
        }

        /// <summary>
        /// Sends a single four-byte float as one parameter to method 4.2. Only the value is
        /// written; the minimum and maximum are not.
        /// </summary>
        public async System.Threading.Tasks.Task<OcaStatus> TrySetFrequency1(float frequency)
        {
            Parameters parameters = null;
            {
                byte[] data = new byte[0 + 4];
                UInt32 index = 0;
                index = OCP1.EncodeSingle(data, index, frequency);
                parameters = new Parameters(1, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 2), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task SetFrequency1(float frequency)
        {
            OcaStatus status = await TrySetFrequency1(frequency);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// Uses the same range decoding as TryGetFrequency1, but through method 4.3, the getter for
        /// the second frequency.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetFrequency2()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 3), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            byte N = parameters.count;
            float Value = 0;
            float MinValue = 0;
            float MaxValue = 0;
            if (N > 3) N = 3;
            if (N > 0) index = OCP1.DecodeSingle(parameters.data, index, out Value);
            if (N > 1) index = OCP1.DecodeSingle(parameters.data, index, out MinValue);
            if (N > 2) index = OCP1.DecodeSingle(parameters.data, index, out MaxValue);
            return new Arguments<float,float,float>(N,Value,MinValue,MaxValue);
        }
        public async System.Threading.Tasks.Task<Arguments<float,float,float>> GetFrequency2()
        {
            object result = await TryGetFrequency2();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (Arguments<float,float,float>)result;
        }

        /// <summary>
        /// Writes the second frequency with method 4.4 and returns the raw status; SetFrequency2
        /// below raises a non-OK status as CommandError.
        /// </summary>
        public async System.Threading.Tasks.Task<OcaStatus> TrySetFrequency2(float frequency)
        {
            Parameters parameters = null;
            {
                byte[] data = new byte[0 + 4];
                UInt32 index = 0;
                index = OCP1.EncodeSingle(data, index, frequency);
                parameters = new Parameters(1, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 4), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task SetFrequency2(float frequency)
        {
            OcaStatus status = await TrySetFrequency2(frequency);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// Reads the level range through method 4.5. Count handling matches the frequency getters,
        /// so a reply with count 0 gives zeros for all three fields.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetLevel()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 5), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            byte N = parameters.count;
            float Value = 0;
            float MinValue = 0;
            float MaxValue = 0;
            if (N > 3) N = 3;
            if (N > 0) index = OCP1.DecodeSingle(parameters.data, index, out Value);
            if (N > 1) index = OCP1.DecodeSingle(parameters.data, index, out MinValue);
            if (N > 2) index = OCP1.DecodeSingle(parameters.data, index, out MaxValue);
            return new Arguments<float,float,float>(N,Value,MinValue,MaxValue);
        }
        public async System.Threading.Tasks.Task<Arguments<float,float,float>> GetLevel()
        {
            object result = await TryGetLevel();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (Arguments<float,float,float>)result;
        }

        /// <summary>
        /// The level is sent as one four-byte float parameter to method 4.6.
        /// </summary>
        public async System.Threading.Tasks.Task<OcaStatus> TrySetLevel(float Level)
        {
            Parameters parameters = null;
            {
                byte[] data = new byte[0 + 4];
                UInt32 index = 0;
                index = OCP1.EncodeSingle(data, index, Level);
                parameters = new Parameters(1, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 6), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task SetLevel(float Level)
        {
            OcaStatus status = await TrySetLevel(Level);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// Returns either an OcaWaveformType, decoded by EncodersOcaWaveformType from the start of
        /// the reply to method 4.7, or the failing OcaStatus. Unlike the float getters, this reply
        /// carries a single value and no range.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetWaveform()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 7), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            OcaWaveformType result;
            index = EncodersOcaWaveformType.OCP1Decode(parameters.data, index, out result);
            return result;
        }
        public async System.Threading.Tasks.Task<OcaWaveformType> GetWaveform()
        {
            object result = await TryGetWaveform();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (OcaWaveformType)result;
        }

        public async System.Threading.Tasks.Task<OcaStatus> TrySetWaveform(OcaWaveformType waveform)
        {
            Parameters parameters = null;
            {
                // One byte is reserved for the encoded waveform, the same size SetMultiple allows
                // for it.
                byte[] data = new byte[0 + 1];
                UInt32 index = 0;
                index = EncodersOcaWaveformType.OCP1Encode(data, index, waveform);
                parameters = new Parameters(1, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 8), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task SetWaveform(OcaWaveformType waveform)
        {
            OcaStatus status = await TrySetWaveform(waveform);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// Decodes the sweep type from the reply to method 4.9 through EncodersOcaSweepType; a
        /// non-OK status is returned boxed instead.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetSweepType()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 9), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            OcaSweepType result;
            index = EncodersOcaSweepType.OCP1Decode(parameters.data, index, out result);
            return result;
        }
        public async System.Threading.Tasks.Task<OcaSweepType> GetSweepType()
        {
            object result = await TryGetSweepType();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (OcaSweepType)result;
        }

        public async System.Threading.Tasks.Task<OcaStatus> TrySetSweepType(OcaSweepType sweepType)
        {
            Parameters parameters = null;
            {
                // The sweep type is encoded into one byte and sent to method 4.10.
                byte[] data = new byte[0 + 1];
                UInt32 index = 0;
                index = EncodersOcaSweepType.OCP1Encode(data, index, sweepType);
                parameters = new Parameters(1, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 10), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task SetSweepType(OcaSweepType sweepType)
        {
            OcaStatus status = await TrySetSweepType(sweepType);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// Sweep time comes back as a float range through method 4.11 and is decoded like the
        /// frequency and level ranges, including the clamp to three values.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetSweepTime()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 11), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            byte N = parameters.count;
            float Value = 0;
            float MinValue = 0;
            float MaxValue = 0;
            if (N > 3) N = 3;
            if (N > 0) index = OCP1.DecodeSingle(parameters.data, index, out Value);
            if (N > 1) index = OCP1.DecodeSingle(parameters.data, index, out MinValue);
            if (N > 2) index = OCP1.DecodeSingle(parameters.data, index, out MaxValue);
            return new Arguments<float,float,float>(N,Value,MinValue,MaxValue);
        }
        public async System.Threading.Tasks.Task<Arguments<float,float,float>> GetSweepTime()
        {
            object result = await TryGetSweepTime();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (Arguments<float,float,float>)result;
        }

        public async System.Threading.Tasks.Task<OcaStatus> TrySetSweepTime(float sweepTime)
        {
            Parameters parameters = null;
            {
                // Sweep time is sent as one four-byte float to method 4.12.
                byte[] data = new byte[0 + 4];
                UInt32 index = 0;
                index = OCP1.EncodeSingle(data, index, sweepTime);
                parameters = new Parameters(1, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 12), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task SetSweepTime(float sweepTime)
        {
            OcaStatus status = await TrySetSweepTime(sweepTime);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// Reads the sweep repeat flag, a single OCP1 boolean, through method 4.13.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetSweepRepeat()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 13), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            bool result;
            index = OCP1.DecodeBoolean(parameters.data, index, out result);
            return result;
        }
        public async System.Threading.Tasks.Task<bool> GetSweepRepeat()
        {
            object result = await TryGetSweepRepeat();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (bool)result;
        }

        public async System.Threading.Tasks.Task<OcaStatus> TrySetSweepRepeat(bool sweepRepeat)
        {
            Parameters parameters = null;
            {
                // The flag takes one byte and goes to method 4.14.
                byte[] data = new byte[0 + 1];
                UInt32 index = 0;
                index = OCP1.EncodeBoolean(data, index, sweepRepeat);
                parameters = new Parameters(1, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 14), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task SetSweepRepeat(bool sweepRepeat)
        {
            OcaStatus status = await TrySetSweepRepeat(sweepRepeat);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// Generating, property index 8, has only this getter on method 4.15; no setter method
        /// exists for it in this class.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetGenerating()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 15), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            bool result;
            index = OCP1.DecodeBoolean(parameters.data, index, out result);
            return result;
        }
        public async System.Threading.Tasks.Task<bool> GetGenerating()
        {
            object result = await TryGetGenerating();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (bool)result;
        }

        /// <summary>
        /// Start and the following Stop send an empty parameter set, to 4.16 and 4.17 respectively,
        /// and check only the returned status.
        /// </summary>
        public async System.Threading.Tasks.Task<OcaStatus> TryStart()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 16), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task Start()
        {
            OcaStatus status = await TryStart();
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        public async System.Threading.Tasks.Task<OcaStatus> TryStop()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 17), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task Stop()
        {
            OcaStatus status = await TryStop();
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// Packs all eight values into one request for method 4.18, in the order Mask, Frequency1,
        /// Frequency2, Level, Waveform, SweepType, SweepTime, SweepRepeat. Every value is encoded
        /// whatever Mask holds, because this method never inspects the mask and only writes it
        /// first.
        /// </summary>
        public async System.Threading.Tasks.Task<OcaStatus> TrySetMultiple(
                OcaBitSet16 Mask,
                float Frequency1,
                float Frequency2,
                float Level,
                OcaWaveformType Waveform,
                OcaSweepType SweepType,
                float SweepTime,
                bool SweepRepeat)
        {
            Parameters parameters = null;
            {
                // The buffer length is the sum of the field sizes: 2 + 4 + 4 + 4 + 1 + 1 + 4 + 1 =
                // 21 bytes. Adding or resizing a field means changing both this sum and the encode
                // sequence below.
                byte[] data = new byte[0 + 2 + 4 + 4 + 4 + 1 + 1 + 4 + 1];
                UInt32 index = 0;
                index = OCP1.EncodeBitSet16(data, index, Mask);
                index = OCP1.EncodeSingle(data, index, Frequency1);
                index = OCP1.EncodeSingle(data, index, Frequency2);
                index = OCP1.EncodeSingle(data, index, Level);
                index = EncodersOcaWaveformType.OCP1Encode(data, index, Waveform);
                index = EncodersOcaSweepType.OCP1Encode(data, index, SweepType);
                index = OCP1.EncodeSingle(data, index, SweepTime);
                index = OCP1.EncodeBoolean(data, index, SweepRepeat);
                // The parameter count of 8 must equal the number of values encoded above.
                parameters = new Parameters(8, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 18), parameters);
            return response.status;
        }
        /// <summary>
        /// Throws CommandError on any status other than OK from TrySetMultiple; the arguments are
        /// forwarded unchanged.
        /// </summary>
        public async System.Threading.Tasks.Task SetMultiple(
                OcaBitSet16 Mask,
                float Frequency1,
                float Frequency2,
                float Level,
                OcaWaveformType Waveform,
                OcaSweepType SweepType,
                float SweepTime,
                bool SweepRepeat)
        {
            OcaStatus status = await TrySetMultiple(
                    Mask,
                    Frequency1,
                    Frequency2,
                    Level,
                    Waveform,
                    SweepType,
                    SweepTime,
                    SweepRepeat);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// Appends the eight level-4 names in property-index order after the inherited ones, so
        /// that position matches the index used by GetOcaPropertyName.
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            List<string> list = OcaActuatorBase.OcaPropertyNames();
            list.Add("Frequency1");
            list.Add("Frequency2");
            list.Add("Level");
            list.Add("Waveform");
            list.Add("SweepType");
            list.Add("SweepTime");
            list.Add("SweepRepeat");
            list.Add("Generating");
            return list;
        }

        /// <summary>
        /// Maps level-4 property indexes 1 to 8 to their names: (4,6) gives SweepTime, while (4,9),
        /// or any level above 4, gives null.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if (id.DefLevel > 4) return null;
            if (id.DefLevel < 4) return base.GetOcaPropertyName(id);
            if (id.PropertyIndex == 1) return "Frequency1";
            if (id.PropertyIndex == 2) return "Frequency2";
            if (id.PropertyIndex == 3) return "Level";
            if (id.PropertyIndex == 4) return "Waveform";
            if (id.PropertyIndex == 5) return "SweepType";
            if (id.PropertyIndex == 6) return "SweepTime";
            if (id.PropertyIndex == 7) return "SweepRepeat";
            if (id.PropertyIndex == 8) return "Generating";
            return null;
        }

        /// <summary>
        /// Reverses GetOcaPropertyName for the level-4 names; any other name falls through to the
        /// base lookup, which decides the result for inherited names.
        /// </summary>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            if (name == "Frequency1") return new OcaPropertyID(4, 1);
            if (name == "Frequency2") return new OcaPropertyID(4, 2);
            if (name == "Level") return new OcaPropertyID(4, 3);
            if (name == "Waveform") return new OcaPropertyID(4, 4);
            if (name == "SweepType") return new OcaPropertyID(4, 5);
            if (name == "SweepTime") return new OcaPropertyID(4, 6);
            if (name == "SweepRepeat") return new OcaPropertyID(4, 7);
            if (name == "Generating") return new OcaPropertyID(4, 8);
            return base.GetOcaPropertyID(name);
        }

        public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();

        /// <summary>
        /// Tests whether a property exists by calling its getter, method (4, 2i-1) for index i;
        /// index 6, for example, sends 4.11. The returned data is ignored.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> PropertyExists(OcaPropertyID id)
        {
            if (id.DefLevel > 4) return false;
            if (id.DefLevel < 4) return await base.PropertyExists(id);
            // A single empty parameter set is used for whichever getter is sent.
            Response response; Parameters parameters = new Parameters();
            if (id.PropertyIndex == 1) response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), parameters);
            else if (id.PropertyIndex == 2) response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 3), parameters);
            else if (id.PropertyIndex == 3) response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 5), parameters);
            else if (id.PropertyIndex == 4) response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 7), parameters);
            else if (id.PropertyIndex == 5) response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 9), parameters);
            else if (id.PropertyIndex == 6) response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 11), parameters);
            else if (id.PropertyIndex == 7) response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 13), parameters);
            else if (id.PropertyIndex == 8) response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 15), parameters);
            else return false;
            // OK means the device implements the property and NotImplemented means it does not;
            // every other status throws CommandError.
            if (response.status == OcaStatus.OK) return true;
            if (response.status == OcaStatus.NotImplemented) return false;
            throw new CommandError(response.status);
        }

        /// <summary>
        /// The four-part class identifier hides the inherited one, with class version 2.
        /// </summary>
        public static new readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 17 };
        public static readonly ushort ClassVersion = 2;
    }
}
