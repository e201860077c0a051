/*
 * Adds the Setting property at definition level 5 to a remote boolean actuator. Reads send method
 * 5.1 and writes send method 5.2 to the device as request-response commands. Each Try method hands
 * back the device status instead of throwing, and its plain counterpart calls it and throws
 * CommandError on any status other than OK. Property name and ID lookups settle level 5 here and
 * pass lower levels to the base class.
 */
namespace ZalvaLix.AES70.Controller;


public class OcaBooleanActuatorBase : OcaBasicActuatorBase
{
    new public static readonly ushort[] ClassID = [1, 1, 1, 1, 1];
    new public static readonly ushort ClassVersion = 2;
    public OcaBooleanActuatorBase(Device device, OcaUint32 ObjectNumber)
	: 
		base(device, ObjectNumber)
	{
	}
	/// <summary>
	/// Yields the status itself when the device answers with anything but OK. Otherwise it yields
	/// the boolean decoded from offset 0 of the reply, so callers must test the type of the result.
	/// </summary>
	public async Task<object/* Either OcaStatus or OcaBoolean */>
		TryGetSetting()
	{
		Response Response;

        Response = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(5, 1), default);
        if (Response.status != OcaStatus.OK)
			return Response.status;
		OcaBoolean _Setting;
		OCP1.DecodeBoolean(Response.parameters.data, 0, out _Setting);
		return _Setting;
	}

	public async Task<OcaBoolean> GetSetting()
	{
		object o = await this.TryGetSetting();
		if (o is OcaStatus Status && Status != OcaStatus.OK)
			throw new CommandError(Status);
		return (OcaBoolean)o;
	}

	/// <return> <see cref="OcaStatus"/> </return>
    public async Task<OcaStatus>
		TrySetSetting(OcaBoolean Setting)
	{
		Parameters Parameters;

		// One byte holds the encoded boolean, matching the single parameter declared in the count
		// below.
		byte[] data = new byte[0
				+ 1];
		uint pos = 0;
		pos = OCP1.EncodeBoolean	(data, pos, Setting)	;
		Parameters = new Parameters(1, data);
		Response Response = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(5, 2), Parameters);

        return Response.status;
	}

	public async Task SetSetting(OcaBoolean Setting)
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
	/// Checks existence by sending the real getter. OK means present and NotImplemented means
	/// absent. Any other status is thrown as CommandError, and IDs above level 5 return false
	/// without a request.
	/// </summary>
	public override async Task<bool> PropertyExists(OcaPropertyID id)
	{
		if (id.DefLevel > 5)
			return false;
		if (id.DefLevel < 5)
			return await base.PropertyExists(id);

		Response r;

		if (id.PropertyIndex == 1)
      		r = await this.device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(5, 1), default);
		else
			return false;
		if (r.status == OcaStatus.OK)
			return true;
		if (r.status == OcaStatus.NotImplemented)
			return false;
		throw new CommandError(r.status);
	}
}
