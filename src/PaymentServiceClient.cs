/*
 * Sends payment mutations and queries over one GraphQL HTTP client and turns each reply into a
 * result object whose ErrorMessage merges every error source. The constructor builds that client
 * once, choosing HMAC or OBO authentication from the settings, and throws if required settings are
 * missing. Each public operation builds a request, then goes through ExecuteRequest or
 * ExecuteQueryRequest. Those block on the async send, log through the optional logger and unwrap
 * the payload with a selector lambda. HTTP failures reported by GraphQL.Client are rethrown as
 * PaymentServiceRequestException.
 */
using GraphQL;
using GraphQL.Client.Abstractions;
using GraphQL.Client.Http;
using GraphQL.Client.Serializer.Newtonsoft;
using Newtonsoft.Json;
using Dalnonix.PaymentService.Client.Authentication;
using Dalnonix.PaymentService.Client.Request;
using Dalnonix.PaymentService.Client.Response;
using Environment = Dalnonix.PaymentService.Client.Response.Environment;

namespace Dalnonix.PaymentService.Client
{
	/// <summary>
	/// PaymentServiceClient
	/// </summary>
	public class PaymentServiceClient : IPaymentServiceClient
	{
		/// <summary>
		/// Built once in the constructor and shared by every call, so all requests use the same URL
		/// and authentication.
		/// </summary>
		private readonly IGraphQLClient _graphQLClient;
		/// <summary>
		/// EnvironmentKey and EnvironmentName are read from it at each call, while the URL and
		/// authentication are fixed when the client is built.
		/// </summary>
		private readonly IPaymentServiceSettingsProvider _settings;
		/// <summary>
		/// May be null, and each log helper then returns at once.
		/// </summary>
		private readonly IPaymentServiceLogger _logger;

		/// <summary>
		/// Client Constructor
		/// </summary>
		public PaymentServiceClient(IPaymentServiceSettingsProvider settings, IPaymentServiceLogger logger = null)
		{
			_settings = settings;
			_logger = logger;
			// Construction throws InvalidOperationException for an unsupported authentication type
			// or missing settings, so misconfiguration surfaces here rather than on the first
			// call.
			_graphQLClient = CreateGraphQLClient(_settings);
		}

		/// <summary>
		/// Sends EnvironmentName rather than EnvironmentKey, which the key-based operations use.
		/// </summary>
		public EnvironmentResponse AddEnvironment()
		{
			return ExecuteRequest(GraphQLRequests.AddEnvironment(_settings.EnvironmentName), (AddEnvironmentResponse o) => o.AddEnvironment);
		}

		/// <summary>
		/// Authorize
		/// </summary>
		public PaymentResponse Authorize(AuthorizeSaleParameters parameter)
		{
			// Authorize and Sale take no key from settings; the environment key travels inside the
			// parameters object.
			return ExecuteRequest(GraphQLRequests.Authorize(parameter), (AuthorizeResponse o) => o.Authorize);
		}

		/// <summary>
		/// Sale
		/// </summary>
		public PaymentResponse Sale(AuthorizeSaleParameters parameter)
		{
			return ExecuteRequest(GraphQLRequests.Sale(parameter), (PurchaseResponse o) => o.Purchase);
		}

		/// <summary>
		/// Capture
		/// </summary>
		public PaymentResponse Capture(CaptureCreditVoidParameters parameter)
		{
			// Capture, Credit and Void share one parameter type and take the environment key from
			// settings.
			return ExecuteRequest(GraphQLRequests.Capture(_settings.EnvironmentKey, parameter), (CaptureResponse o) => o.Capture);
		}

		/// <summary>
		/// Credit
		/// </summary>
		public PaymentResponse Credit(CaptureCreditVoidParameters parameter)
		{
			return ExecuteRequest(GraphQLRequests.Credit(_settings.EnvironmentKey, parameter), (CreditResponse o) => o.Credit);
		}

		/// <summary>
		/// Void
		/// </summary>
		public PaymentResponse Void(CaptureCreditVoidParameters parameter)
		{
			return ExecuteRequest(GraphQLRequests.Void(_settings.EnvironmentKey, parameter), (VoidResponse o) => o.Void);
		}

