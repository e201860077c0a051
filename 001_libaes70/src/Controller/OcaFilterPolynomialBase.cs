/*
 * Sends AES70 level-4 commands to one remote polynomial filter object. It reads and writes two
 * float coefficient arrays, A and B, reads and writes a sample rate with its min and max, and
 * reads a one-byte maximum order. Each Try method returns the status on a non-OK reply and the
 * decoded value otherwise, and its plain counterpart throws CommandError. Lookups and
 * PropertyExists handle level 4 here and defer lower levels to OcaActuatorBase.
 */
namespace ZalvaLix.AES70.Controller;

using System.Threading.Tasks;
using System.Collections.Generic;


public class OcaFilterPolynomialBase : OcaActuatorBase
{
    public static readonly ushort[] ClassID = [ 1, 1, 1, 11 ];
    public static readonly ushort ClassVersion = 2;

    public OcaFilterPolynomialBase(Device device, uint ObjectNumber)
        : base(device, ObjectNumber) {}

    /// <summary>
    /// Decodes up to two float arrays, A then B, with the count clamped to 2. Any array missing
    /// from the reply stays null, so a reply with count 1 leaves B null.
    /// </summary>
    public async Task<object> TryGetCoefficients()
    {
        var _rprms = new Parameters();
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 1 ), _rprms);
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        _rprms = _rsp.parameters;
        uint _dec_idx = 0;
        var _prmsCount = _rprms.count;
        float[] _dec_0__A = null!;
        float[] _dec_1__B = null!;
        if (_prmsCount > 2) _prmsCount = 2;
        if (_prmsCount != 0) {
            _dec_idx = OCP1.DecodeArray(_rprms.data, _dec_idx, out _dec_0__A, OCP1.DecodeSingle);
            if (_prmsCount != 1) {
                _dec_idx = OCP1.DecodeArray(_rprms.data, _dec_idx, out _dec_1__B, OCP1.DecodeSingle);
            }
        }
        return new Arguments<float[], float[]>(_prmsCount, _dec_0__A, _dec_1__B);
    }

    public async Task<Arguments<float[], float[]>> GetCoefficients()
    {
        var _retVal  = await TryGetCoefficients();
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        return (Arguments<float[], float[]>) _retVal;
    }

    public async Task<OcaStatus> TrySetCoefficients(float[] A, float[] B)
    {
        var _sprms = new Parameters();
        // Each array takes a 2-byte length prefix plus 4 bytes per float. With 3 coefficients in A
        // and 2 in B, that is (2 + 12) + (2 + 8) = 24 bytes.
        byte[] _s = new byte[ 0 + (2 + A.Length * 4) + (2 + B.Length * 4) ];
        uint _idx = 0;
        _idx = OCP1.EncodeArray(_s, _idx, A, OCP1.EncodeSingle);
        _idx = OCP1.EncodeArray(_s, _idx, B, OCP1.EncodeSingle);
        // Two parameters are declared, A then B, and sent to method (4, 2).
        _sprms = new Parameters(2, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 2 ), _sprms);
        return _rsp.status;
    }

    public async Task SetCoefficients(float[] A, float[] B)
    {
        var _retVal = await TrySetCoefficients(A, B);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    public async Task<object> TryGetSampleRate()
    {
        var _rprms = new Parameters();
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 3 ), _rprms);
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        _rprms = _rsp.parameters;
        uint _dec_idx = 0;
        var _prmsCount = _rprms.count;
        float _dec_0__Rate = 0;
        float min = 0;
        float max = 0;
        // Uses the same clamp as the other range getters: at most the rate, min and max are read,
        // and any missing ones stay 0.
        if (_prmsCount > 3) _prmsCount = 3;
        if (_prmsCount != 0) {
            _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out _dec_0__Rate);
            if (_prmsCount != 1) {
                _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out min);
                if (_prmsCount != 2) {
                    _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out max);
                }
            }
        }
        return new Arguments<float, float, float>(_prmsCount, _dec_0__Rate, min, max);
    }

    public async Task<Arguments<float, float, float>> GetSampleRate()
    {
        var _retVal  = await TryGetSampleRate();
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        return (Arguments<float, float, float>) _retVal;
    }

    /// <summary>
    /// The rate is sent as one 4-byte float to method (4, 4).
    /// </summary>
    public async Task<OcaStatus> TrySetSampleRate(float Rate)
    {
        var _sprms = new Parameters();
        byte[] _s = new byte[ 0 + 4 ];
        uint _idx = 0;
        _idx = OCP1.EncodeSingle(_s, _idx, Rate);
        _sprms = new Parameters(1, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 4 ), _sprms);
        return _rsp.status;
    }

    public async Task SetSampleRate(float Rate)
    {
        var _retVal = await TrySetSampleRate(Rate);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    public async Task<object> TryGetMaxOrder()
    {
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 5 ), new());
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        byte _val;
        // The maximum order is a single unsigned byte read from offset 0.
        OCP1.DecodeUInt8(_rsp.parameters.data, 0, out _val);
        return _val;
    }

    public async Task<byte> GetMaxOrder()
    {
        var _retVal  = await TryGetMaxOrder();
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        // Unboxes the byte returned by TryGetMaxOrder once a non-OK status has been ruled out.
        return (byte) _retVal;
    }

    /// <summary>
    /// The actuator names come first, followed only by SampleRate and MaxOrder.
    /// </summary>
    public static new List<string> OcaPropertyNames()
    {
        var _names = OcaActuatorBase.OcaPropertyNames();
        _names.Add("SampleRate");
        _names.Add("MaxOrder");
        return _names;
    }

    public override string? GetOcaPropertyName(OcaPropertyID id)
    {
        // Indices 1 and 2 name the two coefficient arrays, A and B, which the single getter (4, 1)
        // returns together. Indices 3 and 4 are SampleRate and MaxOrder.
        if (id.DefLevel > 4) return null;
        else if (id.DefLevel == 4) {
            switch ( id.PropertyIndex ) {
                case 1 : return "A";
                case 2 : return "B";
                case 3 : return "SampleRate";
                case 4 : return "MaxOrder";
                default : return null;
            }
        }
        return base.GetOcaPropertyName(id);
    }

    public override OcaPropertyID? GetOcaPropertyID(string name)
    {
        // Maps the four level-4 names to property indices 1 to 4, and passes anything else to the
        // base class.
        switch ( name ) {
            case "A" : return new( 4, 1 );
            case "B" : return new( 4, 2 );
            case "SampleRate" : return new( 4, 3 );
            case "MaxOrder" : return new( 4, 4 );
        }
        return base.GetOcaPropertyID(name);
    }

    public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();

    public override async Task<bool> PropertyExists(OcaPropertyID id)
    {
        if (id.DefLevel > 4) return false;
        else if (id.DefLevel == 4) {
            var rsp = new Response();
            var prm = new Parameters();
            // Only indices 3 and 4 are tested, through getters (4, 3) and (4, 5). Every other
            // level-4 index, including 1 and 2, returns false without sending a request. OK means
            // present, NotImplemented means absent, and any other status throws.
            switch (id.PropertyIndex) {
                case 3: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 3), prm); break;
                case 4: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 5), prm); break;
                default : return false;
            }
            if (rsp.status == OcaStatus.OK) return true;
            else if (rsp.status == OcaStatus.NotImplemented) return false;
            else throw new CommandError(rsp.status);
        }
        return await base.PropertyExists(id);
    }
}
