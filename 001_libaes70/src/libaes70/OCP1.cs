/*
 * Converts AES70 data values to and from the big-endian OCP.1 byte layout. Each composite type and
 * each per-enum Encoders class reads its fields in declaration order through the primitive coders
 * in OCP1, and writes them in the same order, so a decoder and its encoder must always be changed
 * together. Every coder takes a caller-owned buffer and a position and returns the position just
 * past what it read or wrote, so calls chain without shared state. Encoders write in place into a
 * fixed byte array, so callers size the buffer from OCP1EncodedLength first. The generic list,
 * map, multimap and matrix coders take element coders as delegates, so each type's static
 * OCP1Decode and OCP1Encoder plug straight into them.
 */
using System;
using System.Linq;
using System.Buffers.Binary;
using System.Collections;
using System.Text;

namespace ZalvaLix.AES70
{
    /// <summary>
    /// A pair of floats, Value then Ref, held as a value type. It always encodes to 8 bytes, and it
    /// sits inline in OcaPilotToneDetectorSpec, so it is never null there.
    /// </summary>
    public struct OcaDBr : OCP1.IDataType
    {
        public float Value;
        public float Ref;

        public OcaDBr(float Value, float Ref)
        {
            this.Value = Value;
            this.Ref = Ref;
        }

