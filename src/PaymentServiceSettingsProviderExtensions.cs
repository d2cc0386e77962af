/*
 * Adds two helpers to the settings provider. One reports whether the four connection settings are
 * all filled in, and the other returns a fixed relative path for the ThreeDS callback. Both client
 * factory methods call IsEnabled before building their HTTP client.
 */
namespace Dalnonix.PaymentService.Client
{
	/// <summary>
	/// Extension methods for Payment Service Settings Provider.
	/// </summary>
	public static class PaymentServiceSettingsProviderExtensions
	{
		/// <summary>
		/// Checks that all Payment Service Client Settings are defined.
		/// </summary>
		/// <returns><see langword="true" /> when enabled. <see langword="false" /> otherwise.</returns>
		public static bool IsEnabled(this IPaymentServiceSettingsProvider settingsProvider)
		{
			// A null, empty or whitespace-only value in any one of the four makes the result
			// false.
			return !
					   (
							string.IsNullOrWhiteSpace(settingsProvider.PaymentServiceUrl)
							||
							string.IsNullOrWhiteSpace(settingsProvider.AppKey)
							||
							string.IsNullOrWhiteSpace(settingsProvider.SecretKey)
							||
							string.IsNullOrWhiteSpace(settingsProvider.EnvironmentName)
						);
		}

		/// <summary>
		/// Get the Three D S callback path.
		/// </summary>
		/// <returns>Three D S callback url string</returns>
		public static string GetThreeDsCallbackPath(this IPaymentServiceSettingsProvider settingsProvider)
		{
			// The provider is not read, so every instance gets the same path.
			return "/api/v1/paymentauthentication/threedscallback";
		}
	}
}
