/*
 * The optional logger the caller hands to PaymentServiceClient for requests, responses and
 * failed HTTP calls.
 */
namespace Dalnonix.PaymentService.Client
{
	/// <summary>
	/// Payment Service Logger
	/// </summary>
	public interface IPaymentServiceLogger
	{
		void LogInformation(string message);

		void LogError(string message, Exception exception);
	}
}
