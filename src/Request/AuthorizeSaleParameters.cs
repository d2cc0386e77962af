/*
 * Input objects for authorize and sale. AuthorizeSaleParameters carries the amount, currency,
 * payment method token or wallet data, addresses and SCA settings. It also carries its own
 * environment key instead of taking one from client settings.
 */
namespace Dalnonix.PaymentService.Client.Request
{
	public class Address
	{
		public string Name { get; set; }

		public string Address1 { get; set; }

		public string Address2 { get; set; }

		public string City { get; set; }

		public string State { get; set; }

		public string Zip { get; set; }

		public string Country { get; set; }

		public string PhoneNumber { get; set; }
	}

	public sealed class ApplePay
	{
		public string PaymentData { get; set; }

		public string TestCardNumber { get; set; }
	}

	public class AuthorizeSaleParameters
	{
		/// <summary>
		/// Authorize and Sale pass no key from settings, so this must be set by the caller.
		/// </summary>
		public string EnvironmentKey { get; set; }

		public string GatewayToken { get; set; }

		/// <summary>
		/// Not nullable, so an unset amount is sent as 0.
		/// </summary>
		public int Amount { get; set; }

		public string CurrencyCode { get; set; }

		public string PaymentMethodToken { get; set; }

		public string OrderId { get; set; }

		public bool RetainOnSuccess { get; set; }

		public Address BillingAddress { get; set; }

		public Address ShippingAddress { get; set; }

		public string ScaProviderKey { get; set; }

		public string BrowserInfo { get; set; }

		public string Ip { get; set; }

		public string Email { get; set; }

		public string CallbackUrl { get; set; }

		public ScaAuthenticationParameters ScaAuthenticationParameters { get; set; }

		public GatewaySpecificFields GatewaySpecificFields { get; set; }

		public ApplePay ApplePay { get; set; }

		public GooglePay GooglePay { get; set; }

		public string RedirectUrl { get; set; }

		/// <summary>
		/// This is the request-side PaymentMethod, with a type and APM list, not the response type.
		/// </summary>
		public PaymentMethod PaymentMethod { get; set; }

		public StoredCredentialInitiator? StoredCredentialInitiator { get; set; }

		public StoredCredentialReasonType? StoredCredentialReasonType { get; set; }
	}
}