		/// <summary>
		/// Retain
		/// </summary>
		public VaultResponse Retain(VaultParameters parameter)
		{
			return ExecuteRequest(GraphQLRequests.Retain(_settings.EnvironmentKey, parameter), (RetainResponse o) => o.RetainPaymentMethod);
		}

		/// <summary>
		/// Store
		/// </summary>
		public VaultResponse Store(VaultParameters parameter)
		{
			return ExecuteRequest(GraphQLRequests.Store(_settings.EnvironmentKey, parameter), (StoreResponse o) => o.StorePaymentMethod);
		}

		/// <summary>
		/// Verify
		/// </summary>
		public PaymentResponse Verify(VerifyParameters parameter)
		{
			return ExecuteRequest(GraphQLRequests.Verify(parameter), (VerifyResponse o) => o.Verify);
		}

		/// <summary>
		/// Query to retrieve the gateway and payment method types.
		/// </summary>
		public GatewayResponse GetGateway(string gatewayToken)
		{
			// The query payload is itself the result, so the selector returns it unchanged, and
			// its deserialized ErrorMessage becomes the message prefix in ExecuteQueryRequest.
			return ExecuteQueryRequest(GraphQLQueryRequests.GetGateway(_settings.EnvironmentKey, gatewayToken), (GatewayResponse o) => o);
		}

		/// <summary>
		/// Query to get transaction status
		/// </summary>
		public TransactionStatusResponse GetTransactionStatus(string transactionToken)
		{
			// The status sits under PaymentTransaction in the payload and is unwrapped here.
			return ExecuteQueryRequest(GraphQLQueryRequests.GetPaymentTransaction(_settings.EnvironmentKey, transactionToken), (GetPaymentTransactionQueryResponse o) => o.PaymentTransaction);
		}

		/// <summary>
		/// Query to get the PaymentService Telemetry Instrumentation Key
		/// </summary>
		public TelemetryResponse GetTelemetryKey()
		{
			return ExecuteQueryRequest(GraphQLQueryRequests.GetTelemetryKey(), (TelemetryResponse o) => o);
		}

		/// <summary>
		/// When Data is null or the selector yields null, a new empty TResponse is returned, so
		/// callers never get null. In that case Errors is empty and ErrorMessage holds only GraphQL
		/// errors. The prefix is the transaction message for PaymentResponse or the vault message
		/// for VaultResponse; EnvironmentResponse has neither, so its prefix is empty. A message on
		/// a successful transaction also lands in ErrorMessage, so check Succeeded as well.
		/// </summary>
		private TResponse ExecuteRequest<TGraphQLResponse, TResponse>(GraphQLRequest request, Func<TGraphQLResponse, TResponse> getResponse)
			where TResponse : ResponseBase, new()
		{
			// Execute the request
			var graphQlResponse = CallSendMutation<TGraphQLResponse>(request);

			// If the request was successful, Get the response object from the mapping function
			var response = (graphQlResponse.Data != null ? getResponse.Invoke(graphQlResponse.Data) : null)
						   ?? new TResponse();

			// Read the transaction message, if any
			var errorMessage = (response as PaymentResponse)?.PaymentTransaction?.Message
							   ?? (response as VaultResponse)?.VaultTransaction?.Message
							   ?? string.Empty;

			// Collect the errors
			response.ErrorMessage = CreateError(errorMessage, response.Errors, graphQlResponse.Errors);

			return response;
		}

		/// <summary>
		/// Works like ExecuteRequest but sends a query. Only GatewayResponse contributes a prefix,
		/// and its deserialized ErrorMessage is then overwritten by the combined string.
		/// </summary>
		private TResponse ExecuteQueryRequest<TGraphQLResponse, TResponse>(GraphQLRequest request, Func<TGraphQLResponse, TResponse> getResponse)
			where TResponse : ResponseBase, new()
		{
			// Execute the request
			var graphQlResponse = CallSendQuery<TGraphQLResponse>(request);

			// If the request was successful, Get the response object from the mapping function
			var response = (graphQlResponse.Data != null ? getResponse.Invoke(graphQlResponse.Data) : null)
						   ?? new TResponse();

			// Read the gateway error message, if any
			var errorMessage = (response as GatewayResponse)?.ErrorMessage ?? string.Empty;

			// Collect the errors
			response.ErrorMessage = CreateError(errorMessage, response.Errors, graphQlResponse.Errors);

			return response;
		}

