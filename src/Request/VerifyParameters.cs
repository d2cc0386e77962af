/*
 * Input for verify, sent whole as the variables of the verify mutation. Like
 * AuthorizeSaleParameters it carries its own environment key.
 */
namespace Dalnonix.PaymentService.Client.Request
{
	public class VerifyParameters
	{
		public string EnvironmentKey { get; set; }

		public string GatewayToken { get; set; }

		public string PaymentMethodToken { get; set; }

		public bool RetainOnSuccess { get; set; }

		public string CurrencyCode { get; set; }

		public string Ip { get; set; }

		public string SubMerchantKey { get; set; }

		public string ScaProviderKey { get; set; }

		public string BrowserInfo { get; set; }

		public string CallbackUrl { get; set; }

		public ScaAuthenticationParameters ScaAuthenticationParameters { get; set; }

		public GatewaySpecificFields GatewaySpecificFields { get; set; }
	}
}
