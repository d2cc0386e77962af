/*
 * Enums sent by name as the GraphQL enums of the same names: the stored credential values of
 * AuthorizeSaleParameters and the SCA values of ScaAuthenticationParameters.
 */
namespace Dalnonix.PaymentService.Client.Request
{
	public enum StoredCredentialInitiator
	{
		Merchant,
		Cardholder
	}

	public enum StoredCredentialReasonType
	{
		Recurring,
		Installment,
		Unscheduled
	}

	public enum ExemptionType
	{
		LowValue,
		TransactionRiskAnalysis
	}

	public enum AcquiringBankFraudRate
	{
		Low,
		High
	}
}
