/*
 * Shapes the status query, whose payload wraps a TransactionStatusResponse under
 * PaymentTransaction for GetTransactionStatus to unwrap.
 */
using Dalnonix.PaymentService.Client.Request;

namespace Dalnonix.PaymentService.Client.Response
{
	public class GetPaymentTransactionQueryResponse
	{
		public TransactionStatusResponse PaymentTransaction { get; set; }
	}

	public class TransactionStatusResponse : ResponseBase
	{
		public string Token { get; set; }

		public bool Succeeded { get; set; }

		public string State { get; set; }

		public string GatewayTransactionId { get; set; }

		/// <summary>
		/// Unlike PaymentTransaction.Message, this is not used as an ErrorMessage prefix.
		/// </summary>
		public string Message { get; set; }

		public int? Amount { get; set; }

		public string CurrencyCode { get; set; }

		/// <summary>
		/// Resolves to the response-side PaymentMethod.
		/// </summary>
		public PaymentMethod PaymentMethod { get; set; }

		public GatewaySpecificFields GatewaySpecificResponseFields { get; set; }
	}
}
