/*
 * Sends AES70 definition-level 4 commands to one remote FIR filter object and decodes the replies:
 * the length with its min and max, a float coefficient array, and a sample rate with its min and
 * max. Each Try method returns the device status on a non-OK reply and the decoded value
 * otherwise, and its plain counterpart turns a non-OK status into a CommandError. Property names
 * and IDs are mapped both ways for level 4, and other levels are left to OcaActuatorBase.
 * PropertyExists tests for a property by calling its getter.
 */
namespace ZalvaLix.AES70.Controller;

using System.Threading.Tasks;
using System.Collections.Generic;


public class OcaFilterFIRBase : OcaActuatorBase
{
    public static readonly ushort[] ClassID = [ 1, 1, 1, 12 ];
    public static readonly ushort ClassVersion = 2;

    public OcaFilterFIRBase(Device device, uint ObjectNumber)
        : base(device, ObjectNumber) {}

    /// <summary>
    /// Decodes up to three uint32 values in reply order: current length, then min, then max. The
    /// reply's parameter count is clamped to 3 and only that many values are read, so the rest stay
    /// 0. A reply with count 2 gives the length and min, with max 0, and the count itself is stored
    /// in the result.
    /// </summary>
    public async Task<object> TryGetLength()
    {
        var _rprms = new Parameters();
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 1 ), _rprms);
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        _rprms = _rsp.parameters;
        uint _dec_idx = 0;
        var _prmsCount = _rprms.count;
        uint _dec_0__Length = 0;
        uint min = 0;
        uint max = 0;
        if (_prmsCount > 3) _prmsCount = 3;
        if (_prmsCount != 0) {
            _dec_idx = OCP1.DecodeUInt32(_rprms.data, _dec_idx, out _dec_0__Length);
            if (_prmsCount != 1) {
                _dec_idx = OCP1.DecodeUInt32(_rprms.data, _dec_idx, out min);
                if (_prmsCount != 2) {
                    _dec_idx = OCP1.DecodeUInt32(_rprms.data, _dec_idx, out max);
                }
            }
        }
        return new Arguments<uint, uint, uint>(_prmsCount, _dec_0__Length, min, max);
    }

    public async Task<Arguments<uint, uint, uint>> GetLength()
    {
        var _retVal  = await TryGetLength();
        // TryGetLength returns an OcaStatus only when it is not OK, so once that case has thrown,
        // the cast to Arguments holds.
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        return (Arguments<uint, uint, uint>) _retVal;
    }

    public async Task<object> TryGetCoefficients()
    {
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 2 ), new());
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        float[] _val;
        // The reply data is read as one float array from offset 0, whatever the reply's parameter
        // count is.
        OCP1.DecodeArray(_rsp.parameters.data, 0, out _val, OCP1.DecodeSingle);
        return _val;
    }

    public async Task<float[]> GetCoefficients()
    {
        var _retVal  = await TryGetCoefficients();
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        return (float[]) _retVal;
    }

    public async Task<OcaStatus> TrySetCoefficients(float[] Coefficients)
    {
        var _sprms = new Parameters();
        // The buffer holds a 2-byte length prefix plus 4 bytes per float, so 8 coefficients need 2
        // + 32 = 34 bytes.
        byte[] _s = new byte[ 0 + (2 + Coefficients.Length*4) ];
        uint _idx = 0;
        _idx = OCP1.EncodeArray(_s, _idx, Coefficients, OCP1.EncodeSingle);
        // The array is declared as a single parameter and sent to method (4, 3).
        _sprms = new Parameters(1, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 3 ), _sprms);
        return _rsp.status;
    }

    public async Task SetCoefficients(float[] Coefficients)
    {
        var _retVal = await TrySetCoefficients(Coefficients);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    public async Task<object> TryGetSampleRate()
    {
        var _rprms = new Parameters();
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 4 ), _rprms);
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        _rprms = _rsp.parameters;
        uint _dec_idx = 0;
        var _prmsCount = _rprms.count;
        float _dec_0__Rate = 0;
        float min = 0;
        float max = 0;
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

    public async Task<OcaStatus> TrySetSampleRate(float Rate)
    {
        var _sprms = new Parameters();
        byte[] _s = new byte[ 0 + 4 ];
        uint _idx = 0;
        _idx = OCP1.EncodeSingle(_s, _idx, Rate);
        _sprms = new Parameters(1, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 5 ), _sprms);
        return _rsp.status;
    }

    public async Task SetSampleRate(float Rate)
    {
        var _retVal = await TrySetSampleRate(Rate);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    /// <summary>
    /// This static method hides the base version. The actuator names come first, followed by these
    /// three in level-4 index order.
    /// </summary>
    public static new List<string> OcaPropertyNames()
    {
        var _names = OcaActuatorBase.OcaPropertyNames();
        _names.Add("Length");
        _names.Add("Coefficients");
        _names.Add("SampleRate");
        return _names;
    }

    public override string? GetOcaPropertyName(OcaPropertyID id)
    {
        // This class defines no level above 4, so such IDs have no name here. Level 4 is resolved
        // in this method and lower levels are passed to the base class.
        if (id.DefLevel > 4) return null;
        else if (id.DefLevel == 4) {
            switch ( id.PropertyIndex ) {
                case 1 : return "Length";
                case 2 : return "Coefficients";
                case 3 : return "SampleRate";
                default : return null;
            }
        }
        return base.GetOcaPropertyName(id);
    }

    public override OcaPropertyID? GetOcaPropertyID(string name)
    {
        // Any name not listed here is passed to the base class.
        switch ( name ) {
            case "Length" : return new( 4, 1 );
            case "Coefficients" : return new( 4, 2 );
            case "SampleRate" : return new( 4, 3 );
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
            // Property indices differ from the getter method indices. Length (1) uses (4, 1),
            // Coefficients (2) uses (4, 2), and SampleRate (3) uses (4, 4), because (4, 3) sets
            // the coefficients. An OK reply means the property is present, NotImplemented means it
            // is absent, and any other status throws.
            switch (id.PropertyIndex) {
                case 1: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 1), prm); break;
                case 2: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 2), prm); break;
                case 3: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 4), prm); break;
                default : return false;
            }
            if (rsp.status == OcaStatus.OK) return true;
            else if (rsp.status == OcaStatus.NotImplemented) return false;
            else throw new CommandError(rsp.status);
        }
        return await base.PropertyExists(id);
    }
}
