/*
 * Input for Store and Retain. The environment key comes from client settings, and
 * GatewaySpecificFields starts as an empty instance.
 */
namespace Dalnonix.PaymentService.Client.Request
{
	public class VaultParameters
	{
		public GatewaySpecificFields GatewaySpecificFields { get; set; } = new GatewaySpecificFields();

		public string CurrencyCode { get; set; }

		public string PaymentMethodToken { get; set; }

		public string GatewayToken { get; set; }

		public Address BillingAddress { get; set; }
	}
}
