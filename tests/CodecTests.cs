/*
 * Round-trip tests for the OCP1 codec helpers. Each test sizes a buffer with an EncodedLength
 * function, encodes into it, checks the exact big-endian bytes and decodes them back. Every Encode
 * and Decode call returns the offset just past what it wrote or read. That offset is chained into
 * the next call or compared with the buffer length. The tests cover strings, integers, doubles,
 * lists, maps, multimaps, matrices, bitstrings, blobs and the equality of a decoded structure.
 */
using System.Collections;
using ZalvaLix.AES70;
using Xunit;

public class CodecTests
{
    [Fact]
    public void StringsCountCharactersAndRoundTripMultiByteUtf8()
    {
        // In C# this text is seven UTF-16 units long, because the emoji is a surrogate pair, yet
        // the prefix below expects six, so the string count is in code points rather than chars.
        const string text = "Gäin 🎚";
        var buffer = new byte[OCP1.EncodedLengthString(text)];
        Assert.Equal((uint)buffer.Length, OCP1.EncodeString(buffer, 0, text));
        Assert.Equal(new byte[] { 0, 6 }, buffer[..2]); // six characters, ten UTF-8 bytes
        // Two bytes of count plus ten bytes of UTF-8 make twelve.
        Assert.Equal(12, buffer.Length);
        // DecodeString returns its end offset, which must be the whole buffer.
        Assert.Equal((uint)buffer.Length, OCP1.DecodeString(buffer, 0, out string decoded));
        Assert.Equal(text, decoded);
    }

    [Fact]
    public void IntegersAndFloatsAreBigEndian()
    {
        var buffer = new byte[14];
        uint pos = OCP1.EncodeUInt16(buffer, 0, 0x0102);
        pos = OCP1.EncodeInt32(buffer, pos, -2);
        pos = OCP1.EncodeDouble(buffer, pos, 1.5);
        // 0x0102 gives 1, 2; -2 in two's complement gives FF FF FF FE; 1.5 as an IEEE 754 double
        // is 3F F8 followed by six zero bytes.
        Assert.Equal(new byte[] { 1, 2, 0xFF, 0xFF, 0xFF, 0xFE, 0x3F, 0xF8, 0, 0, 0, 0, 0, 0 }, buffer);
        pos = OCP1.DecodeUInt16(buffer, 0, out ushort u);
        pos = OCP1.DecodeInt32(buffer, pos, out int i);
        pos = OCP1.DecodeDouble(buffer, pos, out double d);
        // The chained offsets end at 14 = 2 + 4 + 8, the full buffer.
        Assert.Equal(((ushort)0x0102, -2, 1.5, 14u), (u, i, d, pos));
    }

    [Fact]
    public void EmptyListAndMapRoundTrip()
    {
        // An empty array still takes its two-byte element count, so both calls return 2.
        var buffer = new byte[OCP1.EncodedLengthArray(Array.Empty<string>(), OCP1.EncodedLengthString)];
        Assert.Equal(2u, OCP1.EncodeArray(buffer, 0, Array.Empty<string>(), OCP1.EncodeString));
        Assert.Equal(2u, OCP1.DecodeArray(buffer, 0, out string[] list, OCP1.DecodeString));
        Assert.Empty(list);

        var map = new Dictionary<ushort, string> { [1] = "a", [300] = "ü" };
        // Count 2, then key 1 (2 bytes) with "a" (2-byte count plus 1 byte), then key 300 (2
        // bytes) with "ü" (2-byte count plus 2 UTF-8 bytes), for 13 bytes.
        buffer = new byte[2 + 2 + 3 + 2 + 4];
        Assert.Equal((uint)buffer.Length, OCP1.EncodeMap(buffer, 0, map, OCP1.EncodeUInt16, OCP1.EncodeString));
        OCP1.DecodeMap(buffer, 0, out Dictionary<ushort, string> decoded, OCP1.DecodeUInt16, OCP1.DecodeString);
        Assert.Equal(map, decoded);
    }

