// Stand-in for the SponsorPay SDK's SPUser (namespace SponsorPay): the base that src's AndroidSPUser
// overrides. No offer is ever available, and nothing creates a user.
namespace SponsorPay
{
	public abstract class SPUser
	{
		protected abstract void NativePut(string json);

		protected abstract string GetJsonMessage(string key);
	}
}
