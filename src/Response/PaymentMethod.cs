/*
 * A payment method as returned in payment, vault and status results, distinct from the
 * request-side PaymentMethod type. Nullable flags stay null when omitted.
 */
namespace Dalnonix.PaymentService.Client.Response
{
	public class PaymentMethod
	{
		public string ThirdPartyToken { get; set; }

		public string Token { get; set; }

		public bool? Retained { get; set; }

		public string StorageState { get; set; }

		public bool? Test { get; set; }

		public string PaymentMethodType { get; set; }

		public string IssuerIdentificationNumber { get; set; }

		public string FirstSixDigits { get; set; }

		public string LastFourDigits { get; set; }
	}
}
