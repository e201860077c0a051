/*
 * Gives the actuator class level its own class ID and version, and adds no property names beyond
 * the worker base's list.
 */
namespace ZalvaLix.AES70.Controller;


public class OcaActuatorBase : OcaWorkerBase
{
    new public static readonly ushort[] ClassID = [1, 1, 1];
    new public static readonly ushort ClassVersion = 2;
    new public static List<string> OcaPropertyNames() {
		return OcaWorkerBase.OcaPropertyNames();
	}
	public OcaActuatorBase(Device device, OcaUint32 ObjectNumber)
	: 
		base(device, ObjectNumber)
	{
	}
}