		/// <summary>
		/// Runs the async send on the thread pool and blocks until it ends, keeping the public API
		/// synchronous. GetResult rethrows the original exception, not an AggregateException.
		/// </summary>
		private GraphQLResponse<TGraphQLResponse> CallSendMutation<TGraphQLResponse>(GraphQLRequest request)
		{
			try
			{
				LogRequest(request, "mutation");

				var response = Task
							   .Run(async () => await _graphQLClient.SendMutationAsync<TGraphQLResponse>(request))
							   .GetAwaiter()
							   .GetResult();

				LogResponse(response, "mutation");

				return response;
			}
			catch (GraphQLHttpRequestException ex)
			{
				// Only GraphQLHttpRequestException is logged and wrapped; any other exception
				// propagates unchanged and unlogged.
				LogRequestError(request, "mutation", ex);
				throw new PaymentServiceRequestException(ex);
			}
		}

		/// <summary>
		/// Query counterpart of CallSendMutation, with the same blocking, logging and wrapping.
		/// </summary>
		private GraphQLResponse<TGraphQLResponse> CallSendQuery<TGraphQLResponse>(GraphQLRequest request)
		{
			try
			{
				LogRequest(request, "query");

				var response = Task
							   .Run(async () => await _graphQLClient.SendQueryAsync<TGraphQLResponse>(request))
							   .GetAwaiter()
							   .GetResult();

				LogResponse(response, "query");

				return response;
			}
			catch (GraphQLHttpRequestException ex)
			{
				LogRequestError(request, "query", ex);
				throw new PaymentServiceRequestException(ex);
			}
		}

		/// <summary>
		/// The three parts are concatenated with no separator, and null lists count as empty. For
		/// example, message "Declined", errors "A" and "B" and no GraphQL errors give "DeclinedA
		/// B".
		/// </summary>
		private static string CreateError(string message, IEnumerable<Error> errors, IEnumerable<GraphQLError> graphQLErrors)
		{
			// Errors can come from the following places:
			// 1. API request rejected (Bad ApiKey, Expired ApiKey, etc)
			// 2. Payment Failure (Declined, 3DS, etc)
			// 3. GraphQL Error (Validation, etc)

			message ??= string.Empty;

			// Conjoin all errors together
			return message
				   + string.Join(" ", errors?.Select(o => o.Message) ?? Enumerable.Empty<string>()).Trim()
				   + string.Join(" ", graphQLErrors?.Select(o => o.Message) ?? Enumerable.Empty<string>()).Trim();
		}

		private void LogRequest(GraphQLRequest request, string requestType)
		{
			if (_logger == null) return;

			// Variables are serialized to JSON, or written as "None" when absent.
			var variables = request.Variables != null ? JsonConvert.SerializeObject(request.Variables) : "None";
			_logger.LogInformation($"Sending GraphQL {requestType}. Query: {request.Query}, Variables: {variables}");
		}

		private void LogResponse<TGraphQLResponse>(GraphQLResponse<TGraphQLResponse> response, string requestType)
		{
			if (_logger == null) return;

			// AddEnvironment data is replaced by "Redacted" because it carries the environment's
			// SigningSecret and AccessSecret; other data is serialized in full.
			var data = response.Data is AddEnvironmentResponse ? "Redacted" : response.Data != null ? JsonConvert.SerializeObject(response.Data) : "None";
			// GraphQL error messages are joined with "; ".
			var errors = response.Errors != null ? string.Join("; ", response.Errors.Select(e => e.Message)) : "None";
			_logger.LogInformation($"Received GraphQL {requestType} response. Data: {data}, Errors: {errors}");
		}

		private void LogRequestError(GraphQLRequest request, string requestType, Exception ex)
		{
			if (_logger == null) return;

			var variables = request.Variables != null ? JsonConvert.SerializeObject(request.Variables) : "None";
			// The exception goes to the logger here, and the caller then rethrows it wrapped.
			_logger.LogError($"GraphQL {requestType} request failed. Query: {request.Query}, Variables: {variables}", ex);
		}

