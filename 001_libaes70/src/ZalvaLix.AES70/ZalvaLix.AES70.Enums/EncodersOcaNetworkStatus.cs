/*
 * One-byte OCP1 codec for OcaNetworkStatus; decoding replaces any byte outside _Min to _Max with
 * _Invalid.
 */
using System;

namespace ZalvaLix.AES70;

public static class EncodersOcaNetworkStatus
{
  public static uint OCP1EncodedLength(OcaNetworkStatus v){return 1u;}

  public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkStatus v)
  {
    byte temp;
    pos = OCP1.DecodeUInt8(buffer, pos, out temp);
    if ((temp >= (byte)OcaNetworkStatus._Min && temp <= (byte)OcaNetworkStatus._Max))
      v = (OcaNetworkStatus)temp;
    else
      v = OcaNetworkStatus._Invalid;
    // The caller continues decoding from this position whether or not the value was valid.
    return pos;
  }

  public static UInt32 OCP1Encode(byte[] buffer, UInt32 pos, OcaNetworkStatus v)
  {
    return OCP1.EncodeUInt8(buffer, pos, (byte)v);
  }
}
