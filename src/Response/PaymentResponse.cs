/*
 * Defines the mutation result shapes. Each wrapper class holds one property named after the
 * GraphQL field it is deserialized from, and the client's selector lambda unwraps it into a
 * PaymentResponse. That response carries the transaction, whose Message starts ErrorMessage, along
 * with the gateway result, SCA authentication and payment method details.
 */
using Dalnonix.PaymentService.Client.Request;

namespace Dalnonix.PaymentService.Client.Response
{
	public class AuthorizeResponse 
	{
		/// <summary>
		/// default! only silences nullable warnings; a missing field still leaves null, which
		/// ExecuteRequest replaces with an empty PaymentResponse.
		/// </summary>
		public PaymentResponse Authorize { get; set; } = default!;
	}

	public class PurchaseResponse 
	{
		public PaymentResponse Purchase { get; set; }
	}

	public class CaptureResponse 
	{
		public PaymentResponse Capture { get; set; }
	}

	public class CreditResponse 
	{
		public PaymentResponse Credit { get; set; }
	}

	public class VoidResponse 
	{
		public PaymentResponse Void { get; set; }
	}

	public class VerifyResponse 
	{
		public PaymentResponse Verify { get; set; }
	}

	public class PaymentResponse : ResponseBase
	{
		public PaymentTransaction PaymentTransaction { get; set; }
	}

	public class PaymentTransaction
	{
		public string Token { get; set; }
		public string GatewayTransactionId { get; set; }
		/// <summary>
		/// Not nullable, so a missing field reads as false.
		/// </summary>
		public bool Succeeded { get; set; }
		public string State { get; set; }
		public string Message { get; set; }
		/// <summary>
		/// Nullable, unlike the int Amount in the request parameters, so an omitted amount stays
		/// null.
		/// </summary>
		public int? Amount { get; set; }
		public string CurrencyCode { get; set; }
		/// <summary>
		/// Resolves to the Response class below, the gateway's own result, not to the enclosing
		/// namespace.
		/// </summary>
		public Response Response { get; set; }
		public ScaAuthentication ScaAuthentication { get; set; }
		/// <summary>
		/// Resolves to the response-side PaymentMethod in this namespace, even though the Request
		/// namespace is imported.
		/// </summary>
		public PaymentMethod PaymentMethod { get; set; }
		public GatewaySpecificFields GatewaySpecificResponseFields { get; set; }
	}

	public class Response
	{
		public bool Success { get; set; }
		public string Message { get; set; }
		
		public string AvsCode { get; set; }
		
		public string AvsMessage { get; set; }
		
		public string CvvCode { get; set; }
		
		public string CvvMessage { get; set; }
		/// <summary>
		/// These nullable flags keep an omitted value apart from false.
		/// </summary>
		public bool? Pending { get; set; }
		public bool? ResultUnknown { get; set; }
		public bool? Cancelled { get; set; }
		public bool? FraudReview { get; set; }
		public string Status { get; set; }
	}

	public class ScaAuthentication
	{
		public bool? Succeeded { get; set; }
		public string State { get; set; }
		public string Token { get; set; }
		public string FlowPerformed { get; set; }
		public string Message { get; set; }
		public string ScaProviderKey { get; set; }
		public string TransactionType { get; set; }
		public string GatewayTransactionKey { get; set; }
		public string PaymentMethodKey { get; set; }
	}
}
