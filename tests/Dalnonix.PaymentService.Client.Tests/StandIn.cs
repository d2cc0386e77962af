/*
 * Starts the stand-in payment service in-process on a free 127.0.0.1 port for the tests, and
 * builds clients against it the way a caller would.
 */
using Microsoft.AspNetCore.Builder;
using PaymentServiceStandIn;
using Xunit;

namespace Dalnonix.PaymentService.Client.Tests
{
	/// <summary>
	/// One instance serves the whole "StandIn" collection; xUnit creates it, which starts the
	/// server, and disposes it, which stops it.
	/// </summary>
	public sealed class StandIn : IDisposable
	{
		/// <summary>
		/// AppKey and SecretKey go both to the server's arguments and into every TestSettings, so
		/// client and server share them; Gateway and Card are the gateway and payment method tokens
		/// the tests send.
		/// </summary>
		public const string AppKey = "test-app";
		public const string SecretKey = "test-secret";
		public const string Gateway = "gw-test-1";
		public const string Card = "pm-visa-1111";

		private readonly WebApplication _app;

		public string Url { get; }

		public StandIn()
		{
			// Port 0 lets the operating system choose a free port, so the real address can only be
			// read from Urls after StartAsync; Single throws unless exactly one URL is bound.
			_app = StandInServer.Create(["--urls", "http://127.0.0.1:0", "--AppKey", AppKey, "--SecretKey", SecretKey]);
			// A fixture constructor cannot be async, so startup is awaited by blocking.
			_app.StartAsync().GetAwaiter().GetResult();
			Url = _app.Urls.Single();
		}

		/// <summary>
		/// Each call returns a new object, so a test can change it freely; EnvironmentKey stays
		/// null here.
		/// </summary>
		public TestSettings Settings(string authenticationType = "HMAC")
		{
			return new TestSettings { PaymentServiceUrl = Url, AppKey = AppKey, SecretKey = SecretKey, EnvironmentName = "tests", InstanceIdentifier = "instance-1", AuthenticationType = authenticationType };
		}

		/// <summary>
		/// A client whose settings hold the key of a new environment, as a caller sets it after
		/// AddEnvironment.
		/// </summary>
		public PaymentServiceClient Client(out TestSettings settings, string authenticationType = "HMAC")
		{
			settings = Settings(authenticationType);
			var client = new PaymentServiceClient(settings);
			// Each call adds a new environment on the server before returning the client.
			settings.EnvironmentKey = client.AddEnvironment().Environment.Key;
			return client;
		}

		public void Dispose()
		{
			_app.StopAsync().GetAwaiter().GetResult();
		}
	}

	[CollectionDefinition("StandIn")]
	public sealed class StandInCollection : ICollectionFixture<StandIn>
	{
	}

	public sealed class TestSettings : IPaymentServiceSettingsProvider
	{
		public string PaymentServiceUrl { get; set; }
		public string AppKey { get; set; }
		public string SecretKey { get; set; }
		public string EnvironmentName { get; set; }
		public string EnvironmentKey { get; set; }
		public string InstanceIdentifier { get; set; }
		public string AuthenticationType { get; set; }
	}

	/// <summary>
	/// Messages holds both kinds of log entry in call order, while Exceptions holds only those
	/// passed to LogError.
	/// </summary>
	public sealed class RecordingLogger : IPaymentServiceLogger
	{
		public List<string> Messages { get; } = new List<string>();
		public List<Exception> Exceptions { get; } = new List<Exception>();

		public void LogInformation(string message)
		{
			Messages.Add(message);
		}

		public void LogError(string message, Exception exception)
		{
			Messages.Add(message);
			Exceptions.Add(exception);
		}
	}
}
