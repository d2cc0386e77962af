/*
 * The settings the client reads, supplied by the library's caller. The URL and authentication
 * values are read once when the client is built; the environment values at each call.
 */
namespace Dalnonix.PaymentService.Client
{
	/// <summary>
	/// Payment Service Settings Provider
	/// </summary>
	public interface IPaymentServiceSettingsProvider
	{
		/// <summary>
		/// Base URL of the service; "graphql" is appended to it.
		/// </summary>
		string PaymentServiceUrl { get; }

		string AppKey { get; }

		string SecretKey { get; }

		string EnvironmentName { get; }

		string EnvironmentKey { get; }

		/// <summary>
		/// Required for OBO authentication only.
		/// </summary>
		string InstanceIdentifier { get; }

		/// <summary>
		/// "HMAC" or "OBO".
		/// </summary>
		string AuthenticationType { get; }
	}
}
