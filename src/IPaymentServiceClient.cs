/*
 * The operations PaymentServiceClient offers: an environment, the payment mutations on it and the
 * gateway, status and telemetry queries.
 */
using Dalnonix.PaymentService.Client.Request;
using Dalnonix.PaymentService.Client.Response;

namespace Dalnonix.PaymentService.Client
{
	/// <summary>
	/// Payment Service Client
	/// </summary>
	public interface IPaymentServiceClient
	{
		EnvironmentResponse AddEnvironment();

		PaymentResponse Authorize(AuthorizeSaleParameters parameter);

		PaymentResponse Sale(AuthorizeSaleParameters parameter);

		PaymentResponse Capture(CaptureCreditVoidParameters parameter);

		PaymentResponse Credit(CaptureCreditVoidParameters parameter);

		PaymentResponse Void(CaptureCreditVoidParameters parameter);

		VaultResponse Retain(VaultParameters parameter);

		VaultResponse Store(VaultParameters parameter);

		PaymentResponse Verify(VerifyParameters parameter);

		GatewayResponse GetGateway(string gatewayToken);

		TransactionStatusResponse GetTransactionStatus(string transactionToken);

		TelemetryResponse GetTelemetryKey();
	}
}
