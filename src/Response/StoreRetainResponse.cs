/*
 * Shapes the store and retain results. Each wrapper holds a VaultResponse under its mutation's
 * field name, and VaultTransaction.Message becomes the start of ErrorMessage.
 */
using Dalnonix.PaymentService.Client.Request;

namespace Dalnonix.PaymentService.Client.Response
{
	public class RetainResponse
	{
		public VaultResponse RetainPaymentMethod { get; set; }
	}

	public class StoreResponse
	{
		public VaultResponse StorePaymentMethod { get; set; }
	}

	public class VaultResponse : ResponseBase
	{
		public VaultTransaction VaultTransaction { get; set; }
	}

	public class VaultTransaction
	{
		public string Token { get; set; }

		public string GatewayTransactionId { get; set; }

		public PaymentMethod PaymentMethod { get; set; }

		/// <summary>
		/// Not nullable, so it reads false when absent.
		/// </summary>
		public bool Succeeded { get; set; }

		public string Message { get; set; }

		public string GatewayType { get; set; }

		public GatewaySpecificFields GatewaySpecificResponseFields { get; set; }
	}
}