    [Fact]
    public void MultiMapKeepsRepeatedKeys()
    {
        var map = new Dictionary<byte, List<byte>> { [1] = new List<byte> { 2, 3 }, [4] = new List<byte> { 5 } };
        var buffer = new byte[OCP1.EncodedLengthMultiMap(map, _ => 1u, _ => 1u)];
        OCP1.EncodeMultiMap(buffer, 0, map, OCP1.EncodeUInt8, OCP1.EncodeUInt8);
        // The count 3 is the number of key-value pairs, not of keys, because key 1 is written once
        // per value: 1,2 then 1,3, then 4,5.
        Assert.Equal(new byte[] { 0, 3, 1, 2, 1, 3, 4, 5 }, buffer);
        OCP1.DecodeMultiMap(buffer, 0, out Dictionary<byte, List<byte>> decoded, OCP1.DecodeUInt8, OCP1.DecodeUInt8);
        Assert.Equal(map[1], decoded[1]);
        Assert.Equal(map[4], decoded[4]);
    }

    [Fact]
    public void MatrixRoundTripsWithItsDimensions()
    {
        var matrix = new uint[,] { { 1, 2, 3 }, { 4, 5, 6 } };
        var buffer = new byte[OCP1.EncodedLengthMatrix(matrix, OCP1.EncodedLengthUInt32)];
        // Two 2-byte dimensions plus six 4-byte values: 4 + 24 = 28.
        Assert.Equal(28, buffer.Length);
        OCP1.EncodeMatrix(buffer, 0, matrix, OCP1.EncodeUInt32);
        // The row count 2 and column count 3 come first, then matrix[0,0] = 1 as four bytes.
        Assert.Equal(new byte[] { 0, 2, 0, 3, 0, 0, 0, 1 }, buffer[..8]);
        Assert.Equal(28u, OCP1.DecodeMatrix(buffer, 0, out uint[,] decoded, OCP1.DecodeUInt32));
        Assert.Equal(matrix, decoded);

        // A 0×0 matrix must decode back to a 0×0 matrix.
        var empty = new uint[0, 0];
        buffer = new byte[OCP1.EncodedLengthMatrix(empty, OCP1.EncodedLengthUInt32)];
        OCP1.EncodeMatrix(buffer, 0, empty, OCP1.EncodeUInt32);
        OCP1.DecodeMatrix(buffer, 0, out decoded, OCP1.DecodeUInt32);
        Assert.Equal(new uint[0, 0], decoded);
    }

    [Fact]
    public void BitstringCountsBitsAndPadsTheLastByte()
    {
        var bits = new BitArray(new[] { true, false, false, false, false, false, false, true, true, false });
        var buffer = new byte[OCP1.EncodedLengthBitstring(bits)];
        // A 2-byte bit count plus ten bits rounded up to two bytes.
        Assert.Equal(4, buffer.Length);
        OCP1.EncodeBitstring(buffer, 0, bits);
        // The first bit goes into the most significant position: true, six false, true gives 0x81;
        // the last two bits, true and false, give 0x80 with the six unused low bits zero.
        Assert.Equal(new byte[] { 0, 10, 0x81, 0x80 }, buffer);
        Assert.Equal(4u, OCP1.DecodeBitstring(buffer, 0, out BitArray decoded));
        Assert.Equal(bits.Cast<bool>(), decoded.Cast<bool>());
    }

    [Fact]
    public void BlobsCarryTheirLengthAndFixedBlobsCheckIt()
    {
        var blob = new byte[] { 9, 8, 7 };
        var buffer = new byte[OCP1.EncodedLengthBlob(blob)];
        OCP1.EncodeBlob(buffer, 0, blob);
        Assert.Equal(new byte[] { 0, 3, 9, 8, 7 }, buffer);
        OCP1.DecodeBlob(buffer, 0, out byte[] decoded);
        Assert.Equal(blob, decoded);
        // The blob holds three bytes but the fixed length is four, so encoding throws.
        Assert.Throws<ArgumentException>(() => OCP1.EncodeBlobFixedLen(new byte[4], 0, blob, 4));
    }

    [Fact]
    public void ValuesDecodedTwiceFromTheSameBytesAreEqual()
    {
        var id = new OcaObjectIdentification(100, new OcaClassIdentification(new ushort[] { 1, 1, 1, 5 }, 2));
        var buffer = new byte[id.OCP1EncodedLength()];
        id.OCP1Encode(buffer, 0);
        OcaObjectIdentification.OCP1Decode(buffer, 0, out var a);
        OcaObjectIdentification.OCP1Decode(buffer, 0, out var b);
        // Each decode builds its own value, so equal values and equal hash codes require equality
        // by content, including the ushort array inside the class ID.
        Assert.Equal(a, b);
        Assert.Equal(a.GetHashCode(), b.GetHashCode());
    }
}
