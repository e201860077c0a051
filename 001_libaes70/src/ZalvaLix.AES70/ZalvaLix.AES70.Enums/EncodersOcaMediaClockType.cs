/*
 * Reads and writes OcaMediaClockType as one unsigned byte in an OCP1 buffer; bytes outside _Min to
 * _Max decode to _Invalid rather than throwing.
 */
using System;

namespace ZalvaLix.AES70;

public static class EncodersOcaMediaClockType
{
  public static uint OCP1EncodedLength(OcaMediaClockType v){return 1u;}

  public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaClockType v)
  {
    byte temp;
    pos = OCP1.DecodeUInt8(buffer, pos, out temp);
    // pos advances by the byte read even for an out-of-range value.
    if ((temp >= (byte)OcaMediaClockType._Min && temp <= (byte)OcaMediaClockType._Max))
      v = (OcaMediaClockType)temp;
    else
      v = OcaMediaClockType._Invalid;
    return pos;
  }

  public static UInt32 OCP1Encode(byte[] buffer, UInt32 pos, OcaMediaClockType v)
  {
    return OCP1.EncodeUInt8(buffer, pos, (byte)v);
  }
}
