/*
 * Encodes OcaStreamConnectorStatus as one OCP1 byte and decodes it back, turning any byte outside
 * the _Min to _Max range into _Invalid.
 */
using System;

namespace ZalvaLix.AES70;

public static class EncodersOcaStreamConnectorStatus
{
  public static uint OCP1EncodedLength(OcaStreamConnectorStatus v){return 1u;}

  public static uint OCP1Decode(byte[] buffer, uint pos, out OcaStreamConnectorStatus v)
  {
    byte temp;
    pos = OCP1.DecodeUInt8(buffer, pos, out temp);
    if ((temp >= (byte)OcaStreamConnectorStatus._Min && temp <= (byte)OcaStreamConnectorStatus._Max))
      v = (OcaStreamConnectorStatus)temp;
    else
      v = OcaStreamConnectorStatus._Invalid;
    return pos;
  }

  public static UInt32 OCP1Encode(byte[] buffer, UInt32 pos, OcaStreamConnectorStatus v)
  {
    // The value is cast straight to a byte; no range check is made when encoding.
    return OCP1.EncodeUInt8(buffer, pos, (byte)v);
  }
}
