/*
 * Adds the Setting property at definition level 5 to a remote 8-bit signed actuator. Method 5.1
 * reads the setting plus any lower and upper bounds the device returns, and method 5.2 writes only
 * the setting. The Try methods return the device status without throwing, and their plain
 * counterparts throw CommandError on any status other than OK. Level 5 lookups are handled here
 * and lower levels by the base class.
 */
namespace ZalvaLix.AES70.Controller;


public class OcaInt8ActuatorBase : OcaBasicActuatorBase
{
    new public static readonly ushort[] ClassID = [1, 1, 1, 1, 2];
    new public static readonly ushort ClassVersion = 2;

    public OcaInt8ActuatorBase(Device device, OcaUint32 ObjectNumber)
    :
        base(device, ObjectNumber)
    {
    }
	public async Task<object/* Either OcaStatus or Arguments<OcaInt8, OcaInt8, OcaInt8> */>
		TryGetSetting()
	{
		Response Response;

		Parameters Parameters;
        Parameters = default;
        Response = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(5, 1), Parameters);
        if (Response.status != OcaStatus.OK)
			return Response.status;
		Parameters = Response.parameters;
		uint idx = 0;
		OcaUint8 n = Parameters.count;
		OcaInt8 _Value = 0;
		OcaInt8 _LowerBound = 0;
		OcaInt8 _UpperBound = 0;

        // At most three one-byte values are decoded, as many as the reply's count allows. With a
        // count of 1, only the setting at offset 0 is read. Both bounds stay 0 and the Arguments
        // records count 1, so the zeros are not device values.
        if (n > 3)
			n = 3;
		if (n > 0)
		{
			idx = OCP1.DecodeInt8(Parameters.data, idx, out _Value);
			if (n > 1)
			{
				idx = OCP1.DecodeInt8(Parameters.data, idx, out _LowerBound);
				if (n > 2)
				{
					idx = OCP1.DecodeInt8(Parameters.data, idx, out _UpperBound);
				}
			}
		}
		return new Arguments<OcaInt8, OcaInt8, OcaInt8>(n, _Value, _LowerBound, _UpperBound);
	}

	public async Task<Arguments<OcaInt8, OcaInt8, OcaInt8>>
		GetSetting()
	{
		object o = await this.TryGetSetting();
		if (o is OcaStatus Status && Status != OcaStatus.OK)
			throw new CommandError(Status);
		return (Arguments<OcaInt8, OcaInt8, OcaInt8>)o;
	}

	/// <return> <see cref="OcaStatus"/> </return>
    public async Task<OcaStatus>
		TrySetSetting(OcaInt8 Setting)
	{
		Parameters Parameters;

		// A single byte holds the encoded signed setting, declared as one parameter.
		byte[] data = new byte[0
				+ 1];
		uint pos = 0;
		pos = OCP1.EncodeInt8	(data, pos, Setting)	;
		Parameters = new Parameters(1, data);
		Response Response = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(5, 2), Parameters);

        return Response.status;
	}

	public async Task SetSetting(OcaInt8 Setting)
	{
		OcaStatus status = await this.TrySetSetting(Setting);
		if (status != OcaStatus.OK)
			throw new CommandError(status);
	}

	new public static List<string> OcaPropertyNames()
	{
		var ret = OcaBasicActuatorBase.OcaPropertyNames();
		ret.Add("Setting");
		return ret;
	}

	public override string? GetOcaPropertyName(OcaPropertyID id)
	{
		if (id.DefLevel > 5)
			return null;
		if (id.DefLevel < 5)
			return base.GetOcaPropertyName(id);
		if (id.PropertyIndex == 1)
			return "Setting";
		return null;
	}

	public override OcaPropertyID? GetOcaPropertyID(string name)
	{
		if (name == "Setting")
			return new OcaPropertyID(5, 1);
		return base.GetOcaPropertyID(name);
	}

    public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();

	/// <summary>
	/// Existence is checked by sending the real getter. OK means present and NotImplemented means
	/// absent. Other statuses throw CommandError, and IDs above level 5 return false without a
	/// request.
	/// </summary>
	public override async Task<bool> PropertyExists(OcaPropertyID id)
	{
		if (id.DefLevel > 5)
			return false;
		if (id.DefLevel < 5)
			return await base.PropertyExists(id);

		Response r;

		if (id.PropertyIndex == 1)
		{
			Parameters Params = default;
            r = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(5, 1), Params);
		}
		else
			return false;
		if (r.status == OcaStatus.OK)
			return true;
		if (r.status == OcaStatus.NotImplemented)
			return false;
		throw new CommandError(r.status);
	}
}
