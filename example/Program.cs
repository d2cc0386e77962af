/*
 * A caller's program: settings from the environment (PAYMENT_SERVICE_URL, PAYMENT_SERVICE_APP_KEY,
 * PAYMENT_SERVICE_SECRET_KEY, PAYMENT_SERVICE_AUTH_TYPE, PAYMENT_SERVICE_INSTANCE), a console
 * logger, then every operation once against the service, printing each result.
 */
using Dalnonix.PaymentService.Client;
using Dalnonix.PaymentService.Client.Request;

var settings = new ExampleSettings
{
	PaymentServiceUrl = Setting("PAYMENT_SERVICE_URL", "http://127.0.0.1:5080"),
	AppKey = Setting("PAYMENT_SERVICE_APP_KEY", "example-app"),
	SecretKey = Setting("PAYMENT_SERVICE_SECRET_KEY", "example-secret"),
	AuthenticationType = Setting("PAYMENT_SERVICE_AUTH_TYPE", "HMAC"),
	InstanceIdentifier = Setting("PAYMENT_SERVICE_INSTANCE", "example-instance"),
	EnvironmentName = "example",
};
// Without --verbose the client gets a null logger, and only the result lines below are printed.
var verbose = args.Contains("--verbose");
var client = new PaymentServiceClient(settings, verbose ? new ConsoleLogger() : null);

// Registers a new environment under EnvironmentName before any payment call.
var environment = client.AddEnvironment();
Console.WriteLine($"AddEnvironment: key {environment.Environment?.Key} '{environment.ErrorMessage}'");
// The key is written back onto the settings object the client was given. Each parameters object
// below also passes it explicitly. If AddEnvironment failed, Environment is null and the key stays
// null.
settings.EnvironmentKey = environment.Environment?.Key;

// The gateway and card tokens must name objects the service already knows. Every call below reuses
// them.
const string gateway = "gw-test-1";
const string card = "pm-visa-1111";
var authorize = client.Authorize(new AuthorizeSaleParameters { EnvironmentKey = settings.EnvironmentKey, GatewayToken = gateway, PaymentMethodToken = card, Amount = 1000, CurrencyCode = "EUR" });
Print("Authorize", authorize);
// Captures the authorized transaction for its full 1000. If Authorize returned no transaction, the
// token sent here is null.
Print("Capture", client.Capture(new CaptureCreditVoidParameters { TransactionToken = authorize.PaymentTransaction?.Token, Amount = 1000, CurrencyCode = "EUR" }));
var sale = client.Sale(new AuthorizeSaleParameters { EnvironmentKey = settings.EnvironmentKey, GatewayToken = gateway, PaymentMethodToken = card, Amount = 2500, CurrencyCode = "EUR" });
Print("Sale", sale);
// Credits 500 of the 2500 sale, a partial amount.
Print("Credit", client.Credit(new CaptureCreditVoidParameters { TransactionToken = sale.PaymentTransaction?.Token, Amount = 500, CurrencyCode = "EUR" }));
// Sends only the sale's token, with no amount or currency.
Print("Void", client.Void(new CaptureCreditVoidParameters { TransactionToken = sale.PaymentTransaction?.Token }));

var store = client.Store(new VaultParameters { GatewayToken = gateway, PaymentMethodToken = card, CurrencyCode = "EUR" });
Console.WriteLine($"Store: succeeded {store.VaultTransaction?.Succeeded}, third-party token {store.VaultTransaction?.PaymentMethod?.ThirdPartyToken} '{store.ErrorMessage}'");
// Retain sends only the card token, with no gateway or currency, unlike Store above.
var retain = client.Retain(new VaultParameters { PaymentMethodToken = card });
Console.WriteLine($"Retain: succeeded {retain.VaultTransaction?.Succeeded} '{retain.ErrorMessage}'");
Print("Verify", client.Verify(new VerifyParameters { EnvironmentKey = settings.EnvironmentKey, GatewayToken = gateway, PaymentMethodToken = card }));

var gatewayResponse = client.GetGateway(gateway);
Console.WriteLine($"GetGateway: {gatewayResponse.Gateway?.Name} ({gatewayResponse.Gateway?.GatewayType}, {gatewayResponse.Gateway?.Mode}) '{gatewayResponse.ErrorMessage}'");
// Reads the status of the sale itself, not of the credit or void that followed it.
var status = client.GetTransactionStatus(sale.PaymentTransaction?.Token);
Console.WriteLine($"GetTransactionStatus: {status.State}, {status.Amount} {status.CurrencyCode}, card {status.PaymentMethod?.Token} '{status.ErrorMessage}'");
var telemetry = client.GetTelemetryKey();
Console.WriteLine($"GetTelemetryKey: {telemetry.TelemetryKey} '{telemetry.ErrorMessage}'");

// The fallback applies only when the variable is not set at all. A variable set to an empty string
// is used as is.
static string Setting(string name, string fallback) => System.Environment.GetEnvironmentVariable(name) ?? fallback;

// The null-conditional reads let a failed response with no transaction still print, with empty
// fields beside its error message.
static void Print(string operation, Dalnonix.PaymentService.Client.Response.PaymentResponse response)
{
	var transaction = response.PaymentTransaction;
	Console.WriteLine($"{operation}: token {transaction?.Token}, succeeded {transaction?.Succeeded}, state {transaction?.State}, {transaction?.Amount} {transaction?.CurrencyCode} '{response.ErrorMessage}'");
}

/// <summary>
/// The setters let the program fill in EnvironmentKey after the client has been built.
/// </summary>
internal sealed class ExampleSettings : IPaymentServiceSettingsProvider
{
	public string PaymentServiceUrl { get; set; }
	public string AppKey { get; set; }
	public string SecretKey { get; set; }
	public string EnvironmentName { get; set; }
	public string EnvironmentKey { get; set; }
	public string InstanceIdentifier { get; set; }
	public string AuthenticationType { get; set; }
}

internal sealed class ConsoleLogger : IPaymentServiceLogger
{
	/// <summary>
	/// The indent sets log lines apart from the unindented result lines.
	/// </summary>
	public void LogInformation(string message) => Console.WriteLine("  info: " + message);

	public void LogError(string message, Exception exception) => Console.WriteLine("  error: " + message + " " + exception.Message);
}
