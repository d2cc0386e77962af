/*
 * Google Pay wallet input, shaped like ApplePay.
 */
namespace Dalnonix.PaymentService.Client.Request
{
	public sealed class GooglePay
	{
		public string PaymentData { get; set; }

		public string TestCardNumber { get; set; }
	}
}
