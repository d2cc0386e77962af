/*
 * One test per PaymentServiceClient operation against the stand-in, checking what came back for
 * what was sent.
 */
using Dalnonix.PaymentService.Client.Request;
using Dalnonix.PaymentService.Client.Response;
using Xunit;

namespace Dalnonix.PaymentService.Client.Tests
{
	/// <summary>
	/// Tests in one xUnit collection do not run in parallel with each other. The shared StandIn
	/// instance reaches each test through the constructor.
	/// </summary>
	[Collection("StandIn")]
	public class OperationTests
	{
		private readonly StandIn _standIn;

		public OperationTests(StandIn standIn)
		{
			_standIn = standIn;
		}

		/// <summary>
		/// Always uses StandIn.Gateway and EUR, and the environment key from the settings returned
		/// with the client. The card can be swapped to test a different seeded payment method.
		/// </summary>
		private PaymentResponse Authorize(PaymentServiceClient client, TestSettings settings, int amount, string card = StandIn.Card)
		{
			return client.Authorize(new AuthorizeSaleParameters { EnvironmentKey = settings.EnvironmentKey, GatewayToken = StandIn.Gateway, PaymentMethodToken = card, Amount = amount, CurrencyCode = "EUR" });
		}

		[Fact]
		public void AddEnvironment_ReturnsNewKeyAndSecrets()
		{
			// AddEnvironment needs no environment key, so plain settings are enough.
			var client = new PaymentServiceClient(_standIn.Settings());

			var first = client.AddEnvironment();
			var second = client.AddEnvironment();

			// On success AddEnvironment gives an empty ErrorMessage. For payment operations,
			// ErrorMessage carries the transaction's "Succeeded!" message instead (see Authorize
			// below).
			Assert.Equal(string.Empty, first.ErrorMessage);
			Assert.False(string.IsNullOrEmpty(first.Environment.SigningSecret));
			Assert.False(string.IsNullOrEmpty(first.Environment.AccessSecret));
			// Each call creates a fresh environment, so two calls give two distinct keys.
			Assert.NotEqual(first.Environment.Key, second.Environment.Key);
		}

		[Fact]
		public void Authorize_ReturnsAuthorizedTransactionForAmountAndCard()
		{
			var client = _standIn.Client(out var settings);

			var response = Authorize(client, settings, 1000);

			var transaction = response.PaymentTransaction;
			Assert.True(transaction.Succeeded);
			Assert.Equal("authorized", transaction.State);
			Assert.Equal(1000, transaction.Amount);
			Assert.Equal("EUR", transaction.CurrencyCode);
			Assert.Equal("1111", transaction.PaymentMethod.LastFourDigits);
			Assert.True(transaction.Response.Success);
			Assert.Equal("Succeeded!", response.ErrorMessage);
		}

		[Fact]
		public void Sale_WithOboClient_ReturnsSucceededTransaction()
		{
			// The "OBO" argument makes the client sign on behalf of the instance. The sale must
			// still succeed and echo the USD currency.
			var client = _standIn.Client(out var settings, "OBO");

			var response = client.Sale(new AuthorizeSaleParameters { EnvironmentKey = settings.EnvironmentKey, GatewayToken = StandIn.Gateway, PaymentMethodToken = StandIn.Card, Amount = 2500, CurrencyCode = "USD" });

			Assert.Equal("succeeded", response.PaymentTransaction.State);
			Assert.Equal(2500, response.PaymentTransaction.Amount);
			Assert.Equal("USD", response.PaymentTransaction.CurrencyCode);
		}

		[Fact]
		public void Capture_CapturesAnAuthorizedTransaction()
		{
			var client = _standIn.Client(out var settings);
			var authorized = Authorize(client, settings, 1000).PaymentTransaction;

			var response = client.Capture(new CaptureCreditVoidParameters { TransactionToken = authorized.Token, Amount = 1000, CurrencyCode = "EUR" });

			Assert.True(response.PaymentTransaction.Succeeded);
			// A capture is recorded as a new transaction with its own token rather than updating
			// the authorized one.
			Assert.NotEqual(authorized.Token, response.PaymentTransaction.Token);
			// The status query reads the capture back by its token. Its 1000 matches the
			// authorized amount, so the capture does not exceed it.
			Assert.Equal(1000, client.GetTransactionStatus(response.PaymentTransaction.Token).Amount);
		}

