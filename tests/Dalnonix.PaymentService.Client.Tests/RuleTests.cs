/*
 * The rules the operations rest on: the authentication switch and its required settings, the URL
 * rule, how ErrorMessage merges its sources, signing failures and logging.
 */
using Dalnonix.PaymentService.Client.Request;
using Xunit;

namespace Dalnonix.PaymentService.Client.Tests
{
	/// <summary>
	/// The xUnit collection gives every test here the one StandIn fixture declared by
	/// StandInCollection, so they share a single running server and run one after another rather
	/// than in parallel.
	/// </summary>
	[Collection("StandIn")]
	public class RuleTests
	{
		private readonly StandIn _standIn;

		/// <summary>
		/// xUnit builds a new RuleTests for each test but injects the same StandIn instance each
		/// time.
		/// </summary>
		public RuleTests(StandIn standIn)
		{
			_standIn = standIn;
		}

		[Theory]
		[InlineData(" hmac ")]
		[InlineData("Obo")]
		public void AuthenticationType_IsTrimmedAndUpperCased(string authenticationType)
		{
			// Both " hmac " and "Obo" must yield a client whose AddEnvironment returns a key,
			// which shows that each spelling was accepted and its requests authenticated.
			var client = new PaymentServiceClient(_standIn.Settings(authenticationType));

			Assert.NotNull(client.AddEnvironment().Environment.Key);
		}

		[Fact]
		public void AuthenticationType_Unsupported_Throws()
		{
			// Any other value makes the constructor throw, and the message quotes the value as it
			// was given.
			var exception = Assert.Throws<InvalidOperationException>(() => new PaymentServiceClient(_standIn.Settings("basic")));

			Assert.Contains("'basic'", exception.Message);
		}

		[Fact]
		public void MissingSettings_Throw()
		{
			var noSecret = _standIn.Settings();
			noSecret.SecretKey = " ";
			var noInstance = _standIn.Settings("OBO");
			noInstance.InstanceIdentifier = "";

			// IsEnabled turns false for the blank secret but stays true when only the OBO instance
			// identifier is empty, so that case is caught by the constructor's check alone; each
			// message names the missing setting.
			Assert.False(noSecret.IsEnabled());
			Assert.Contains("Secret Key (is empty) - 'True'", Assert.Throws<InvalidOperationException>(() => new PaymentServiceClient(noSecret)).Message);
			Assert.True(noInstance.IsEnabled());
			Assert.Contains("Instance Identifier - ''", Assert.Throws<InvalidOperationException>(() => new PaymentServiceClient(noInstance)).Message);
		}

		[Theory]
		[InlineData("HMAC")]
		[InlineData("OBO")]
		public void Url_WithTrailingSlash_ReachesGraphQL(string authenticationType)
		{
			var settings = _standIn.Settings(authenticationType);
			// A trailing "/" on the base URL must still give a working client under both
			// authentication types.
			settings.PaymentServiceUrl += "/";

			Assert.NotNull(new PaymentServiceClient(settings).AddEnvironment().Environment.Key);
		}

		[Fact]
		public void ErrorMessage_MergesTransactionMessageErrorsAndGraphQLErrors()
		{
			var client = _standIn.Client(out var settings);
			// A 500 EUR authorization against the fixture's gateway and card gives a real
			// transaction to over-capture.
			var authorized = client.Authorize(new AuthorizeSaleParameters { EnvironmentKey = settings.EnvironmentKey, GatewayToken = StandIn.Gateway, PaymentMethodToken = StandIn.Card, Amount = 500, CurrencyCode = "EUR" }).PaymentTransaction;

			// Capturing 501 on 500 returns a transaction with Succeeded false, unknown environment
			// and gateway tokens return no transaction at all, and an unknown transaction token
			// returns a status with a null Token.
			var overCapture = client.Capture(new CaptureCreditVoidParameters { TransactionToken = authorized.Token, Amount = 501, CurrencyCode = "EUR" });
			var unknownTokens = client.Authorize(new AuthorizeSaleParameters { EnvironmentKey = "no-env", GatewayToken = "no-gateway", Amount = 1, CurrencyCode = "EUR" });
			var unknownTransaction = client.GetTransactionStatus("no-transaction");

			Assert.False(overCapture.PaymentTransaction.Succeeded);
			Assert.Equal("Amount 501 exceeds the transaction's amount of 500.", overCapture.ErrorMessage);
			Assert.Null(unknownTokens.PaymentTransaction);
			// The two unknown-token errors arrive as one ErrorMessage, joined by a space,
			// environment first and gateway second.
			Assert.Equal("Unknown environmentKey 'no-env'. Unknown gatewayToken 'no-gateway'.", unknownTokens.ErrorMessage);
			Assert.Null(unknownTransaction.Token);
			Assert.Equal("Unknown transactionToken 'no-transaction'.", unknownTransaction.ErrorMessage);
		}

		[Fact]
		public void MissingRequiredVariable_GivesGraphQLError()
		{
			var client = _standIn.Client(out _);

			// No CurrencyCode is set, so the $currencyCode variable is left out and the server's
			// validation error comes back in ErrorMessage rather than as an exception.
			var response = client.Store(new VaultParameters { GatewayToken = StandIn.Gateway, PaymentMethodToken = StandIn.Card });

			Assert.Null(response.VaultTransaction);
			Assert.Equal("Variable '$currencyCode' is required but was not provided.", response.ErrorMessage);
		}

		[Fact]
		public void BadSignature_ThrowsPaymentServiceRequestExceptionAndLogsIt()
		{
			var settings = _standIn.Settings();
			settings.SecretKey = "wrong-secret";
			var logger = new RecordingLogger();

			// The wrong secret makes the server reject the signature; the client throws with
			// status 401 and the response body, and the logger receives exactly one exception, the
			// same object as InnerException.
			var exception = Assert.Throws<PaymentServiceRequestException>(() => new PaymentServiceClient(settings, logger).GetTelemetryKey());

			Assert.Equal(System.Net.HttpStatusCode.Unauthorized, exception.StatusCode);
			Assert.Contains("Invalid request signature.", exception.Content);
			Assert.Same(exception.InnerException, Assert.Single(logger.Exceptions));
		}

		[Fact]
		public void Logger_GetsRequestsAndRedactedEnvironmentData()
		{
			var logger = new RecordingLogger();

			var environment = new PaymentServiceClient(_standIn.Settings(), logger).AddEnvironment().Environment;

			// One AddEnvironment call logs two messages: the request variables, including the name
			// "tests", then the response with its data replaced by "Data: Redacted", so the
			// returned SigningSecret never reaches the log.
			Assert.Equal(2, logger.Messages.Count);
			Assert.Contains("\"name\":\"tests\"", logger.Messages[0]);
			Assert.Contains("Data: Redacted", logger.Messages[1]);
			Assert.DoesNotContain(environment.SigningSecret, string.Join("\n", logger.Messages));
		}
	}
}
