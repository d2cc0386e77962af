/*
 * One input shape shared by capture, credit and void, keyed by TransactionToken.
 */
namespace Dalnonix.PaymentService.Client.Request
{
	public class CaptureCreditVoidParameters
	{
		public string TransactionToken { get; set; }

		public string CurrencyCode { get; set; }

		public int Amount { get; set; }
	}
}