		[Fact]
		public void Credit_RefundsPartOfATransaction()
		{
			var client = _standIn.Client(out var settings);
			var authorized = Authorize(client, settings, 1000).PaymentTransaction;

			// A partial credit of 400 against the 1000 authorized.
			var response = client.Credit(new CaptureCreditVoidParameters { TransactionToken = authorized.Token, Amount = 400, CurrencyCode = "EUR" });

			Assert.True(response.PaymentTransaction.Succeeded);
			Assert.Equal(400, client.GetTransactionStatus(response.PaymentTransaction.Token).Amount);
		}

		[Fact]
		public void Void_VoidsATransactionForItsWholeAmount()
		{
			var client = _standIn.Client(out var settings);
			var authorized = Authorize(client, settings, 700).PaymentTransaction;

			// Only the token is sent; the status check below shows the void took 700 EUR from the
			// authorized transaction.
			var response = client.Void(new CaptureCreditVoidParameters { TransactionToken = authorized.Token });

			Assert.True(response.PaymentTransaction.Succeeded);
			var status = client.GetTransactionStatus(response.PaymentTransaction.Token);
			Assert.Equal(700, status.Amount);
			Assert.Equal("EUR", status.CurrencyCode);
		}

		[Fact]
		public void Retain_RetainsThePaymentMethod()
		{
			var client = _standIn.Client(out var settings);

			// Retain changes the payment method's stored state for every later call, so this test
			// uses a card other than StandIn.Card.
			var response = client.Retain(new VaultParameters { PaymentMethodToken = "pm-mc-4444" });

			Assert.True(response.VaultTransaction.Succeeded);
			// A later authorize with the same card shows Retained true, proving the retain was
			// kept on the service side.
			Assert.True(Authorize(client, settings, 100, "pm-mc-4444").PaymentTransaction.PaymentMethod.Retained);
		}

		[Fact]
		public void Store_StoresThePaymentMethodAtTheGateway()
		{
			// Store takes no environment key, so the settings are discarded.
			var client = _standIn.Client(out _);

			var response = client.Store(new VaultParameters { GatewayToken = StandIn.Gateway, PaymentMethodToken = StandIn.Card, CurrencyCode = "EUR" });

			var transaction = response.VaultTransaction;
			Assert.True(transaction.Succeeded);
			// The gateway type comes from the gateway named by StandIn.Gateway.
			Assert.Equal("test", transaction.GatewayType);
			Assert.Equal(StandIn.Card, transaction.PaymentMethod.Token);
			// A third-party token is issued on store, unlike retain.
			Assert.False(string.IsNullOrEmpty(transaction.PaymentMethod.ThirdPartyToken));
		}

		[Fact]
		public void Verify_ReturnsTheVerifiedPaymentMethod()
		{
			var client = _standIn.Client(out var settings);

			var response = client.Verify(new VerifyParameters { EnvironmentKey = settings.EnvironmentKey, GatewayToken = StandIn.Gateway, PaymentMethodToken = "pm-mc-4444" });

			Assert.True(response.PaymentTransaction.Succeeded);
			Assert.Equal("4444", response.PaymentTransaction.PaymentMethod.LastFourDigits);
		}

		[Fact]
		public void GetGateway_ReturnsTheGatewayForTheToken()
		{
			var client = _standIn.Client(out _);

			// A second gateway is used, and only a token is needed, so the settings are discarded.
			var gateway = client.GetGateway("gw-card-2").Gateway;

			Assert.Equal("Card Gateway", gateway.Name);
			Assert.Equal("card", gateway.GatewayType);
			Assert.Equal("live", gateway.Mode);
		}

		[Fact]
		public void GetTransactionStatus_ReturnsTheStoredTransaction()
		{
			var client = _standIn.Client(out var settings);
			var authorized = Authorize(client, settings, 1234).PaymentTransaction;

			var status = client.GetTransactionStatus(authorized.Token);

			// Still "authorized" because nothing captured it. A status query reports an empty
			// ErrorMessage, not the "Succeeded!" of a mutation.
			Assert.Equal("authorized", status.State);
			Assert.Equal(1234, status.Amount);
			Assert.Equal("EUR", status.CurrencyCode);
			Assert.Equal(StandIn.Card, status.PaymentMethod.Token);
			Assert.Equal(string.Empty, status.ErrorMessage);
		}

		[Fact]
		public void GetTelemetryKey_ReturnsTheServiceKey()
		{
			var client = new PaymentServiceClient(_standIn.Settings());

			Assert.Equal("8f2c41d6-3b7e-4a90-9c15-6d0e2f7a8b34", client.GetTelemetryKey().TelemetryKey);
		}
	}
}
