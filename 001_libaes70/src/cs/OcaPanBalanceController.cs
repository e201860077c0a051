/*
 * Gives pan-balance properties a GetObject that returns OcaPanBalance.
 */
namespace ZalvaLix.AES70.Controller
{
	public class OcaPanBalanceProperties
		: OcaPanBalancePropertiesBase, IRemoteProperties<OcaPanBalance>
	{
		public new OcaPanBalance GetObject() => (OcaPanBalance)o;

		public OcaPanBalanceProperties(OcaPanBalance o) : base(o) { }
	}
}
