/*
 * Serializes OcaNetworkSignalChannelStatus as one unsigned byte; on decode, any value outside the
 * _Min to _Max range becomes _Invalid instead of an error.
 */
using System;

namespace ZalvaLix.AES70;

public static class EncodersOcaNetworkSignalChannelStatus
{
  public static uint OCP1EncodedLength(OcaNetworkSignalChannelStatus v){return 1u;}

  public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkSignalChannelStatus v)
  {
    byte temp;
    pos = OCP1.DecodeUInt8(buffer, pos, out temp);
    if ((temp >= (byte)OcaNetworkSignalChannelStatus._Min && temp <= (byte)OcaNetworkSignalChannelStatus._Max))
      v = (OcaNetworkSignalChannelStatus)temp;
    else
      v = OcaNetworkSignalChannelStatus._Invalid;
    // Returned position always sits one byte past the input position.
    return pos;
  }

  public static UInt32 OCP1Encode(byte[] buffer, UInt32 pos, OcaNetworkSignalChannelStatus v)
  {
    return OCP1.EncodeUInt8(buffer, pos, (byte)v);
  }
}
