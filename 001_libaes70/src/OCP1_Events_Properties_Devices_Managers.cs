/*
 * Encodes and decodes AES70 OCP1 wire forms for identification, event, property, position, manager
 * and device-model values, plus one-byte codecs for several enums. Each class or struct follows
 * one pattern: a static OCP1Decode reads fields in order from a buffer position and returns the
 * position after them, OCP1EncodedLength sizes the output, and OCP1Encode writes the same fields
 * in the same order. Composite types nest by calling the member type's own Decode, Encode and
 * length methods. Equals compares every field, and array fields are compared element by element.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Net.Sockets;

namespace ZalvaLix.AES70
{
/// <summary>
/// Pairs a path of 16-bit class ID numbers with a 16-bit version. On the wire, the variable-length
/// array comes first and the version follows it.
/// </summary>
public class OcaClassIdentification : OCP1.IDataType
{
    public ushort[] ClassID;
    public ushort ClassVersion;
    public OcaClassIdentification()
    {
    }

    public OcaClassIdentification(ushort[] ClassID, ushort ClassVersion)
    {
        // The caller's array reference is stored as it is. Later changes to that array show up in
        // this object and in its hash code.
        this.ClassID = ClassID;
        this.ClassVersion = ClassVersion;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaClassIdentification v)
    {
        ushort[] rClassID;
        // Each helper returns the advanced position, and that position feeds the next read. The
        // final pos therefore points just past the version, where the caller's next field begins.
        pos = OCP1.DecodeArray(buffer, pos, out rClassID, OCP1.DecodeUInt16);
        ushort rClassVersion;
        pos = OCP1.DecodeUInt16(buffer, pos, out rClassVersion);
        v = new OcaClassIdentification(rClassID, rClassVersion);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // OCP1.EncodedLengthArray sizes the array from the per-element UInt16 length, and the
        // trailing 2 is the ClassVersion. If the array encoding takes n bytes, the total is n + 2.
        return OCP1.EncodedLengthArray(ClassID, OCP1.EncodedLengthUInt16) + 2;
    }

    /// <summary>
    /// This static form has the same argument shape as OCP1.EncodedLengthUInt16. It can be handed
    /// to OCP1.EncodedLengthArray when this type is an array element.
    /// </summary>
    public static uint OCP1EncodedLength(OcaClassIdentification v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        // The write order must mirror OCP1Decode. If the two are swapped on only one side, every
        // later field in the buffer is read from the wrong offset.
        pos = OCP1.EncodeArray(buffer, pos, ClassID, OCP1.EncodeUInt16);
        pos = OCP1.EncodeUInt16(buffer, pos, ClassVersion);
        return pos;
    }

    /// <summary>
    /// This static form matches the shape of OCP1.EncodeUInt16, so it can serve as the element
    /// encoder for OCP1.EncodeArray.
    /// </summary>
    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaClassIdentification v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        // Comparing GetType values, rather than testing with a type check, means an instance of a
        // derived class never equals a base instance, even when their fields match.
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaClassIdentification other = (OcaClassIdentification)o;
        // StructuralEqualityComparer compares ClassID element by element. Two separate arrays {1,
        // 2} and {1, 2} are equal, and two null arrays also compare equal.
        return StructuralComparisons.StructuralEqualityComparer.Equals(this.ClassID, other.ClassID) && this.ClassVersion.Equals(other.ClassVersion);
    }

    public override int GetHashCode()
    {
        // The hash XORs the structural array hash with the version hash. It uses the same
        // comparers as Equals, so equal objects always hash alike.
        return StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.ClassID) ^ this.ClassVersion.GetHashCode();
    }
}

/// <summary>
/// Holds a host ID blob followed by a 32-bit object number. The blob is sized by OCP1's blob
/// framing, so the total length varies with HostID.
/// </summary>
public class OcaOPath : OCP1.IDataType
{
    public byte[] HostID;
    public uint ONo;
    public OcaOPath()
    {
    }

    public OcaOPath(byte[] HostID, uint ONo)
    {
        this.HostID = HostID;
        this.ONo = ONo;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaOPath v)
    {
        byte[] rHostID;
        pos = OCP1.DecodeBlob(buffer, pos, out rHostID);
        uint rONo;
        pos = OCP1.DecodeUInt32(buffer, pos, out rONo);
        v = new OcaOPath(rHostID, rONo);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // EncodedLengthBlob sizes HostID as OCP1 frames a blob, and the 4 is the uint ONo that
        // follows it.
        return OCP1.EncodedLengthBlob(HostID) + 4;
    }

    public static uint OCP1EncodedLength(OcaOPath v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeBlob(buffer, pos, HostID);
        pos = OCP1.EncodeUInt32(buffer, pos, ONo);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaOPath v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaOPath other = (OcaOPath)o;
        // HostID bytes are compared element by element, so identical host bytes held in separate
        // arrays still match.
        return StructuralComparisons.StructuralEqualityComparer.Equals(this.HostID, other.HostID) && this.ONo.Equals(other.ONo);
    }

    public override int GetHashCode()
    {
        return StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.HostID) ^ this.ONo.GetHashCode();
    }
}

/// <summary>
/// Holds an object number followed by a nested OcaClassIdentification. Its size grows with the
/// length of the nested class ID array.
/// </summary>
public class OcaObjectIdentification : OCP1.IDataType
{
    public uint ONo;
    public OcaClassIdentification ClassIdentification;
    public OcaObjectIdentification()
    {
    }

    public OcaObjectIdentification(uint ONo, OcaClassIdentification ClassIdentification)
    {
        this.ONo = ONo;
        this.ClassIdentification = ClassIdentification;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaObjectIdentification v)
    {
        uint rONo;
        pos = OCP1.DecodeUInt32(buffer, pos, out rONo);
        OcaClassIdentification rClassIdentification;
        // Decoding is delegated to the nested type, so the class identification layout is defined
        // in one place only.
        pos = OcaClassIdentification.OCP1Decode(buffer, pos, out rClassIdentification);
        v = new OcaObjectIdentification(rONo, rClassIdentification);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // The total is 4 bytes for ONo plus whatever the nested class identification needs. For
        // example, if the class ID array encodes to 8 bytes, the total is 4 + (8 + 2) = 14.
        return 4 + ClassIdentification.OCP1EncodedLength();
    }

    public static uint OCP1EncodedLength(OcaObjectIdentification v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeUInt32(buffer, pos, ONo);
        // The nested value is written right after the object number, which is the same order
        // OCP1Decode reads it.
        pos = ClassIdentification.OCP1Encode(buffer, pos);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaObjectIdentification v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaObjectIdentification other = (OcaObjectIdentification)o;
        // Equality delegates to OcaClassIdentification.Equals, which compares the ID arrays
        // structurally, not by reference.
        return this.ONo.Equals(other.ONo) && this.ClassIdentification.Equals(other.ClassIdentification);
    }

    public override int GetHashCode()
    {
        return this.ONo.GetHashCode() ^ this.ClassIdentification.GetHashCode();
    }
}

/// <summary>
/// A fixed 4-byte value made of a 16-bit definition level followed by a 16-bit method index. As a
/// struct, default(OcaMethodID) has level 0 and index 0.
/// </summary>
public struct OcaMethodID : OCP1.IDataType
{
    public ushort DefLevel;
    public ushort MethodIndex;
    public OcaMethodID(ushort DefLevel, ushort MethodIndex)
    {
        this.DefLevel = DefLevel;
        this.MethodIndex = MethodIndex;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMethodID v)
    {
        ushort rDefLevel;
        pos = OCP1.DecodeUInt16(buffer, pos, out rDefLevel);
        ushort rMethodIndex;
        pos = OCP1.DecodeUInt16(buffer, pos, out rMethodIndex);
        v = new OcaMethodID(rDefLevel, rMethodIndex);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // Both fields are 16-bit, so the size never depends on their values.
        return 4;
    }

    public static uint OCP1EncodedLength(OcaMethodID v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeUInt16(buffer, pos, DefLevel);
        pos = OCP1.EncodeUInt16(buffer, pos, MethodIndex);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaMethodID v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        // For a struct, the GetType check rejects any boxed value of another type. This includes
        // an OcaEventID or OcaPropertyID that carries the same two numbers.
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaMethodID other = (OcaMethodID)o;
        return this.DefLevel.Equals(other.DefLevel) && this.MethodIndex.Equals(other.MethodIndex);
    }

    public override int GetHashCode()
    {
        // The two field hashes are combined by XOR, so swapped values collide: (1, 2) and (2, 1)
        // give the same hash. Equals still tells them apart, because it compares fields by
        // position.
        return this.DefLevel.GetHashCode() ^ this.MethodIndex.GetHashCode();
    }
}

/// <summary>
/// Uses the same 4-byte layout as OcaMethodID. The size is exposed as the constant Size so that
/// callers can reserve buffer space without an instance.
/// </summary>
public struct OcaPropertyID : OCP1.IDataType
{
    public const uint Size = 4;
    public ushort DefLevel;
    public ushort PropertyIndex;
    public OcaPropertyID(ushort DefLevel, ushort PropertyIndex)
    {
        this.DefLevel = DefLevel;
        this.PropertyIndex = PropertyIndex;
    }
    /// <summary>
    /// This overload lets callers pass an int definition level without a cast. In an unchecked
    /// context the cast keeps only the low 16 bits, so 65537 becomes 1. With two int arguments,
    /// overload resolution picks this overload because the first argument matches exactly.
    /// </summary>
    public OcaPropertyID(int DefLevel, ushort PropertyIndex) : this((ushort)DefLevel, PropertyIndex) { }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPropertyID v)
    {
        ushort rDefLevel;
        pos = OCP1.DecodeUInt16(buffer, pos, out rDefLevel);
        ushort rPropertyIndex;
        pos = OCP1.DecodeUInt16(buffer, pos, out rPropertyIndex);
        v = new OcaPropertyID(rDefLevel, rPropertyIndex);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // Returning Size keeps the instance length in step with the public constant.
        return Size;
    }

    public static uint OCP1EncodedLength(OcaPropertyID v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeUInt16(buffer, pos, DefLevel);
        pos = OCP1.EncodeUInt16(buffer, pos, PropertyIndex);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaPropertyID v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaPropertyID other = (OcaPropertyID)o;
        return this.DefLevel.Equals(other.DefLevel) && this.PropertyIndex.Equals(other.PropertyIndex);
    }

    public override int GetHashCode()
    {
        return this.DefLevel.GetHashCode() ^ this.PropertyIndex.GetHashCode();
    }
}

/// <summary>
/// Identifies an event by its emitter's object number plus a nested OcaEventID. Both parts have
/// fixed width, so the size is constant.
/// </summary>
public struct OcaEvent : OCP1.IDataType
{
    /// <summary>
    /// The 8 bytes are 4 for EmitterONo plus the 4-byte OcaEventID. This constant must change if
    /// either field changes width.
    /// </summary>
    public const uint Size = 8;
    public uint EmitterONo;
    public OcaEventID EventID;
    public OcaEvent(uint EmitterONo, OcaEventID EventID)
    {
        this.EmitterONo = EmitterONo;
        this.EventID = EventID;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaEvent v)
    {
        uint rEmitterONo;
        pos = OCP1.DecodeUInt32(buffer, pos, out rEmitterONo);
        OcaEventID rEventID;
        // The event ID is read immediately after the 32-bit emitter number, which matches the
        // order OCP1Encode writes.
        pos = OcaEventID.OCP1Decode(buffer, pos, out rEventID);
        v = new OcaEvent(rEmitterONo, rEventID);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        return Size;
    }

    public static uint OCP1EncodedLength(OcaEvent v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeUInt32(buffer, pos, EmitterONo);
        // EventID is a struct field, so this call always has a value to encode. An unset field
        // encodes as level 0, index 0.
        pos = EventID.OCP1Encode(buffer, pos);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaEvent v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaEvent other = (OcaEvent)o;
        return this.EmitterONo.Equals(other.EmitterONo) && this.EventID.Equals(other.EventID);
    }

    public override int GetHashCode()
    {
        return this.EmitterONo.GetHashCode() ^ this.EventID.GetHashCode();
    }
}

/// <summary>
/// A 16-bit definition level followed by a 16-bit event index, 4 bytes in all. It has the same
/// layout as the method and property IDs, but Equals keeps the three types distinct.
/// </summary>
public struct OcaEventID : OCP1.IDataType
{
    public ushort DefLevel;
    public ushort EventIndex;
    public OcaEventID(ushort DefLevel, ushort EventIndex)
    {
        this.DefLevel = DefLevel;
        this.EventIndex = EventIndex;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaEventID v)
    {
        ushort rDefLevel;
        pos = OCP1.DecodeUInt16(buffer, pos, out rDefLevel);
        ushort rEventIndex;
        pos = OCP1.DecodeUInt16(buffer, pos, out rEventIndex);
        v = new OcaEventID(rDefLevel, rEventIndex);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        return 4;
    }

    public static uint OCP1EncodedLength(OcaEventID v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeUInt16(buffer, pos, DefLevel);
        pos = OCP1.EncodeUInt16(buffer, pos, EventIndex);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaEventID v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaEventID other = (OcaEventID)o;
        return this.DefLevel.Equals(other.DefLevel) && this.EventIndex.Equals(other.EventIndex);
    }

    public override int GetHashCode()
    {
        return this.DefLevel.GetHashCode() ^ this.EventIndex.GetHashCode();
    }
}

/// <summary>
/// Groups a property ID, its base data type, and the IDs of its getter and setter methods. Every
/// member has fixed width, so the encoded size is constant.
/// </summary>
public struct OcaPropertyDescriptor : OCP1.IDataType
{
    public OcaPropertyID PropertyID;
    public OcaBaseDataType BaseDataType;
    public OcaMethodID GetterMethodID;
    public OcaMethodID SetterMethodID;
    public OcaPropertyDescriptor(OcaPropertyID PropertyID, OcaBaseDataType BaseDataType, OcaMethodID GetterMethodID, OcaMethodID SetterMethodID)
    {
        this.PropertyID = PropertyID;
        this.BaseDataType = BaseDataType;
        this.GetterMethodID = GetterMethodID;
        this.SetterMethodID = SetterMethodID;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPropertyDescriptor v)
    {
        OcaPropertyID rPropertyID;
        pos = OcaPropertyID.OCP1Decode(buffer, pos, out rPropertyID);
        OcaBaseDataType rBaseDataType;
        // The enum's codec is kept in the static class EncodersOcaBaseDataType, because a C# enum
        // cannot declare methods of its own.
        pos = EncodersOcaBaseDataType.OCP1Decode(buffer, pos, out rBaseDataType);
        OcaMethodID rGetterMethodID;
        pos = OcaMethodID.OCP1Decode(buffer, pos, out rGetterMethodID);
        OcaMethodID rSetterMethodID;
        pos = OcaMethodID.OCP1Decode(buffer, pos, out rSetterMethodID);
        v = new OcaPropertyDescriptor(rPropertyID, rBaseDataType, rGetterMethodID, rSetterMethodID);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // The size is 4 for PropertyID, 1 for the base data type, and 4 each for the getter and
        // setter IDs, giving 13. The 1 must agree with what EncodersOcaBaseDataType writes.
        return 4 + 1 + 4 + 4;
    }

    public static uint OCP1EncodedLength(OcaPropertyDescriptor v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = PropertyID.OCP1Encode(buffer, pos);
        // The field order here (ID, type, getter, setter) must mirror OCP1Decode. Otherwise a
        // round trip shifts every later field.
        pos = EncodersOcaBaseDataType.OCP1Encode(buffer, pos, BaseDataType);
        pos = GetterMethodID.OCP1Encode(buffer, pos);
        pos = SetterMethodID.OCP1Encode(buffer, pos);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaPropertyDescriptor v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaPropertyDescriptor other = (OcaPropertyDescriptor)o;
        // All four members must match. Two descriptors for the same property ID but with different
        // setter IDs are unequal.
        return this.PropertyID.Equals(other.PropertyID) && this.BaseDataType.Equals(other.BaseDataType) && this.GetterMethodID.Equals(other.GetterMethodID) && this.SetterMethodID.Equals(other.SetterMethodID);
    }

    public override int GetHashCode()
    {
        return this.PropertyID.GetHashCode() ^ this.BaseDataType.GetHashCode() ^ this.GetterMethodID.GetHashCode() ^ this.SetterMethodID.GetHashCode();
    }
}

/// <summary>
/// Holds an object number followed by a property descriptor. With the descriptor's fixed 13 bytes,
/// the total is always 17 bytes.
/// </summary>
public class OcaProperty : OCP1.IDataType
{
    public uint ONo;
    public OcaPropertyDescriptor Descriptor;
    public OcaProperty()
    {
    }

    public OcaProperty(uint ONo, OcaPropertyDescriptor Descriptor)
    {
        this.ONo = ONo;
        this.Descriptor = Descriptor;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaProperty v)
    {
        uint rONo;
        pos = OCP1.DecodeUInt32(buffer, pos, out rONo);
        OcaPropertyDescriptor rDescriptor;
        pos = OcaPropertyDescriptor.OCP1Decode(buffer, pos, out rDescriptor);
        v = new OcaProperty(rONo, rDescriptor);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // Descriptor is a struct, so this call never sees null. The result is 4 + 13 = 17.
        return 4 + Descriptor.OCP1EncodedLength();
    }

    public static uint OCP1EncodedLength(OcaProperty v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeUInt32(buffer, pos, ONo);
        // The descriptor is written inline after ONo, with no length prefix of its own. Its field
        // order is set by OcaPropertyDescriptor.OCP1Encode.
        pos = Descriptor.OCP1Encode(buffer, pos);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaProperty v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaProperty other = (OcaProperty)o;
        return this.ONo.Equals(other.ONo) && this.Descriptor.Equals(other.Descriptor);
    }

    public override int GetHashCode()
    {
        return this.ONo.GetHashCode() ^ this.Descriptor.GetHashCode();
    }
}

/// <summary>
/// Reads and writes the OcaStatus enum as a single byte, since a C# enum cannot carry its own codec
/// methods.
/// </summary>
public static class EncodersOcaStatus
{
    public static uint OCP1EncodedLength(OcaStatus v)
    {
        return sizeof(byte);
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaStatus v)
    {
        byte raw;
        pos = OCP1.DecodeUInt8(buffer, pos, out raw);
        // A byte outside the enum's _Min.._Max range decodes to _Invalid instead of an undefined
        // enum value. The position still moves past that byte, so the caller can keep parsing the
        // rest of the message.
        if (raw >= (byte)OcaStatus._Min && raw <= (byte)OcaStatus._Max)
            v = (OcaStatus)raw;
        else
            v = OcaStatus._Invalid;
        return pos;
    }

    public static uint OCP1Encode(byte[] buffer, uint pos, OcaStatus v)
    {
        // No range check is done on encode, so whatever value v holds, including _Invalid, is cast
        // to a byte and written as it is.
        pos = OCP1.EncodeUInt8(buffer, pos, (byte)v);
        return pos;
    }
}

/// <summary>
/// Holds a 3-byte authority blob followed by a 32-bit ID.
/// </summary>
public class OcaGlobalTypeIdentifier : OCP1.IDataType
{
    public byte[] Authority;
    public uint ID;
    public OcaGlobalTypeIdentifier()
    {
    }

    public OcaGlobalTypeIdentifier(byte[] Authority, uint ID)
    {
        this.Authority = Authority;
        this.ID = ID;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaGlobalTypeIdentifier v)
    {
        byte[] rAuthority;
        // The fixed length 3 must match the 3 used in OCP1EncodedLength and OCP1Encode. If they
        // differ, the encoded and decoded layouts no longer line up.
        pos = OCP1.DecodeBlobFixedLen(buffer, pos, out rAuthority, 3);
        uint rID;
        pos = OCP1.DecodeUInt32(buffer, pos, out rID);
        v = new OcaGlobalTypeIdentifier(rAuthority, rID);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        return OCP1.EncodedLengthBlobFixedLen(Authority, 3) + 4;
    }

    public static uint OCP1EncodedLength(OcaGlobalTypeIdentifier v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeBlobFixedLen(buffer, pos, Authority, 3);
        pos = OCP1.EncodeUInt32(buffer, pos, ID);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaGlobalTypeIdentifier v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaGlobalTypeIdentifier other = (OcaGlobalTypeIdentifier)o;
        // The authority bytes are compared element by element, and the ID is compared by value.
        return StructuralComparisons.StructuralEqualityComparer.Equals(this.Authority, other.Authority) && this.ID.Equals(other.ID);
    }

    public override int GetHashCode()
    {
        return StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.Authority) ^ this.ID.GetHashCode();
    }
}

/// <summary>
/// Reads and writes the OcaStringComparisonType enum as one byte, with the same range check on
/// decode as the other enum codecs here.
/// </summary>
public static class EncodersOcaStringComparisonType
{
    public static uint OCP1EncodedLength(OcaStringComparisonType v)
    {
        return sizeof(byte);
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaStringComparisonType v)
    {
        byte raw;
        pos = OCP1.DecodeUInt8(buffer, pos, out raw);
        // A byte above _Max or below _Min decodes to _Invalid, and decoding then continues at the
        // next byte.
        if (raw >= (byte)OcaStringComparisonType._Min && raw <= (byte)OcaStringComparisonType._Max)
            v = (OcaStringComparisonType)raw;
        else
            v = OcaStringComparisonType._Invalid;
        return pos;
    }

    public static uint OCP1Encode(byte[] buffer, uint pos, OcaStringComparisonType v)
    {
        pos = OCP1.EncodeUInt8(buffer, pos, (byte)v);
        return pos;
    }
}

/// <summary>
/// Reads and writes the OcaPositionCoordinateSystem enum as one byte. OcaPositionDescriptor uses it
/// for its first field.
/// </summary>
public static class EncodersOcaPositionCoordinateSystem
{
    public static uint OCP1EncodedLength(OcaPositionCoordinateSystem v)
    {
        return sizeof(byte);
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPositionCoordinateSystem v)
    {
        byte raw;
        pos = OCP1.DecodeUInt8(buffer, pos, out raw);
        if (raw >= (byte)OcaPositionCoordinateSystem._Min && raw <= (byte)OcaPositionCoordinateSystem._Max)
            v = (OcaPositionCoordinateSystem)raw;
        else
            v = OcaPositionCoordinateSystem._Invalid;
        return pos;
    }

    public static uint OCP1Encode(byte[] buffer, uint pos, OcaPositionCoordinateSystem v)
    {
        pos = OCP1.EncodeUInt8(buffer, pos, (byte)v);
        return pos;
    }
}

/// <summary>
/// Holds a coordinate system byte, a 16-bit field flag set and six floats. Every part has fixed
/// width.
/// </summary>
public class OcaPositionDescriptor : OCP1.IDataType
{
    public OcaPositionCoordinateSystem CoordinateSystem;
    public OcaBitSet16 FieldFlags;
    /// <summary>
    /// Values is expected to hold six entries, because encoding, decoding and the length
    /// calculation all use the count 6.
    /// </summary>
    public float[] Values;
    public OcaPositionDescriptor()
    {
    }

    public OcaPositionDescriptor(OcaPositionCoordinateSystem CoordinateSystem, OcaBitSet16 FieldFlags, float[] Values)
    {
        this.CoordinateSystem = CoordinateSystem;
        this.FieldFlags = FieldFlags;
        this.Values = Values;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPositionDescriptor v)
    {
        OcaPositionCoordinateSystem rCoordinateSystem;
        pos = EncodersOcaPositionCoordinateSystem.OCP1Decode(buffer, pos, out rCoordinateSystem);
        OcaBitSet16 rFieldFlags;
        pos = OCP1.DecodeBitSet16(buffer, pos, out rFieldFlags);
        float[] rValues;
        // Reads a fixed count of six singles. The count comes from this argument, not from the
        // buffer.
        pos = OCP1.DecodeArrayFixedLen(buffer, pos, out rValues, 6, OCP1.DecodeSingle);
        v = new OcaPositionDescriptor(rCoordinateSystem, rFieldFlags, rValues);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // The 3 is 1 byte for the coordinate system plus 2 for the 16-bit FieldFlags, followed by
        // six 4-byte floats: 3 + 24 = 27. Values.Length is not consulted, so six values are
        // assumed.
        return 3 + 6 * 4;
    }

    public static uint OCP1EncodedLength(OcaPositionDescriptor v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = EncodersOcaPositionCoordinateSystem.OCP1Encode(buffer, pos, CoordinateSystem);
        pos = OCP1.EncodeBitSet16(buffer, pos, FieldFlags);
        pos = OCP1.EncodeArrayFixedLen(buffer, pos, Values, 6, OCP1.EncodeSingle);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaPositionDescriptor v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaPositionDescriptor other = (OcaPositionDescriptor)o;
        // Values are compared element by element, so two separately decoded descriptors holding
        // the same floats are equal.
        return this.CoordinateSystem.Equals(other.CoordinateSystem) && this.FieldFlags.Equals(other.FieldFlags) && StructuralComparisons.StructuralEqualityComparer.Equals(this.Values, other.Values);
    }

    public override int GetHashCode()
    {
        return this.CoordinateSystem.GetHashCode() ^ this.FieldFlags.GetHashCode() ^ StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.Values);
    }
}

/// <summary>
/// Holds an object number, a name string, a class ID array and a class version, in that wire order.
/// The last two fields use the same layout as OcaClassIdentification, written inline rather than
/// nested.
/// </summary>
public class OcaManagerDescriptor : OCP1.IDataType
{
    public uint ObjectNumber;
    public string Name;
    public ushort[] ClassID;
    public ushort ClassVersion;
    public OcaManagerDescriptor()
    {
    }

    public OcaManagerDescriptor(uint ObjectNumber, string Name, ushort[] ClassID, ushort ClassVersion)
    {
        this.ObjectNumber = ObjectNumber;
        this.Name = Name;
        this.ClassID = ClassID;
        this.ClassVersion = ClassVersion;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaManagerDescriptor v)
    {
        uint rObjectNumber;
        pos = OCP1.DecodeUInt32(buffer, pos, out rObjectNumber);
        string rName;
        pos = OCP1.DecodeString(buffer, pos, out rName);
        ushort[] rClassID;
        pos = OCP1.DecodeArray(buffer, pos, out rClassID, OCP1.DecodeUInt16);
        ushort rClassVersion;
        pos = OCP1.DecodeUInt16(buffer, pos, out rClassVersion);
        v = new OcaManagerDescriptor(rObjectNumber, rName, rClassID, rClassVersion);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // The size is 4 for ObjectNumber, plus the string size from OCP1.EncodedLengthString, plus
        // the array size, plus 2 for ClassVersion. The total varies with both Name and ClassID.
        return 4 + OCP1.EncodedLengthString(Name) + OCP1.EncodedLengthArray(ClassID, OCP1.EncodedLengthUInt16) + 2;
    }

    public static uint OCP1EncodedLength(OcaManagerDescriptor v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeUInt32(buffer, pos, ObjectNumber);
        // The name is written between the object number and the class ID array. OCP1Decode reads
        // the fields in this same order.
        pos = OCP1.EncodeString(buffer, pos, Name);
        pos = OCP1.EncodeArray(buffer, pos, ClassID, OCP1.EncodeUInt16);
        pos = OCP1.EncodeUInt16(buffer, pos, ClassVersion);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaManagerDescriptor v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaManagerDescriptor other = (OcaManagerDescriptor)o;
        // string.Equals is ordinal, so names that differ only in letter case are unequal. ClassID
        // is compared structurally.
        return this.ObjectNumber.Equals(other.ObjectNumber) && this.Name.Equals(other.Name) && StructuralComparisons.StructuralEqualityComparer.Equals(this.ClassID, other.ClassID) && this.ClassVersion.Equals(other.ClassVersion);
    }

    public override int GetHashCode()
    {
        return this.ObjectNumber.GetHashCode() ^ this.Name.GetHashCode() ^ StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.ClassID) ^ this.ClassVersion.GetHashCode();
    }
}

/// <summary>
/// Gives named bool views over positions 0 to 5 of the OcaBitSet16 indexer. Positions above 5 have
/// no property here and are left to the base class.
/// </summary>
public class OcaDeviceState : OcaBitSet16
{
    public OcaDeviceState() : base()
    {
    }

    /// <summary>
    /// Starts from a raw 16-bit value. The base class decides how its bits map to indexer
    /// positions.
    /// </summary>
    public OcaDeviceState(ushort data) : base(data)
    {
    }

    /// <summary>
    /// Each property below maps to one fixed indexer position: Operational 0, Disabled 1, Error 2,
    /// Initializing 3, Updating 4, unused 5. Changing a position changes which flag an existing
    /// value reads as.
    /// </summary>
    public bool Operational
    {
        get
        {
            return this[0];
        }

        set
        {
            this[0] = value;
        }
    }

    public bool Disabled
    {
        get
        {
            return this[1];
        }

        set
        {
            this[1] = value;
        }
    }

    public bool Error
    {
        get
        {
            return this[2];
        }

        set
        {
            this[2] = value;
        }
    }

    public bool Initializing
    {
        get
        {
            return this[3];
        }

        set
        {
            this[3] = value;
        }
    }

    public bool Updating
    {
        get
        {
            return this[4];
        }

        set
        {
            this[4] = value;
        }
    }

    /// <summary>
    /// Exposes position 5 under the name unused, in the same way as the other flags.
    /// </summary>
    public bool unused
    {
        get
        {
            return this[5];
        }

        set
        {
            this[5] = value;
        }
    }
}

/// <summary>
/// Holds three fixed-width blobs of 1, 3 and 4 bytes, in that order.
/// </summary>
public class OcaModelGUID : OCP1.IDataType
{
    public byte[] Reserved;
    public byte[] MfrCode;
    public byte[] ModelCode;
    public OcaModelGUID()
    {
    }

    public OcaModelGUID(byte[] Reserved, byte[] MfrCode, byte[] ModelCode)
    {
        this.Reserved = Reserved;
        this.MfrCode = MfrCode;
        this.ModelCode = ModelCode;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaModelGUID v)
    {
        byte[] rReserved;
        // Each fixed length here (1, 3, 4) pairs with the same constant in OCP1EncodedLength and
        // OCP1Encode. All three must change together.
        pos = OCP1.DecodeBlobFixedLen(buffer, pos, out rReserved, 1);
        byte[] rMfrCode;
        pos = OCP1.DecodeBlobFixedLen(buffer, pos, out rMfrCode, 3);
        byte[] rModelCode;
        pos = OCP1.DecodeBlobFixedLen(buffer, pos, out rModelCode, 4);
        v = new OcaModelGUID(rReserved, rMfrCode, rModelCode);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // The size is the sum of the three fixed blob lengths, as reported by
        // EncodedLengthBlobFixedLen for each.
        return OCP1.EncodedLengthBlobFixedLen(Reserved, 1) + OCP1.EncodedLengthBlobFixedLen(MfrCode, 3) + OCP1.EncodedLengthBlobFixedLen(ModelCode, 4);
    }

    public static uint OCP1EncodedLength(OcaModelGUID v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeBlobFixedLen(buffer, pos, Reserved, 1);
        pos = OCP1.EncodeBlobFixedLen(buffer, pos, MfrCode, 3);
        pos = OCP1.EncodeBlobFixedLen(buffer, pos, ModelCode, 4);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaModelGUID v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaModelGUID other = (OcaModelGUID)o;
        // All three arrays must match element by element. A model code that differs in one byte
        // makes the values unequal.
        return StructuralComparisons.StructuralEqualityComparer.Equals(this.Reserved, other.Reserved) && StructuralComparisons.StructuralEqualityComparer.Equals(this.MfrCode, other.MfrCode) && StructuralComparisons.StructuralEqualityComparer.Equals(this.ModelCode, other.ModelCode);
    }

    public override int GetHashCode()
    {
        return StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.Reserved) ^ StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.MfrCode) ^ StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.ModelCode);
    }
}

/// <summary>
/// Holds three strings (manufacturer, name, version) in that wire order. The encoded size depends
/// on their contents.
/// </summary>
public class OcaModelDescription : OCP1.IDataType
{
    public string Manufacturer;
    public string Name;
    public string Version;
    public OcaModelDescription()
    {
    }

    public OcaModelDescription(string Manufacturer, string Name, string Version)
    {
        this.Manufacturer = Manufacturer;
        this.Name = Name;
        this.Version = Version;
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaModelDescription v)
    {
        string rManufacturer;
        pos = OCP1.DecodeString(buffer, pos, out rManufacturer);
        string rName;
        pos = OCP1.DecodeString(buffer, pos, out rName);
        string rVersion;
        pos = OCP1.DecodeString(buffer, pos, out rVersion);
        v = new OcaModelDescription(rManufacturer, rName, rVersion);
        return pos;
    }

    public uint OCP1EncodedLength()
    {
        // The result varies with all three strings. Compute it before allocating the buffer passed
        // to OCP1Encode.
        return OCP1.EncodedLengthString(Manufacturer) + OCP1.EncodedLengthString(Name) + OCP1.EncodedLengthString(Version);
    }

    public static uint OCP1EncodedLength(OcaModelDescription v)
    {
        return v.OCP1EncodedLength();
    }

    public uint OCP1Encode(byte[] buffer, uint pos)
    {
        pos = OCP1.EncodeString(buffer, pos, Manufacturer);
        pos = OCP1.EncodeString(buffer, pos, Name);
        pos = OCP1.EncodeString(buffer, pos, Version);
        return pos;
    }

    public static uint OCP1Encoder(byte[] buffer, uint pos, OcaModelDescription v)
    {
        return v.OCP1Encode(buffer, pos);
    }

    public override bool Equals(object o)
    {
        if (o == null || this.GetType() != o.GetType())
            return false;
        OcaModelDescription other = (OcaModelDescription)o;
        // Each field is compared with ordinal string equality, and all three must match.
        return this.Manufacturer.Equals(other.Manufacturer) && this.Name.Equals(other.Name) && this.Version.Equals(other.Version);
    }

    public override int GetHashCode()
    {
        return this.Manufacturer.GetHashCode() ^ this.Name.GetHashCode() ^ this.Version.GetHashCode();
    }
}

/// <summary>
/// Reads and writes the OcaResetCause enum as one byte, with the same _Min.._Max check on decode.
/// </summary>
public static class EncodersOcaResetCause
{
    public static uint OCP1EncodedLength(OcaResetCause v)
    {
        return sizeof(byte);
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaResetCause v)
    {
        byte raw;
        pos = OCP1.DecodeUInt8(buffer, pos, out raw);
        // An out-of-range byte yields _Invalid rather than failing. A caller that needs a known
        // cause should test for _Invalid.
        if (raw >= (byte)OcaResetCause._Min && raw <= (byte)OcaResetCause._Max)
            v = (OcaResetCause)raw;
        else
            v = OcaResetCause._Invalid;
        return pos;
    }

    public static uint OCP1Encode(byte[] buffer, uint pos, OcaResetCause v)
    {
        pos = OCP1.EncodeUInt8(buffer, pos, (byte)v);
        return pos;
    }
}

/// <summary>
/// Reads and writes the OcaPowerState enum as one byte, with out-of-range input decoding to
/// _Invalid.
/// </summary>
public static class EncodersOcaPowerState
{
    public static uint OCP1EncodedLength(OcaPowerState v)
    {
        return sizeof(byte);
    }

    public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPowerState v)
    {
        byte raw;
        pos = OCP1.DecodeUInt8(buffer, pos, out raw);
        // The byte is accepted only if it lies between _Min and _Max inclusive. Any other byte
        // maps to _Invalid, and pos still advances by the one byte read.
        if (raw >= (byte)OcaPowerState._Min && raw <= (byte)OcaPowerState._Max)
            v = (OcaPowerState)raw;
        else
            v = OcaPowerState._Invalid;
        return pos;
    }

    public static uint OCP1Encode(byte[] buffer, uint pos, OcaPowerState v)
    {
        // Encoding casts the enum straight to a byte, so it writes the value that was stored
        // without checking it against the valid range.
        pos = OCP1.EncodeUInt8(buffer, pos, (byte)v);
        return pos;
    }
}

}
