/*
 * Converts OcaNetworkMediaSourceOrSink to and from a single OCP1 byte; decoding maps any byte
 * outside _Min to _Max to _Invalid.
 */
using System;

namespace ZalvaLix.AES70;

public static class EncodersOcaNetworkMediaSourceOrSink
{
  public static uint OCP1EncodedLength(OcaNetworkMediaSourceOrSink v){return 1u;}

  public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkMediaSourceOrSink v)
  {
    byte temp;
    pos = OCP1.DecodeUInt8(buffer, pos, out temp);
    if ((temp >= (byte)OcaNetworkMediaSourceOrSink._Min && temp <= (byte)OcaNetworkMediaSourceOrSink._Max))
      v = (OcaNetworkMediaSourceOrSink)temp;
    else
      v = OcaNetworkMediaSourceOrSink._Invalid;
    // The position still moves past the byte for invalid input, so later fields decode in place.
    return pos;
  }

  public static UInt32 OCP1Encode(byte[] buffer, UInt32 pos, OcaNetworkMediaSourceOrSink v)
  {
    return OCP1.EncodeUInt8(buffer, pos, (byte)v);
  }
}
