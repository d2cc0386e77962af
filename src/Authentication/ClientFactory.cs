/*
 * Builds the HttpClient the GraphQL client sends through. Its handler signs every request with an
 * HMAC-SHA256 of the secret key over a Unix timestamp and the body, sent in the Authorization header
 * as "{scheme} {appKey}:{timestamp}:{signature}". OBO ("on behalf of") also signs and sends the
 * instance identifier in the X-Instance-Identifier header.
 */
using System.Globalization;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;

namespace Dalnonix.PaymentService.Client.Authentication
{
	/// <summary>
	/// Creates signing HTTP clients for the Payment Service.
	/// </summary>
	public static class ClientFactory
	{
		/// <summary>
		/// A client that signs with the app key and secret key.
		/// </summary>
		/// <exception cref="InvalidOperationException">The settings are not enabled</exception>
		public static HttpClient CreateHmacClient(IPaymentServiceSettingsProvider settings)
		{
			if (!settings.IsEnabled()) throw new InvalidOperationException("Payment Service is not enabled.");
			return new HttpClient(new SigningHandler("HMAC", settings.AppKey, settings.SecretKey, null));
		}

		/// <summary>
		/// A client that signs on behalf of the instance named by InstanceIdentifier.
		/// </summary>
		/// <exception cref="InvalidOperationException">The settings are not enabled</exception>
		public static HttpClient CreateOboClient(IPaymentServiceSettingsProvider settings)
		{
			if (!settings.IsEnabled()) throw new InvalidOperationException("Payment Service is not enabled.");
			return new HttpClient(new SigningHandler("OBO", settings.AppKey, settings.SecretKey, settings.InstanceIdentifier));
		}

		/// <summary>
		/// Signs "{timestamp}\n{body}", or "{timestamp}\n{instanceIdentifier}\n{body}" for OBO.
		/// </summary>
		private sealed class SigningHandler : DelegatingHandler
		{
			private readonly string _scheme;
			private readonly string _appKey;
			private readonly string _secretKey;
			private readonly string _instanceIdentifier;

			public SigningHandler(string scheme, string appKey, string secretKey, string instanceIdentifier) : base(new HttpClientHandler())
			{
				_scheme = scheme;
				_appKey = appKey;
				_secretKey = secretKey;
				_instanceIdentifier = instanceIdentifier;
			}

			protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
			{
				var body = request.Content != null ? await request.Content.ReadAsStringAsync(cancellationToken) : string.Empty;
				var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
				var message = timestamp + "\n" + (_instanceIdentifier != null ? _instanceIdentifier + "\n" : string.Empty) + body;
				var signature = Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(_secretKey), Encoding.UTF8.GetBytes(message)));

				request.Headers.Authorization = new AuthenticationHeaderValue(_scheme, $"{_appKey}:{timestamp}:{signature}");
				if (_instanceIdentifier != null)
				{
					request.Headers.Add("X-Instance-Identifier", _instanceIdentifier);
				}
				return await base.SendAsync(request, cancellationToken);
			}
		}
	}
}