		/// <summary>
		/// CreateGraphQLClient
		/// </summary>
		/// <param name="settings">Payment Service Settings</param>
		/// <exception cref="InvalidOperationException">Invalid configuration</exception>
		/// <returns>An instance of the client</returns>
		private static GraphQLHttpClient CreateGraphQLClient(IPaymentServiceSettingsProvider settings)
		{
			// The value is trimmed and upper-cased, so " hmac " selects HMAC; any other value,
			// including empty, throws.
			return settings.AuthenticationType.ToUpperInvariant().Trim() switch
			{
				"HMAC" => CreateGraphQLClientHmac(settings),
				"OBO" => CreateGraphQLClientObo(settings),
				_ => throw new InvalidOperationException("Unsupported Payment Service authentication type: '" + settings.AuthenticationType + "'"),
			};
		}

		private static string GetGraphQLUrl(IPaymentServiceSettingsProvider settings)
		{
			var uri = settings.PaymentServiceUrl;
			// Adds a slash only if one is missing, so bases ending in "/api" and "/api/" both
			// yield "/api/graphql".
			if (!uri.EndsWith("/", StringComparison.Ordinal))
			{
				uri += "/";
			}
			return uri + "graphql";
		}

		private static GraphQLHttpClient CreateGraphQLClientHmac(IPaymentServiceSettingsProvider settings)
		{
			// HMAC needs only the four values IsEnabled checks. The message lists the current
			// values but shows the secret key only as whether it is blank.
			if (!settings.IsEnabled())
			{
				throw new InvalidOperationException($"Payment Service is not enabled, required application settings: Payment Service Url - '{settings.PaymentServiceUrl}', App Key - '{settings.AppKey}', Environment Name - '{settings.EnvironmentName}', Secret Key (is empty) - '{string.IsNullOrWhiteSpace(settings.SecretKey)}'");
			}

			var httpClient = ClientFactory.CreateHmacClient(settings);

			return new GraphQLHttpClient(GetGraphQLUrl(settings), new NewtonsoftJsonSerializer(), httpClient);
		}

		private static GraphQLHttpClient CreateGraphQLClientObo(IPaymentServiceSettingsProvider settings)
		{
			// OBO also requires InstanceIdentifier to be non-blank.
			if (!settings.IsEnabled() || string.IsNullOrWhiteSpace(settings.InstanceIdentifier))
			{
				throw new InvalidOperationException($"Payment Service is not enabled, required application settings: Payment Service Url - '{settings.PaymentServiceUrl}', Instance Identifier - '{settings.InstanceIdentifier}', Product App Key - '{settings.AppKey}', Environment Name - '{settings.EnvironmentName}', Secret Key (is empty) - '{string.IsNullOrWhiteSpace(settings.SecretKey)}'");
			}

			// Builds the same URL that GetGraphQLUrl returns.
			var uri = settings.PaymentServiceUrl;
			if (!uri.EndsWith("/", StringComparison.Ordinal))
			{
				uri += "/";
			}

			uri += "graphql";

			var httpClient = ClientFactory.CreateOboClient(settings);

			return new GraphQLHttpClient(uri, new NewtonsoftJsonSerializer(), httpClient);
		}
	}

	/// <summary>
	/// Copies the HTTP status, response headers and body from the GraphQL.Client exception into its
	/// own properties and keeps that exception as InnerException.
	/// </summary>
	public class PaymentServiceRequestException : Exception
	{
		public System.Net.HttpStatusCode StatusCode { get; }
		public System.Net.Http.Headers.HttpResponseHeaders ResponseHeaders { get; }
		public string Content { get; }

		/// <summary>
		/// Internal, so only this library creates it; the message is taken from the wrapped
		/// exception.
		/// </summary>
		internal PaymentServiceRequestException(GraphQLHttpRequestException exception) : base(exception.Message, exception)
		{
			StatusCode = exception.StatusCode;
			ResponseHeaders = exception.ResponseHeaders;
			Content = exception.Content;
		}
	}
}
