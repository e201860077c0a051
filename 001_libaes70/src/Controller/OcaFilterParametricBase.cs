/*
 * Sends AES70 level-4 commands to one remote parametric filter object. Frequency, width, in-band
 * gain and shape parameter are floats read together with their min and max, shape is a one-byte
 * enum value, and SetMultiple writes all five in one command. Getters and setters alternate in
 * method index, so property n is read by method 2n-1 and written by method 2n. Each Try method
 * returns the status when it is not OK and the decoded value or OK otherwise, and its plain
 * counterpart throws CommandError on a non-OK status. Lookups and PropertyExists handle level 4
 * here and defer lower levels to OcaActuatorBase.
 */
namespace ZalvaLix.AES70.Controller;

using System.Threading.Tasks;
using System.Collections.Generic;


public class OcaFilterParametricBase : OcaActuatorBase
{
    public static readonly ushort[] ClassID = [ 1, 1, 1, 10 ];
    public static readonly ushort ClassVersion = 2;

    public OcaFilterParametricBase(Device device, uint ObjectNumber)
        : base(device, ObjectNumber) {}

    /// <summary>
    /// Reads up to three floats: the value, then min, then max. The parameter count is clamped to 3
    /// and fields beyond it stay 0. With count 1 the result holds only the frequency, with min and
    /// max both 0.
    /// </summary>
    public async Task<object> TryGetFrequency()
    {
        var _rprms = new Parameters();
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 1 ), _rprms);
        // On a non-OK reply the status itself is returned, boxed as object, in place of a value.
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        _rprms = _rsp.parameters;
        uint _dec_idx = 0;
        var _prmsCount = _rprms.count;
        float _dec_0__Frequency = 0;
        float min = 0;
        float max = 0;
        if (_prmsCount > 3) _prmsCount = 3;
        if (_prmsCount != 0) {
            _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out _dec_0__Frequency);
            if (_prmsCount != 1) {
                _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out min);
                if (_prmsCount != 2) {
                    _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out max);
                }
            }
        }
        return new Arguments<float, float, float>(_prmsCount, _dec_0__Frequency, min, max);
    }

    public async Task<Arguments<float, float, float>> GetFrequency()
    {
        var _retVal  = await TryGetFrequency();
        // Reaching the cast means TryGetFrequency produced an Arguments value, since it returns an
        // OcaStatus only when the status is not OK.
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        return (Arguments<float, float, float>) _retVal;
    }

    public async Task<OcaStatus> TrySetFrequency(float Frequency)
    {
        var _sprms = new Parameters();
        // A float encodes into 4 bytes, so the buffer holds exactly one value, sent as a single
        // parameter to method (4, 2).
        byte[] _s = new byte[ 0 + 4 ];
        uint _idx = 0;
        _idx = OCP1.EncodeSingle(_s, _idx, Frequency);
        _sprms = new Parameters(1, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 2 ), _sprms);
        return _rsp.status;
    }

    /// <summary>
    /// Throws CommandError carrying the status when the reply is not OK; otherwise it completes
    /// with no value.
    /// </summary>
    public async Task SetFrequency(float Frequency)
    {
        var _retVal = await TrySetFrequency(Frequency);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    public async Task<object> TryGetShape()
    {
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 3 ), new());
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        OcaParametricEQShape _val;
        // The shape is decoded from offset 0 by the enum's own OCP1 decoder, whatever the reply's
        // parameter count is.
        EncodersOcaParametricEQShape.OCP1Decode(_rsp.parameters.data, 0, out _val);
        return _val;
    }

    public async Task<OcaParametricEQShape> GetShape()
    {
        var _retVal  = await TryGetShape();
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        // The boxed enum from TryGetShape is unboxed here, after any non-OK status has already
        // thrown.
        return (OcaParametricEQShape) _retVal;
    }

    public async Task<OcaStatus> TrySetShape(OcaParametricEQShape type)
    {
        var _sprms = new Parameters();
        // The shape enum encodes into 1 byte, so the buffer is sized for exactly that.
        byte[] _s = new byte[ 0 + 1 ];
        uint _idx = 0;
        _idx = EncodersOcaParametricEQShape.OCP1Encode(_s, _idx, type);
        _sprms = new Parameters(1, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 4 ), _sprms);
        return _rsp.status;
    }

    public async Task SetShape(OcaParametricEQShape type)
    {
        var _retVal = await TrySetShape(type);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    /// <summary>
    /// Uses the same clamp-and-decode scheme as TryGetFrequency, through method (4, 5).
    /// </summary>
    public async Task<object> TryGetWidthParameter()
    {
        var _rprms = new Parameters();
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 5 ), _rprms);
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        _rprms = _rsp.parameters;
        uint _dec_idx = 0;
        var _prmsCount = _rprms.count;
        float _dec_0__WidthParameter = 0;
        float min = 0;
        float max = 0;
        if (_prmsCount > 3) _prmsCount = 3;
        if (_prmsCount != 0) {
            _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out _dec_0__WidthParameter);
            if (_prmsCount != 1) {
                _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out min);
                if (_prmsCount != 2) {
                    _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out max);
                }
            }
        }
        return new Arguments<float, float, float>(_prmsCount, _dec_0__WidthParameter, min, max);
    }

    public async Task<Arguments<float, float, float>> GetWidthParameter()
    {
        var _retVal  = await TryGetWidthParameter();
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        return (Arguments<float, float, float>) _retVal;
    }

    /// <summary>
    /// The width is sent as one float to method (4, 6).
    /// </summary>
    public async Task<OcaStatus> TrySetWidthParameter(float Width)
    {
        var _sprms = new Parameters();
        byte[] _s = new byte[ 0 + 4 ];
        uint _idx = 0;
        _idx = OCP1.EncodeSingle(_s, _idx, Width);
        _sprms = new Parameters(1, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 6 ), _sprms);
        return _rsp.status;
    }

    public async Task SetWidthParameter(float Width)
    {
        var _retVal = await TrySetWidthParameter(Width);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    /// <summary>
    /// Method (4, 7) returns the gain, its min and its max. A reply with count 0 yields an
    /// Arguments with all three set to 0.
    /// </summary>
    public async Task<object> TryGetInbandGain()
    {
        var _rprms = new Parameters();
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 7 ), _rprms);
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        _rprms = _rsp.parameters;
        uint _dec_idx = 0;
        var _prmsCount = _rprms.count;
        float _dec_0__InbandGain = 0;
        float min = 0;
        float max = 0;
        if (_prmsCount > 3) _prmsCount = 3;
        if (_prmsCount != 0) {
            _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out _dec_0__InbandGain);
            if (_prmsCount != 1) {
                _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out min);
                if (_prmsCount != 2) {
                    _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out max);
                }
            }
        }
        return new Arguments<float, float, float>(_prmsCount, _dec_0__InbandGain, min, max);
    }

    public async Task<Arguments<float, float, float>> GetInbandGain()
    {
        var _retVal  = await TryGetInbandGain();
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        return (Arguments<float, float, float>) _retVal;
    }

    /// <summary>
    /// The gain is sent to method (4, 8), the setter paired with getter (4, 7).
    /// </summary>
    public async Task<OcaStatus> TrySetInbandGain(float gain)
    {
        var _sprms = new Parameters();
        byte[] _s = new byte[ 0 + 4 ];
        uint _idx = 0;
        _idx = OCP1.EncodeSingle(_s, _idx, gain);
        _sprms = new Parameters(1, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 8 ), _sprms);
        return _rsp.status;
    }

    public async Task SetInbandGain(float gain)
    {
        var _retVal = await TrySetInbandGain(gain);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    /// <summary>
    /// Method (4, 9) reads the shape parameter the same way. Counts above 3 are cut to 3, so any
    /// extra reply values are ignored.
    /// </summary>
    public async Task<object> TryGetShapeParameter()
    {
        var _rprms = new Parameters();
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 9 ), _rprms);
        if (_rsp.status != OcaStatus.OK) return _rsp.status;
        _rprms = _rsp.parameters;
        uint _dec_idx = 0;
        var _prmsCount = _rprms.count;
        float _dec_0__ShapeParameter = 0;
        float min = 0;
        float max = 0;
        if (_prmsCount > 3) _prmsCount = 3;
        if (_prmsCount != 0) {
            _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out _dec_0__ShapeParameter);
            if (_prmsCount != 1) {
                _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out min);
                if (_prmsCount != 2) {
                    _dec_idx = OCP1.DecodeSingle(_rprms.data, _dec_idx, out max);
                }
            }
        }
        return new Arguments<float, float, float>(_prmsCount, _dec_0__ShapeParameter, min, max);
    }

    public async Task<Arguments<float, float, float>> GetShapeParameter()
    {
        var _retVal  = await TryGetShapeParameter();
        if (_retVal is OcaStatus) if ((OcaStatus) _retVal != OcaStatus.OK) throw new CommandError((OcaStatus) _retVal);
        return (Arguments<float, float, float>) _retVal;
    }

    /// <summary>
    /// The shape parameter is sent to method (4, 10).
    /// </summary>
    public async Task<OcaStatus> TrySetShapeParameter(float shape)
    {
        var _sprms = new Parameters();
        byte[] _s = new byte[ 0 + 4 ];
        uint _idx = 0;
        _idx = OCP1.EncodeSingle(_s, _idx, shape);
        _sprms = new Parameters(1, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 10 ), _sprms);
        return _rsp.status;
    }

    public async Task SetShapeParameter(float shape)
    {
        var _retVal = await TrySetShapeParameter(shape);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    /// <summary>
    /// Sends all five values in one command to method (4, 11), with Mask first. Every value is
    /// encoded whatever bits Mask has set.
    /// </summary>
    public async Task<OcaStatus> TrySetMultiple(OcaBitSet16 Mask, float Frequency, OcaParametricEQShape Shape, float WidthParameter, float InBandGain, float ShapeParameter)
    {
        var _sprms = new Parameters();
        // The sizes add up as 2 (16-bit mask) + 4 (frequency) + 1 (shape) + 4 + 4 + 4 (width,
        // gain, shape parameter) = 19 bytes, in the order the encoders write them.
        byte[] _s = new byte[ 0 + 2 + 4 + 1 + 4 + 4 + 4 ];
        // Each encoder returns the next write offset, so the values are packed back to back.
        uint _idx = 0;
        _idx = OCP1.EncodeBitSet16(_s, _idx, Mask);
        _idx = OCP1.EncodeSingle(_s, _idx, Frequency);
        _idx = EncodersOcaParametricEQShape.OCP1Encode(_s, _idx, Shape);
        _idx = OCP1.EncodeSingle(_s, _idx, WidthParameter);
        _idx = OCP1.EncodeSingle(_s, _idx, InBandGain);
        _idx = OCP1.EncodeSingle(_s, _idx, ShapeParameter);
        // Six parameters are declared, matching the six encoded values.
        _sprms = new Parameters(6, _s);
        var _rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 11 ), _sprms);
        return _rsp.status;
    }

    /// <summary>
    /// Throws CommandError for any non-OK reply and returns nothing on success.
    /// </summary>
    public async Task SetMultiple(OcaBitSet16 Mask, float Frequency, OcaParametricEQShape Shape, float WidthParameter, float InBandGain, float ShapeParameter)
    {
        var _retVal = await TrySetMultiple(Mask, Frequency, Shape, WidthParameter, InBandGain, ShapeParameter);
            if (_retVal != OcaStatus.OK) throw new CommandError(_retVal);
    }

    /// <summary>
    /// The actuator names come first, followed by the five level-4 names in index order 1 to 5.
    /// </summary>
    public static new List<string> OcaPropertyNames()
    {
        var _names = OcaActuatorBase.OcaPropertyNames();
        _names.Add("Frequency");
        _names.Add("Shape");
        _names.Add("WidthParameter");
        _names.Add("InbandGain");
        _names.Add("ShapeParameter");
        return _names;
    }

    public override string? GetOcaPropertyName(OcaPropertyID id)
    {
        // Level-4 indices 1 to 5 name the properties, and any other level-4 index gives null.
        // Levels above 4 are unknown to this class.
        if (id.DefLevel > 4) return null;
        else if (id.DefLevel == 4) {
            switch ( id.PropertyIndex ) {
                case 1 : return "Frequency";
                case 2 : return "Shape";
                case 3 : return "WidthParameter";
                case 4 : return "InbandGain";
                case 5 : return "ShapeParameter";
                default : return null;
            }
        }
        return base.GetOcaPropertyName(id);
    }

    public override OcaPropertyID? GetOcaPropertyID(string name)
    {
        // Returns the level-4 property index, which differs from the method index used to read or
        // write that property.
        switch ( name ) {
            case "Frequency" : return new( 4, 1 );
            case "Shape" : return new( 4, 2 );
            case "WidthParameter" : return new( 4, 3 );
            case "InbandGain" : return new( 4, 4 );
            case "ShapeParameter" : return new( 4, 5 );
        }
        return base.GetOcaPropertyID(name);
    }

    /// <summary>
    /// Returns the static list, so every instance reports the same names as the class.
    /// </summary>
    public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();

    public override async Task<bool> PropertyExists(OcaPropertyID id)
    {
        if (id.DefLevel > 4) return false;
        else if (id.DefLevel == 4) {
            var rsp = new Response();
            var prm = new Parameters();
            // Each property is tested with its getter at method index 2n-1, so Shape (2) uses (4,
            // 3) and ShapeParameter (5) uses (4, 9). OK means present, NotImplemented means
            // absent, and any other status throws CommandError.
            switch (id.PropertyIndex) {
                case 1: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 1), prm); break;
                case 2: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 3), prm); break;
                case 3: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 5), prm); break;
                case 4: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 7), prm); break;
                case 5: rsp = await device.SendCommandRrq(ObjectNumber, new( 4, 9), prm); break;
                default : return false;
            }
            if (rsp.status == OcaStatus.OK) return true;
            else if (rsp.status == OcaStatus.NotImplemented) return false;
            else throw new CommandError(rsp.status);
        }
        // Levels below 4 are tested by the base class.
        return await base.PropertyExists(id);
    }
}