        /// <summary>
        /// Reads Value and then Ref, 4 bytes each, and the order must match OCP1Encode. Starting at
        /// pos 10, it reads bytes 10 to 13 and 14 to 17 and returns 18.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaDBr v)
        {
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpValue);
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpRef);
            v = new OcaDBr(tmpValue, tmpRef);
            return pos;
        }

        /// <summary>
        /// Fixed at 8 because both fields are 4-byte singles whatever their values, so no field has
        /// to be measured.
        /// </summary>
        public uint OCP1EncodedLength() { return 8; }

        /// <summary>
        /// Static form with the Func&lt;OcaDBr, uint&gt; shape that OCP1.EncodedLengthArray and
        /// EncodedLengthMatrix take for measuring elements.
        /// </summary>
        public static uint OCP1EncodedLength(OcaDBr v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeSingle(buffer, pos, this.Value);
            pos = OCP1.EncodeSingle(buffer, pos, this.Ref);
            return pos;
        }

        /// <summary>
        /// Static wrapper with the OCP1.Encoder&lt;OcaDBr&gt; signature, so the type can be handed
        /// to EncodeArray, EncodeMap and the other generic coders.
        /// </summary>
        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaDBr v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// The exact type check runs first, so a boxed value of any other type is never equal.
        /// float.Equals treats two NaN values as equal, unlike ==, so a NaN field still compares
        /// equal to itself.
        /// </summary>
        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaDBr)o;
            return
                this.Value.Equals(other.Value) &&
                this.Ref.Equals(other.Ref);
        }

        /// <summary>
        /// XOR of the field hashes. Values that are equal under Equals have equal fields and so
        /// always get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return
                this.Value.GetHashCode() ^
                this.Ref.GetHashCode();
        }

        /// <summary>
        /// Drops Ref, so an OcaDBr used where a float is expected gives only its Value.
        /// </summary>
        public static implicit operator float(OcaDBr v)
        {
            return v.Value;
        }
    }

    /// <summary>
    /// Magnitude and Phase as two 4-byte singles. Layout, equality and hashing follow OcaDBr, but
    /// there is no conversion to float.
    /// </summary>
    public struct OcaImpedance : OCP1.IDataType
    {
        public float Magnitude;
        public float Phase;

        public OcaImpedance(float Magnitude, float Phase)
        {
            this.Magnitude = Magnitude;
            this.Phase = Phase;
        }

        /// <summary>
        /// Magnitude is read before Phase. Changing the order on one side only would swap the two
        /// values on the wire without any error.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaImpedance v)
        {
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpMagnitude);
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpPhase);
            v = new OcaImpedance(tmpMagnitude, tmpPhase);
            return pos;
        }

        public uint OCP1EncodedLength() { return 8; }

        public static uint OCP1EncodedLength(OcaImpedance v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeSingle(buffer, pos, this.Magnitude);
            pos = OCP1.EncodeSingle(buffer, pos, this.Phase);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaImpedance v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaImpedance)o;
            return
                this.Magnitude.Equals(other.Magnitude) &&
                this.Phase.Equals(other.Phase);
        }

        public override int GetHashCode()
        {
            return
                this.Magnitude.GetHashCode() ^
                this.Phase.GetHashCode();
        }
    }

    /// <summary>
    /// One-byte codec for the OcaMuteState enum. The Encoders classes below repeat this pattern and
    /// differ only in the enum type.
    /// </summary>
    public static class EncodersOcaMuteState
    {
        public static uint OCP1EncodedLength(OcaMuteState v) { return 1; }

        /// <summary>
        /// Any byte outside the enum's _Min to _Max range becomes _Invalid instead of an undefined
        /// enum value. The position still moves on by one, so the fields after it stay aligned.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMuteState v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaMuteState._Min && tmp <= (byte)OcaMuteState._Max)
                v = (OcaMuteState)tmp;
            else
                v = OcaMuteState._Invalid;
            return pos;
        }

        /// <summary>
        /// Writes the enum's numeric value as one byte with no range check, so whatever value the
        /// caller holds, _Invalid included, goes onto the wire.
        /// </summary>
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaMuteState v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// Same one-byte pattern as EncodersOcaMuteState, for OcaPolarityState. Out-of-range bytes
    /// decode as _Invalid.
    /// </summary>
    public static class EncodersOcaPolarityState
    {
        public static uint OCP1EncodedLength(OcaPolarityState v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPolarityState v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaPolarityState._Min && tmp <= (byte)OcaPolarityState._Max)
                v = (OcaPolarityState)tmp;
            else
                v = OcaPolarityState._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaPolarityState v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// Same one-byte pattern for OcaDelayUnit. OcaDelayValue uses it for its unit field.
    /// </summary>
    public static class EncodersOcaDelayUnit
    {
        public static uint OCP1EncodedLength(OcaDelayUnit v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaDelayUnit v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaDelayUnit._Min && tmp <= (byte)OcaDelayUnit._Max)
                v = (OcaDelayUnit)tmp;
            else
                v = OcaDelayUnit._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaDelayUnit v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }

    /// <summary>
    /// A float delay followed by a one-byte unit, 5 bytes in all with no padding between the two
    /// fields.
    /// </summary>
    public struct OcaDelayValue : OCP1.IDataType
    {
        /// <summary>
        /// Delay Value in specified units
        /// </summary>
        public float DelayValue;
        /// <summary>
        /// Decoded through EncodersOcaDelayUnit, so an unknown unit byte arrives as
        /// OcaDelayUnit._Invalid and does not make decoding fail.
        /// </summary>
        public OcaDelayUnit DelayUnit;

        public OcaDelayValue(float DelayValue, OcaDelayUnit DelayUnit)
        {
            this.DelayValue = DelayValue;
            this.DelayUnit = DelayUnit;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaDelayValue v)
        {
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpDelayValue);
            // The unit comes right after the 4-byte value. Starting at pos 0, the unit byte is at
            // offset 4 and the call returns 5.
            pos = EncodersOcaDelayUnit.OCP1Decode(buffer, pos, out OcaDelayUnit tmpDelayUnit);
            v = new OcaDelayValue(tmpDelayValue, tmpDelayUnit);
            return pos;
        }

        /// <summary>
        /// 4 for the single plus 1 for the unit byte. It must be kept in step with what OCP1Encode
        /// writes.
        /// </summary>
        public uint OCP1EncodedLength() { return 5; }

        public static uint OCP1EncodedLength(OcaDelayValue v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeSingle(buffer, pos, this.DelayValue);
            pos = EncodersOcaDelayUnit.OCP1Encode(buffer, pos, this.DelayUnit);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaDelayValue v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaDelayValue)o;
            return
                this.DelayValue.Equals(other.DelayValue) &&
                this.DelayUnit.Equals(other.DelayUnit);
        }

        public override int GetHashCode()
        {
            return
                this.DelayValue.GetHashCode() ^
                this.DelayUnit.GetHashCode();
        }
    }

    /// <summary>
    /// Three float lists, each with its own count on the wire; the code does not require them to
    /// have the same length. The parameterless constructor leaves all three arrays null, so they
    /// must be assigned before encoding, measuring, comparing or hashing.
    /// </summary>
    public class OcaTransferFunction : OCP1.IDataType
    {
        /// <summary>
        /// Array of frequency data points in Hz
        /// </summary>
        public float[] Frequency;
        /// <summary>
        /// Corresponding amplitude levels for the frequencies listed in Frequency
        /// </summary>
        public float[] Amplitude;
        /// <summary>
        /// Corresponding phase shifts for the frequencies listed in Frequency
        /// </summary>
        public float[] Phase;

        public OcaTransferFunction() { }

        public OcaTransferFunction(float[] Frequency, float[] Amplitude, float[] Phase)
        {
            this.Frequency = Frequency;
            this.Amplitude = Amplitude;
            this.Phase = Phase;
        }

        /// <summary>
        /// Each list is read as a uint16 count followed by that many 4-byte singles: Frequency
        /// first, then Amplitude, then Phase.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTransferFunction v)
        {
            pos = OCP1.DecodeArray(buffer, pos, out float[] tmpFrequency, OCP1.DecodeSingle);
            pos = OCP1.DecodeArray(buffer, pos, out float[] tmpAmplitude, OCP1.DecodeSingle);
            pos = OCP1.DecodeArray(buffer, pos, out float[] tmpPhase, OCP1.DecodeSingle);
            v = new OcaTransferFunction(tmpFrequency, tmpAmplitude, tmpPhase);
            return pos;
        }

        /// <summary>
        /// Each list costs its 2-byte count plus 4 bytes per float. With 10 points in each list: 3
        /// × (2 + 10 × 4) = 126 bytes.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            int length = 0
            + 2 + this.Frequency.Length * 4
            + 2 + this.Amplitude.Length * 4
            + 2 + this.Phase.Length * 4;
            return (uint)length;
        }

        public static uint OCP1EncodedLength(OcaTransferFunction v)
        {
            return v.OCP1EncodedLength();
        }

        /// <summary>
        /// Writes the lists in the same order OCP1Decode reads them. Each list must hold at most
        /// 65535 entries to fit its uint16 count.
        /// </summary>
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeArray(buffer, pos, this.Frequency, OCP1.EncodeSingle);
            pos = OCP1.EncodeArray(buffer, pos, this.Amplitude, OCP1.EncodeSingle);
            pos = OCP1.EncodeArray(buffer, pos, this.Phase, OCP1.EncodeSingle);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaTransferFunction v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// Compares element by element with SequenceEqual, so two instances that hold different
        /// arrays with the same contents are equal.
        /// </summary>
        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType() ))
                return false;

            var other = (OcaTransferFunction)o;
            return
                this.Frequency.SequenceEqual(other.Frequency) &&
                this.Amplitude.SequenceEqual(other.Amplitude) &&
                this.Phase.SequenceEqual(other.Phase);
        }

        /// <summary>
        /// Hashes only the three array lengths. Instances that are equal always share these
        /// lengths, so the hash stays consistent with the content-based Equals without walking the
        /// arrays.
        /// </summary>
        public override int GetHashCode()
        {
            return
                this.Frequency.Length.GetHashCode() ^
                this.Amplitude.Length.GetHashCode() ^
                this.Phase.Length.GetHashCode(); ;
        }
    }

    /// <summary>
    /// One-byte enum codec for OcaClassicalFilterShape, following the EncodersOcaMuteState pattern.
    /// </summary>
    public static class EncodersOcaClassicalFilterShape
    {
        public static uint OCP1EncodedLength(OcaClassicalFilterShape v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaClassicalFilterShape v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaClassicalFilterShape._Min && tmp <= (byte)OcaClassicalFilterShape._Max)
                v = (OcaClassicalFilterShape)tmp;
            else
                v = OcaClassicalFilterShape._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaClassicalFilterShape v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// One-byte enum codec for OcaFilterPassband. Out-of-range bytes decode as _Invalid.
    /// </summary>
    public static class EncodersOcaFilterPassband
    {
        public static uint OCP1EncodedLength(OcaFilterPassband v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaFilterPassband v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaFilterPassband._Min && tmp <= (byte)OcaFilterPassband._Max)
                v = (OcaFilterPassband)tmp;
            else
                v = OcaFilterPassband._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaFilterPassband v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// One-byte enum codec for OcaParametricEQShape, with the same range check on decode.
    /// </summary>
    public static class EncodersOcaParametricEQShape
    {
        public static uint OCP1EncodedLength(OcaParametricEQShape v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaParametricEQShape v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaParametricEQShape._Min && tmp <= (byte)OcaParametricEQShape._Max)
                v = (OcaParametricEQShape)tmp;
            else
                v = OcaParametricEQShape._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaParametricEQShape v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// One-byte enum codec for OcaDynamicsFunction, with the same range check on decode.
    /// </summary>
    public static class EncodersOcaDynamicsFunction
    {
        public static uint OCP1EncodedLength(OcaDynamicsFunction v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaDynamicsFunction v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaDynamicsFunction._Min && tmp <= (byte)OcaDynamicsFunction._Max)
                v = (OcaDynamicsFunction)tmp;
            else
                v = OcaDynamicsFunction._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaDynamicsFunction v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }

    /// <summary>
    /// Threshold, frequency and poll interval in a fixed 16-byte layout. Threshold is an OcaDBr
    /// struct, so it is stored inline and cannot be null even after the parameterless constructor.
    /// </summary>
    public class OcaPilotToneDetectorSpec : OCP1.IDataType
    {
        public OcaDBr Threshold;

        /// <summary>
        /// Hz
        /// </summary>
        public float Frequency;

        /// <summary>
        /// ms
        /// </summary>
        public uint PollInterval;

        public OcaPilotToneDetectorSpec() { }

        public OcaPilotToneDetectorSpec(OcaDBr Threshold, float Frequency, uint PollInterval)
        {
            this.Threshold = Threshold;
            this.Frequency = Frequency;
            this.PollInterval = PollInterval;
        }

        /// <summary>
        /// Threshold's 8 bytes come first, then the 4-byte Frequency, then PollInterval as a 4-byte
        /// unsigned big-endian integer.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPilotToneDetectorSpec v)
        {
            pos = OcaDBr.OCP1Decode(buffer, pos, out OcaDBr tmpThreshold);
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpFrequency);
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpPollInterval);
            v = new OcaPilotToneDetectorSpec(tmpThreshold, tmpFrequency, tmpPollInterval);
            return pos;
        }

        /// <summary>
        /// 8 for the OcaDBr threshold, 4 for Frequency and 4 for PollInterval, giving 16 bytes
        /// whatever the values.
        /// </summary>
        public uint OCP1EncodedLength() { return (uint)(0 + 8 + 4 + 4); }

        public static uint OCP1EncodedLength(OcaPilotToneDetectorSpec v)
        {
            return v.OCP1EncodedLength();
        }

        /// <summary>
        /// Hands the threshold to OcaDBr.OCP1Encode, so any change to OcaDBr's layout also changes
        /// this layout, and the fixed 8 in OCP1EncodedLength must be changed to match.
        /// </summary>
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = this.Threshold.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeSingle(buffer, pos, this.Frequency);
            pos = OCP1.EncodeUInt32(buffer, pos, this.PollInterval);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaPilotToneDetectorSpec v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaPilotToneDetectorSpec)o;
            return
                this.Threshold.Equals(other.Threshold) &&
                this.Frequency.Equals(other.Frequency) &&
                this.PollInterval.Equals(other.PollInterval);
        }

        public override int GetHashCode()
        {
            return
                this.Threshold.GetHashCode() ^
                this.Frequency.GetHashCode() ^
                this.PollInterval.GetHashCode();
        }
    }

    /// <summary>
    /// One-byte enum codec for OcaWaveformType, following the shared pattern.
    /// </summary>
    public static class EncodersOcaWaveformType
    {
        public static uint OCP1EncodedLength(OcaWaveformType v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaWaveformType v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaWaveformType._Min && tmp <= (byte)OcaWaveformType._Max)
                v = (OcaWaveformType)tmp;
            else
                v = OcaWaveformType._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaWaveformType v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// One-byte enum codec for OcaSweepType, following the shared pattern.
    /// </summary>
    public static class EncodersOcaSweepType
    {
        public static uint OCP1EncodedLength(OcaSweepType v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaSweepType v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaSweepType._Min && tmp <= (byte)OcaSweepType._Max)
                v = (OcaSweepType)tmp;
            else
                v = OcaSweepType._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaSweepType v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// One-byte enum codec for OcaUnitOfMeasure, following the shared pattern.
    /// </summary>
    public static class EncodersOcaUnitOfMeasure
    {
        public static uint OCP1EncodedLength(OcaUnitOfMeasure v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaUnitOfMeasure v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaUnitOfMeasure._Min && tmp <= (byte)OcaUnitOfMeasure._Max)
                v = (OcaUnitOfMeasure)tmp;
            else
                v = OcaUnitOfMeasure._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaUnitOfMeasure v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// One-byte enum codec for OcaPresentationUnit, following the shared pattern.
    /// </summary>
    public static class EncodersOcaPresentationUnit
    {
        public static uint OCP1EncodedLength(OcaPresentationUnit v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPresentationUnit v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaPresentationUnit._Min && tmp <= (byte)OcaPresentationUnit._Max)
                v = (OcaPresentationUnit)tmp;
            else
                v = OcaPresentationUnit._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaPresentationUnit v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// One-byte enum codec for OcaLevelDetectionLaw, following the shared pattern.
    /// </summary>
    public static class EncodersOcaLevelDetectionLaw
    {
        public static uint OCP1EncodedLength(OcaLevelDetectionLaw v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLevelDetectionLaw v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaLevelDetectionLaw._Min && tmp <= (byte)OcaLevelDetectionLaw._Max)
                v = (OcaLevelDetectionLaw)tmp;
            else
                v = OcaLevelDetectionLaw._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaLevelDetectionLaw v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// One-byte enum codec for OcaSensorReadingState, following the shared pattern.
    /// </summary>
    public static class EncodersOcaSensorReadingState
    {
        public static uint OCP1EncodedLength(OcaSensorReadingState v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaSensorReadingState v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaSensorReadingState._Min && tmp <= (byte)OcaSensorReadingState._Max)
                v = (OcaSensorReadingState)tmp;
            else
                v = OcaSensorReadingState._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaSensorReadingState v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    /// <summary>
    /// One-byte enum codec for OcaLevelMeterLaw, following the shared pattern.
    /// </summary>
    public static class EncodersOcaLevelMeterLaw
    {
        public static uint OCP1EncodedLength(OcaLevelMeterLaw v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLevelMeterLaw v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= (byte)OcaLevelMeterLaw._Min && tmp <= (byte)OcaLevelMeterLaw._Max)
                v = (OcaLevelMeterLaw)tmp;
            else
                v = OcaLevelMeterLaw._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaLevelMeterLaw v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }

    /// <summary>
    /// An object identification plus a container number. The length depends on
    /// OcaObjectIdentification, so it is measured each time rather than fixed.
    /// </summary>
    public class OcaBlockMember : OCP1.IDataType
    {

        /// <summary>
        /// Class identification and object number of the member object
        /// </summary>
        public OcaObjectIdentification MemberObjectIdentification;

        /// <summary>
        /// Object number of the object containing the member object (for nested blocks); 1 if the block is unnested
        /// </summary>
        public uint ContainerObjectNumber;

        public OcaBlockMember() { }

        public OcaBlockMember(OcaObjectIdentification MemberObjectIdentification, uint ContainerObjectNumber)
        {
            this.MemberObjectIdentification = MemberObjectIdentification;
            this.ContainerObjectNumber = ContainerObjectNumber;
        }

        /// <summary>
        /// The identification is decoded first by its own codec. The position that codec returns is
        /// where the 4-byte container number begins.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaBlockMember v)
        {
            pos = OcaObjectIdentification.OCP1Decode(buffer, pos, out OcaObjectIdentification tmpMemberObjectIdentification);
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpContainerObjectNumber);
            v = new OcaBlockMember(tmpMemberObjectIdentification, tmpContainerObjectNumber);
            return pos;
        }

        /// <summary>
        /// The identification's own encoded length plus 4 for ContainerObjectNumber.
        /// MemberObjectIdentification must be set before this is called.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            uint length = 0
            + this.MemberObjectIdentification.OCP1EncodedLength()
            + 4;
            return length;
        }

        public static uint OCP1EncodedLength(OcaBlockMember v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = this.MemberObjectIdentification.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeUInt32(buffer, pos, this.ContainerObjectNumber);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaBlockMember v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// Equality of the identification is left to OcaObjectIdentification.Equals, so it is only
        /// as deep as that type makes it.
        /// </summary>
        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaBlockMember)o;
            return
                this.MemberObjectIdentification.Equals(other.MemberObjectIdentification) &&
                this.ContainerObjectNumber.Equals(other.ContainerObjectNumber);
        }

        public override int GetHashCode()
        {
            return
                this.MemberObjectIdentification.GetHashCode() ^
                this.ContainerObjectNumber.GetHashCode();
        }
    }

    /// <summary>
    /// Owner number, port ID and name. The name string makes the encoded length variable.
    /// </summary>
    public class OcaPort : OCP1.IDataType
    {
        /// <summary>
        /// Object number of the object to which the port belongs
        /// </summary>
        public uint Owner;

        /// <summary>
        /// Mode and index of the port
        /// </summary>
        public OcaPortID ID;

        /// <summary>
        /// Name of the port
        /// </summary>
        public string Name;

        public OcaPort()
        {
        }

        public OcaPort(uint Owner, OcaPortID ID, string Name)
        {
            this.Owner = Owner;
            this.ID = ID;
            this.Name = Name;
        }

        /// <summary>
        /// Reads Owner (4 bytes), then the ID through OcaPortID's codec, then a name stored as a
        /// character count followed by UTF-8 bytes.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPort v)
        {
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpOwner);
            pos = OcaPortID.OCP1Decode(buffer, pos, out OcaPortID tmpID);
            pos = OCP1.DecodeString(buffer, pos, out string tmpName);
            v = new OcaPort(tmpOwner, tmpID, tmpName);
            return pos;
        }

        /// <summary>
        /// Counts the ID as a fixed 3 bytes instead of asking it. The sum matches what OCP1Encode
        /// writes only while OcaPortID.OCP1Encode writes exactly 3 bytes. A name "Out 1" gives 4 +
        /// 3 + (2 + 5) = 14.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            uint length = 0
            + 4
            + 3
            + OCP1.EncodedLengthString(this.Name);
            return length;
        }

        public static uint OCP1EncodedLength(OcaPort v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, this.Owner);
            pos = this.ID.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeString(buffer, pos, this.Name);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaPort v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// Name is compared with string.Equals, which is ordinal and case-sensitive, so names
        /// differing only in case are not equal.
        /// </summary>
        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaPort)o;
            return
                this.Owner.Equals(other.Owner) &&
                this.ID.Equals(other.ID) &&
                this.Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return
                this.Owner.GetHashCode() ^
                this.ID.GetHashCode() ^
                this.Name.GetHashCode();
        }
    }

    /// <summary>
    /// A source port and then a sink port, each a full OcaPort with its own name. The length is the
    /// sum of the two port lengths.
    /// </summary>
    public class OcaSignalPath : OCP1.IDataType
    {
        /// <summary>
        /// Identification of the source port of the signal path
        /// </summary>
        public OcaPort SourcePort;

        /// <summary>
        /// Identification of the sink port of the signal path
        /// </summary>
        public OcaPort SinkPort;

        public OcaSignalPath() { }

        public OcaSignalPath(OcaPort SourcePort, OcaPort SinkPort)
        {
            this.SourcePort = SourcePort;
            this.SinkPort = SinkPort;
        }

        /// <summary>
        /// The sink port starts where the source port's name ends, so the source must be fully
        /// decoded before the sink can be found.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaSignalPath v)
        {
            pos = OcaPort.OCP1Decode(buffer, pos, out OcaPort tmpSourcePort);
            pos = OcaPort.OCP1Decode(buffer, pos, out OcaPort tmpSinkPort);
            v = new OcaSignalPath(tmpSourcePort, tmpSinkPort);
            return pos;
        }

        /// <summary>
        /// Both ports must be set. The length is their two OCP1EncodedLength values added together.
        /// </summary>
        public uint OCP1EncodedLength() { return 0 + this.SourcePort.OCP1EncodedLength() + this.SinkPort.OCP1EncodedLength(); }

        public static uint OCP1EncodedLength(OcaSignalPath v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = this.SourcePort.OCP1Encode(buffer, pos);
            pos = this.SinkPort.OCP1Encode(buffer, pos);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaSignalPath v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaSignalPath)o;
            return
                this.SourcePort.Equals(other.SourcePort) &&
                this.SinkPort.Equals(other.SinkPort);
        }

        public override int GetHashCode()
        {
            return
                this.SourcePort.GetHashCode() ^
                this.SinkPort.GetHashCode();
        }
    }

    /// <summary>
    /// POno as 4 bytes followed by a class identification whose length is measured through its own
    /// codec.
    /// </summary>
    public class OcaProtoObjectIdentification : OCP1.IDataType
    {
        public uint POno;

        /// <summary>
        /// The Class identification of objects of the prototype
        /// </summary>
        public OcaClassIdentification ClassIdentification;

        public OcaProtoObjectIdentification() { }

        public OcaProtoObjectIdentification(uint POno, OcaClassIdentification ClassIdentification)
        {
            this.POno = POno;
            this.ClassIdentification = ClassIdentification;
        }

        /// <summary>
        /// Reads POno first. The class identification decoder then starts 4 bytes later and reports
        /// where it ends.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaProtoObjectIdentification v)
        {
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpPOno);
            pos = OcaClassIdentification.OCP1Decode(buffer, pos, out OcaClassIdentification tmpClassIdentification);
            v = new OcaProtoObjectIdentification(tmpPOno, tmpClassIdentification);
            return pos;
        }

        /// <summary>
        /// 4 for POno plus the class identification's own measured length.
        /// </summary>
        public uint OCP1EncodedLength() { return 0 + 4 + this.ClassIdentification.OCP1EncodedLength(); }

        public static uint OCP1EncodedLength(OcaProtoObjectIdentification v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, this.POno);
            pos = this.ClassIdentification.OCP1Encode(buffer, pos);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaProtoObjectIdentification v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaProtoObjectIdentification)o;
            return
                this.POno.Equals(other.POno) &&
                this.ClassIdentification.Equals(other.ClassIdentification);
        }

        public override int GetHashCode()
        {
            return
                this.POno.GetHashCode() ^
                this.ClassIdentification.GetHashCode();
        }
    }

    /// <summary>
    /// A mode byte plus a 16-bit index, always 3 bytes on the wire.
    /// </summary>
    public struct OcaProtoPortID : OCP1.IDataType
    {
        /// <summary>
        /// The mode of the port defined by the prototype.
        /// </summary>
        public OcaPortMode Mode;

        /// <summary>
        /// The index of the port defined by the prototype.
        /// </summary>
        public ushort Index;

        public OcaProtoPortID(OcaPortMode Mode, ushort Index)
        {
            this.Mode = Mode;
            this.Index = Index;
        }

        /// <summary>
        /// Mode is read through EncodersOcaPortMode before the big-endian Index. For example, bytes
        /// [m, 0x00, 0x05] give Index 5 and return pos + 3, and an out-of-range m becomes _Invalid.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaProtoPortID v)
        {
            pos = EncodersOcaPortMode.OCP1Decode(buffer, pos, out OcaPortMode tmpMode);
            pos = OCP1.DecodeUInt16(buffer, pos, out ushort tmpIndex);
            v = new OcaProtoPortID(tmpMode, tmpIndex);
            return pos;
        }

        /// <summary>
        /// 1 for Mode plus 2 for Index. OcaProtoPort's fixed 3 depends on this value.
        /// </summary>
        public uint OCP1EncodedLength() { return 3; }

        public static uint OCP1EncodedLength(OcaProtoPortID v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = EncodersOcaPortMode.OCP1Encode(buffer, pos, this.Mode);
            pos = OCP1.EncodeUInt16(buffer, pos, this.Index);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaProtoPortID v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaProtoPortID)o;
            return
                this.Mode.Equals(other.Mode) &&
                this.Index.Equals(other.Index);
        }

        public override int GetHashCode()
        {
            return
                this.Mode.GetHashCode() ^
                this.Index.GetHashCode();
        }
    }

    /// <summary>
    /// Same layout as OcaPort, but with an OcaProtoPortID, whose 3-byte size is fixed by
    /// OcaProtoPortID.OCP1EncodedLength.
    /// </summary>
    public class OcaProtoPort : OCP1.IDataType
    {
        /// <summary>
        /// Object number of the Prototype object to which the port belongs
        /// </summary>
        public uint Owner;

        /// <summary>
        /// Mode and index of the port
        /// </summary>
        public OcaProtoPortID ProtoID;

        /// <summary>
        /// Name of the port
        /// </summary>
        public string Name;

        public OcaProtoPort()
        {
        }

        public OcaProtoPort(uint Owner, OcaProtoPortID ProtoID, string Name)
        {
            this.Owner = Owner;
            this.ProtoID = ProtoID;
            this.Name = Name;
        }

        /// <summary>
        /// Reads Owner, then the 3-byte ProtoID, then the counted name, and returns the position
        /// just after the name's last UTF-8 byte.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaProtoPort v)
        {
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpOwner);
            pos = OcaProtoPortID.OCP1Decode(buffer, pos, out OcaProtoPortID tmpProtoID);
            pos = OCP1.DecodeString(buffer, pos, out string tmpName);
            v = new OcaProtoPort(tmpOwner, tmpProtoID, tmpName);
            return pos;
        }

        /// <summary>
        /// 4 for Owner, 3 for ProtoID, then the name's 2-byte count plus its UTF-8 bytes. A name
        /// "In" gives 4 + 3 + 4 = 11.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            uint length = 0
            + 4
            + 3
            + OCP1.EncodedLengthString(this.Name);
            return length;
        }

        public static uint OCP1EncodedLength(OcaProtoPort v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, this.Owner);
            pos = this.ProtoID.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeString(buffer, pos, this.Name);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaProtoPort v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaProtoPort)o;
            return
                this.Owner.Equals(other.Owner) &&
                this.ProtoID.Equals(other.ProtoID) &&
                this.Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return
                this.Owner.GetHashCode() ^
                this.ProtoID.GetHashCode() ^
                this.Name.GetHashCode();
        }
    }

    /// <summary>
    /// A source and a sink prototype port coded back to back, the same way as OcaSignalPath.
    /// </summary>
    public class OcaProtoSignalPath : OCP1.IDataType
    {
        /// <summary>
        /// Identification of the source Prototype port of the signal path
        /// </summary>
        public OcaProtoPort SourceProtoPort;

        /// <summary>
        /// Identification of the sink Prototype port of the signal path
        /// </summary>
        public OcaProtoPort SinkProtoPort;

        public OcaProtoSignalPath() { }

        public OcaProtoSignalPath(OcaProtoPort SourceProtoPort, OcaProtoPort SinkProtoPort)
        {
            this.SourceProtoPort = SourceProtoPort;
            this.SinkProtoPort = SinkProtoPort;
        }

        /// <summary>
        /// The sink starts where the source's name ends, so the source must be decoded first.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaProtoSignalPath v)
        {
            pos = OcaProtoPort.OCP1Decode(buffer, pos, out OcaProtoPort tmpSourceProtoPort);
            pos = OcaProtoPort.OCP1Decode(buffer, pos, out OcaProtoPort tmpSinkProtoPort);
            v = new OcaProtoSignalPath(tmpSourceProtoPort, tmpSinkProtoPort);
            return pos;
        }

        /// <summary>
        /// Both ports must be set. The length is the sum of their lengths.
        /// </summary>
        public uint OCP1EncodedLength() { return 0 + this.SourceProtoPort.OCP1EncodedLength() + this.SinkProtoPort.OCP1EncodedLength(); }

        public static uint OCP1EncodedLength(OcaProtoSignalPath v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = this.SourceProtoPort.OCP1Encode(buffer, pos);
            pos = this.SinkProtoPort.OCP1Encode(buffer, pos);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaProtoSignalPath v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaProtoSignalPath)o;
            return
                this.SourceProtoPort.Equals(other.SourceProtoPort) &&
                this.SinkProtoPort.Equals(other.SinkProtoPort);
        }

        public override int GetHashCode()
        {
            return
                this.SourceProtoPort.GetHashCode() ^
                this.SinkProtoPort.GetHashCode();
        }
    }
    /// <summary>
    /// OCP.1 encoding and decoding of the AES70 base and template types.
    /// Everything is big-endian. Each coder takes the buffer and the position and
    /// returns the position after the value.
    /// </summary>
    public static class OCP1
    {
        /// <summary>
        /// The instance side shared by the composite types: a length for sizing the buffer, and an
        /// encoder that writes at pos and returns the end. Decoding is static on each type because
        /// it has to create the value.
        /// </summary>
        public interface IDataType
        {
            uint OCP1EncodedLength();
            uint OCP1Encode(byte[] buffer, uint pos);
        }

        /// <summary>
        /// Matches every static OCP1Decode and primitive decoder, so they can be passed to the
        /// generic list, map and matrix coders. The out parameter lets a decoder return both the
        /// value and the next position.
        /// </summary>
        public delegate uint Decoder<T>(byte[] buffer, uint pos, out T value);
        /// <summary>
        /// Matches every static OCP1Encoder and primitive encoder. The return value is the position
        /// after the written value.
        /// </summary>
        public delegate uint Encoder<T>(byte[] buffer, uint pos, T value);

        // Integers and floats
        public static uint DecodeUInt8(byte[] buffer, uint pos, out byte value) { value = buffer[pos]; return pos + 1; }
        /// <summary>
        /// Reinterprets the byte as signed, so 0xFF reads as -1.
        /// </summary>
        public static uint DecodeInt8(byte[] buffer, uint pos, out sbyte value) { value = (sbyte)buffer[pos]; return pos + 1; }
        /// <summary>
        /// Big-endian through BinaryPrimitives. pos is cast to int for the span, and a span that
        /// would run past the end of the buffer throws instead of reading short.
        /// </summary>
        public static uint DecodeUInt16(byte[] buffer, uint pos, out ushort value) { value = BinaryPrimitives.ReadUInt16BigEndian(buffer.AsSpan((int)pos, 2)); return pos + 2; }
        public static uint DecodeInt16(byte[] buffer, uint pos, out short value) { value = BinaryPrimitives.ReadInt16BigEndian(buffer.AsSpan((int)pos, 2)); return pos + 2; }
        public static uint DecodeUInt32(byte[] buffer, uint pos, out uint value) { value = BinaryPrimitives.ReadUInt32BigEndian(buffer.AsSpan((int)pos, 4)); return pos + 4; }
        public static uint DecodeInt32(byte[] buffer, uint pos, out int value) { value = BinaryPrimitives.ReadInt32BigEndian(buffer.AsSpan((int)pos, 4)); return pos + 4; }
        public static uint DecodeUInt64(byte[] buffer, uint pos, out ulong value) { value = BinaryPrimitives.ReadUInt64BigEndian(buffer.AsSpan((int)pos, 8)); return pos + 8; }
        public static uint DecodeInt64(byte[] buffer, uint pos, out long value) { value = BinaryPrimitives.ReadInt64BigEndian(buffer.AsSpan((int)pos, 8)); return pos + 8; }
        /// <summary>
        /// Reads the IEEE 754 single-precision bit pattern in big-endian order. Bytes 3F 80 00 00
        /// give 1.0f.
        /// </summary>
        public static uint DecodeSingle(byte[] buffer, uint pos, out float value) { value = BinaryPrimitives.ReadSingleBigEndian(buffer.AsSpan((int)pos, 4)); return pos + 4; }
        public static uint DecodeDouble(byte[] buffer, uint pos, out double value) { value = BinaryPrimitives.ReadDoubleBigEndian(buffer.AsSpan((int)pos, 8)); return pos + 8; }
        /// <summary>
        /// Any nonzero byte reads as true, while EncodeBoolean writes only 0 or 1.
        /// </summary>
        public static uint DecodeBoolean(byte[] buffer, uint pos, out bool value) { value = buffer[pos] != 0; return pos + 1; }

        /// <summary>
        /// Encoders write into the caller's buffer at pos and never resize it, so the buffer must
        /// already have OCP1EncodedLength bytes free from pos.
        /// </summary>
        public static uint EncodeUInt8(byte[] buffer, uint pos, byte value) { buffer[pos] = value; return pos + 1; }
        public static uint EncodeInt8(byte[] buffer, uint pos, sbyte value) { buffer[pos] = (byte)value; return pos + 1; }
        public static uint EncodeUInt16(byte[] buffer, uint pos, ushort value) { BinaryPrimitives.WriteUInt16BigEndian(buffer.AsSpan((int)pos, 2), value); return pos + 2; }
        public static uint EncodeInt16(byte[] buffer, uint pos, short value) { BinaryPrimitives.WriteInt16BigEndian(buffer.AsSpan((int)pos, 2), value); return pos + 2; }
        public static uint EncodeUInt32(byte[] buffer, uint pos, uint value) { BinaryPrimitives.WriteUInt32BigEndian(buffer.AsSpan((int)pos, 4), value); return pos + 4; }
        public static uint EncodeInt32(byte[] buffer, uint pos, int value) { BinaryPrimitives.WriteInt32BigEndian(buffer.AsSpan((int)pos, 4), value); return pos + 4; }
        public static uint EncodeUInt64(byte[] buffer, uint pos, ulong value) { BinaryPrimitives.WriteUInt64BigEndian(buffer.AsSpan((int)pos, 8), value); return pos + 8; }
        public static uint EncodeInt64(byte[] buffer, uint pos, long value) { BinaryPrimitives.WriteInt64BigEndian(buffer.AsSpan((int)pos, 8), value); return pos + 8; }
        public static uint EncodeSingle(byte[] buffer, uint pos, float value) { BinaryPrimitives.WriteSingleBigEndian(buffer.AsSpan((int)pos, 4), value); return pos + 4; }
        public static uint EncodeDouble(byte[] buffer, uint pos, double value) { BinaryPrimitives.WriteDoubleBigEndian(buffer.AsSpan((int)pos, 8), value); return pos + 8; }
        public static uint EncodeBoolean(byte[] buffer, uint pos, bool value) { buffer[pos] = value ? (byte)1 : (byte)0; return pos + 1; }

        /// <summary>
        /// The value is ignored because the size is fixed. These exist to fit the Func shape the
        /// length helpers take.
        /// </summary>
        public static uint EncodedLengthUInt16(ushort value) { return 2; }
        public static uint EncodedLengthUInt32(uint value) { return 4; }

        // Strings: the number of characters (code points), then their UTF-8 bytes.
        public static uint DecodeString(byte[] buffer, uint pos, out string value)
        {
            // The count is in characters (code points), not bytes, so the byte length has to be
            // found by walking the UTF-8 lead bytes.
            pos = DecodeUInt16(buffer, pos, out ushort count);
            uint start = pos;
            for (int i = 0; i < count; i++)
            {
                byte lead = buffer[pos];
                // Lead byte classes: below 0x80 is one byte, below 0xE0 two, below 0xF0 three,
                // anything else four. For "aé", 'a' (0x61) moves on by 1 and 'é' (lead 0xC3) by 2,
                // so a count of 2 covers 3 bytes.
                pos += lead < 0x80 ? 1u : lead < 0xE0 ? 2u : lead < 0xF0 ? 3u : 4u;
            }
            // Checked after the walk because the loop skips the trailing bytes of each character
            // without reading them, so the last character could otherwise reach past the data.
            if (pos > buffer.Length) throw new ArgumentOutOfRangeException(nameof(buffer), "String runs past the end of the data.");
            // Decodes the whole byte range at once, and the returned position is the byte just
            // after the last character.
            value = Encoding.UTF8.GetString(buffer, (int)start, (int)(pos - start));
            return pos;
        }

        public static uint EncodeString(byte[] buffer, uint pos, string value)
        {
            // Writes the rune (code point) count that DecodeString expects. A character outside
            // the Basic Multilingual Plane is two UTF-16 chars but counts as one rune and takes
            // four bytes.
            pos = EncodeUInt16(buffer, pos, (ushort)value.EnumerateRunes().Count());
            // GetBytes writes straight into the buffer after the count and returns how many bytes
            // it wrote, and that number advances pos.
            return pos + (uint)Encoding.UTF8.GetBytes(value, 0, value.Length, buffer, (int)pos);
        }

        /// <summary>
        /// 2 for the count plus the UTF-8 byte count, not the character count. "aé" gives 2 + 3 =
        /// 5.
        /// </summary>
        public static uint EncodedLengthString(string value) { return 2 + (uint)Encoding.UTF8.GetByteCount(value); }

        // Blobs: a uint16 byte count, then the bytes; fixed-length blobs have no count.
        public static uint DecodeBlob(byte[] buffer, uint pos, out byte[] value)
        {
            // Unlike a string, a blob's count is in bytes, so the fixed-length reader can be
            // reused as it is.
            pos = DecodeUInt16(buffer, pos, out ushort length);
            return DecodeBlobFixedLen(buffer, pos, out value, length);
        }

        public static uint EncodeBlob(byte[] buffer, uint pos, byte[] value)
        {
            // Blobs must be at most 65535 bytes to fit the uint16 count. Passing value.Length as
            // the fixed length means the size check in EncodeBlobFixedLen always passes on this
            // path.
            pos = EncodeUInt16(buffer, pos, (ushort)value.Length);
            return EncodeBlobFixedLen(buffer, pos, value, (uint)value.Length);
        }

        public static uint EncodedLengthBlob(byte[] value) { return 2 + (uint)value.Length; }

        public static uint DecodeBlobFixedLen(byte[] buffer, uint pos, out byte[] value, uint length)
        {
            // ToArray copies the bytes, so the result does not share storage with the buffer.
            // AsSpan throws if the length runs past the end.
            value = buffer.AsSpan((int)pos, (int)length).ToArray();
            return pos + length;
        }

        public static uint EncodeBlobFixedLen(byte[] buffer, uint pos, byte[] value, uint length)
        {
            // A fixed-length blob has no count on the wire, so a wrong-sized value would shift
            // every later field. It is rejected before any byte is written.
            if (value.Length != length) throw new ArgumentException($"Blob must be {length} bytes long.", nameof(value));
            Buffer.BlockCopy(value, 0, buffer, (int)pos, (int)length);
            return pos + length;
        }

        /// <summary>
        /// The value is ignored. The caller's fixed length is the whole cost, with no count prefix.
        /// </summary>
        public static uint EncodedLengthBlobFixedLen(byte[] value, uint length) { return length; }

        // Bitstrings: a uint16 bit count, then the bits, most significant bit of each byte first.
        public static uint DecodeBitstring(byte[] buffer, uint pos, out BitArray value)
        {
            // The count is in bits, and the bytes that follow are rounded up to whole bytes.
            pos = DecodeUInt16(buffer, pos, out ushort bits);
            value = new BitArray(bits);
            // Bit i is in byte i / 8 under mask 0x80 >> (i % 8), so bit 0 is the top bit of the
            // first byte and bit 9 is 0x40 in the second byte.
            for (int i = 0; i < bits; i++)
                value[i] = (buffer[pos + i / 8] & (0x80 >> (i % 8))) != 0;
            // Rounds up, so 10 bits take (10 + 7) / 8 = 2 bytes. The padding bits in the last byte
            // are never read.
            return pos + (uint)(bits + 7) / 8;
        }

        public static uint EncodeBitstring(byte[] buffer, uint pos, BitArray value)
        {
            pos = EncodeUInt16(buffer, pos, (ushort)value.Length);
            uint bytes = (uint)(value.Length + 7) / 8;
            // The loop below only ORs in set bits, so the target bytes are cleared first.
            // Otherwise old buffer contents would show up as set bits and padding would not be
            // zero.
            Array.Clear(buffer, (int)pos, (int)bytes);
            for (int i = 0; i < value.Length; i++)
                if (value[i]) buffer[pos + i / 8] |= (byte)(0x80 >> (i % 8));
            return pos + bytes;
        }

        /// <summary>
        /// 2 for the bit count plus the rounded-up bytes. 10 bits give 2 + 2 = 4.
        /// </summary>
        public static uint EncodedLengthBitstring(BitArray value) { return 2 + (uint)(value.Length + 7) / 8; }

        // Bitsets
        public static uint DecodeBitSet16<T>(byte[] buffer, uint pos, out T value) where T : OcaBitSet16, new()
        {
            // A bitset is a bare 16-bit word with no count prefix.
            pos = DecodeUInt16(buffer, pos, out ushort bits);
            // The new() constraint lets the decoder create the concrete bitset type, which then
            // takes the raw bits through set.
            value = new T();
            value.set(bits);
            return pos;
        }

        public static uint EncodeBitSet16<T>(byte[] buffer, uint pos, T value) where T : OcaBitSet16
        {
            // Uses a conversion from the bitset to ushort to get the raw 16 bits. That conversion
            // must exist on OcaBitSet16 for this to compile.
            return EncodeUInt16(buffer, pos, (ushort)value);
        }

        /// <summary>
        /// Always 2, since the word has no count.
        /// </summary>
        public static uint EncodedLengthBitSet16(OcaBitSet16 value) { return 2; }

        // Lists: a uint16 count, then the elements.
        public static uint DecodeArray<T>(byte[] buffer, uint pos, out T[] value, Decoder<T> decoder)
        {
            // A uint16 element count, then the elements back to back, each read by the supplied
            // decoder.
            pos = DecodeUInt16(buffer, pos, out ushort count);
            return DecodeArrayFixedLen(buffer, pos, out value, count, decoder);
        }

        public static uint EncodeArray<T>(byte[] buffer, uint pos, T[] value, Encoder<T> encoder)
        {
            // Uses the same fixed-length path as decoding. Arrays must hold at most 65535 elements
            // to fit the uint16 count.
            pos = EncodeUInt16(buffer, pos, (ushort)value.Length);
            return EncodeArrayFixedLen(buffer, pos, value, (uint)value.Length, encoder);
        }

        /// <summary>
        /// Adds up per-item lengths, so variable-size elements such as strings are measured one by
        /// one. ["a", "bc"] measured with EncodedLengthString gives 2 + 3 + 4 = 9.
        /// </summary>
        public static uint EncodedLengthArray<T>(T[] value, Func<T, uint> length)
        {
            uint bytes = 2;
            foreach (var item in value) bytes += length(item);
            return bytes;
        }

        public static uint DecodeArrayFixedLen<T>(byte[] buffer, uint pos, out T[] value, uint count, Decoder<T> decoder)
        {
            // Allocates all count elements before reading any. Each decoder call moves pos past
            // one element, so the elements must be read in order.
            value = new T[count];
            for (uint i = 0; i < count; i++)
                pos = decoder(buffer, pos, out value[i]);
            return pos;
        }

        public static uint EncodeArrayFixedLen<T>(byte[] buffer, uint pos, T[] value, uint count, Encoder<T> encoder)
        {
            // A mismatch is rejected before anything is written, because the reader expects
            // exactly count elements with no count prefix.
            if (value.Length != count) throw new ArgumentException($"List must have {count} elements.", nameof(value));
            foreach (var item in value)
                pos = encoder(buffer, pos, item);
            return pos;
        }

        /// <summary>
        /// Turns an element decoder into a list decoder so lists can be nested. For example,
        /// DecoderArray(OCP1.DecodeSingle) can be passed as the element decoder of another
        /// DecodeArray.
        /// </summary>
        public static Decoder<T[]> DecoderArray<T>(Decoder<T> decoder)
        {
            return (byte[] buffer, uint pos, out T[] value) => DecodeArray(buffer, pos, out value, decoder);
        }

        // Maps: a uint16 count, then key and value pairs. A multimap may repeat a key.
        public static uint DecodeMap<K, V>(byte[] buffer, uint pos, out Dictionary<K, V> value, Decoder<K> key, Decoder<V> val)
        {
            // The count is the number of key and value pairs. The dictionary is presized to that
            // count.
            pos = DecodeUInt16(buffer, pos, out ushort count);
            value = new Dictionary<K, V>(count);
            for (int i = 0; i < count; i++)
            {
                pos = key(buffer, pos, out K k);
                pos = val(buffer, pos, out V v);
                // Indexer assignment means a repeated key keeps only its last value instead of
                // throwing, as Add would.
                value[k] = v;
            }
            return pos;
        }

        public static uint EncodeMap<K, V>(byte[] buffer, uint pos, Dictionary<K, V> value, Encoder<K> key, Encoder<V> val)
        {
            // Pairs are written in the dictionary's enumeration order. The map must hold at most
            // 65535 pairs.
            pos = EncodeUInt16(buffer, pos, (ushort)value.Count);
            foreach (var pair in value)
            {
                pos = key(buffer, pos, pair.Key);
                pos = val(buffer, pos, pair.Value);
            }
            return pos;
        }

        public static uint DecodeMultiMap<K, V>(byte[] buffer, uint pos, out Dictionary<K, List<V>> value, Decoder<K> key, Decoder<V> val)
        {
            pos = DecodeUInt16(buffer, pos, out ushort count);
            // Each distinct key maps to a list that collects every value seen for it.
            value = new Dictionary<K, List<V>>();
            for (int i = 0; i < count; i++)
            {
                pos = key(buffer, pos, out K k);
                pos = val(buffer, pos, out V v);
                // Repeated keys add to one list in wire order. A count of 3 with keys a, b, a
                // gives a with two values and b with one.
                if (!value.TryGetValue(k, out var list)) value[k] = list = new List<V>();
                list.Add(v);
            }
            return pos;
        }

        public static uint EncodeMultiMap<K, V>(byte[] buffer, uint pos, Dictionary<K, List<V>> value, Encoder<K> key, Encoder<V> val)
        {
            // The count is the total number of pairs, not keys: {a: [1, 2], b: [3]} writes 3.
            pos = EncodeUInt16(buffer, pos, (ushort)value.Values.Sum(list => list.Count));
            foreach (var pair in value)
                foreach (var v in pair.Value)
                {
                    // The key is written again before each of its values, so a key with an empty
                    // list writes nothing at all and is lost on decode.
                    pos = key(buffer, pos, pair.Key);
                    pos = val(buffer, pos, v);
                }
            return pos;
        }

        public static uint EncodedLengthMultiMap<K, V>(Dictionary<K, List<V>> value, Func<K, uint> key, Func<V, uint> val)
        {
            // Mirrors EncodeMultiMap: 2 for the count plus one key and one value for every element
            // in every list.
            uint bytes = 2;
            foreach (var pair in value)
                foreach (var v in pair.Value)
                    bytes += key(pair.Key) + val(v);
            return bytes;
        }

        // Matrices: a uint16 count of X, a uint16 count of Y, then the elements, X outermost.
        public static uint DecodeMatrix<T>(byte[] buffer, uint pos, out T[,] value, Decoder<T> decoder)
        {
            // Two counts, X then Y, come before any element.
            pos = DecodeUInt16(buffer, pos, out ushort x);
            pos = DecodeUInt16(buffer, pos, out ushort y);
            // x rows of y elements, with j changing fastest. A 2 × 3 matrix reads (0,0), (0,1),
            // (0,2), (1,0), (1,1), (1,2).
            value = new T[x, y];
            for (int i = 0; i < x; i++)
                for (int j = 0; j < y; j++)
                    pos = decoder(buffer, pos, out value[i, j]);
            return pos;
        }

        public static uint EncodeMatrix<T>(byte[] buffer, uint pos, T[,] value, Encoder<T> encoder)
        {
            // Dimension 0 is written as X and dimension 1 as Y. Each must be at most 65535 to fit
            // its count.
            pos = EncodeUInt16(buffer, pos, (ushort)value.GetLength(0));
            pos = EncodeUInt16(buffer, pos, (ushort)value.GetLength(1));
            for (int i = 0; i < value.GetLength(0); i++)
                for (int j = 0; j < value.GetLength(1); j++)
                    pos = encoder(buffer, pos, value[i, j]);
            return pos;
        }

        public static uint EncodedLengthMatrix<T>(T[,] value, Func<T, uint> length)
        {
            // 4 for the two dimension counts plus every element. foreach visits all cells, so a 2
            // × 3 matrix of singles gives 4 + 6 × 4 = 28.
            uint bytes = 4;
            foreach (var item in value) bytes += length(item);
            return bytes;
        }
    }
}
