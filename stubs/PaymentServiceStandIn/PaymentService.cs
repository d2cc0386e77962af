/*
 * Stand-in for the payment service, written for this project; the real service is not available
 * here. A minimal ASP.NET Core app with one endpoint, POST /graphql, that checks the HMAC or OBO
 * signature sent by the client's ClientFactory, parses the query with GraphQL-Parser, answers the
 * operation's root field from in-memory state and returns only the fields the query selects.
 * Gateways, payment methods and the telemetry key come from seed.json; environments and
 * transactions live in memory for the life of the process.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using GraphQLParser;
using GraphQLParser.AST;

namespace PaymentServiceStandIn
{
	public static class StandInServer
	{
		public static void Main(string[] args)
		{
			Create(args).Run();
		}

		/// <summary>
		/// Builds the app from command-line and appsettings values: Urls, AppKey and SecretKey.
		/// </summary>
		public static WebApplication Create(string[] args)
		{
			var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
			var app = builder.Build();
			var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject();
			var service = new PaymentService(app.Configuration["AppKey"], app.Configuration["SecretKey"], seed);
			app.MapPost("/graphql", service.HandleAsync);
			return app;
		}
	}

	internal sealed class PaymentService
	{
		private readonly string _appKey;
		private readonly string _secretKey;
		private readonly string _telemetryKey;
		private readonly JsonObject _gateways;
		private readonly JsonObject _paymentMethods;
		private readonly JsonObject _environments = new JsonObject();
		private readonly JsonObject _transactions = new JsonObject();
		private readonly object _lock = new object();

		public PaymentService(string appKey, string secretKey, JsonObject seed)
		{
			_appKey = appKey;
			_secretKey = secretKey;
			_telemetryKey = (string)seed["telemetryKey"];
			_gateways = seed["gateways"].AsObject();
			_paymentMethods = seed["paymentMethods"].AsObject();
		}

		public async Task<IResult> HandleAsync(HttpRequest request)
		{
			var body = await new StreamReader(request.Body).ReadToEndAsync();
			if (!IsSigned(request.Headers, body))
			{
				return Results.Json(new JsonObject { ["errors"] = ToErrors(["Invalid request signature."]) }, statusCode: 401);
			}

			var json = JsonNode.Parse(body).AsObject();
			var variables = json["variables"] as JsonObject ?? new JsonObject();
			var operationName = (string)json["operationName"];
			var operation = Parser.Parse((string)json["query"]).Definitions.OfType<GraphQLOperationDefinition>()
				.First(o => operationName == null || o.Name?.StringValue == operationName);

			var missing = operation.Variables?.Items.FirstOrDefault(o => o.Type is GraphQLNonNullType && variables[o.Variable.Name.StringValue] == null);
			if (missing != null)
			{
				return Results.Json(new JsonObject { ["errors"] = ToErrors([$"Variable '${missing.Variable.Name.StringValue}' is required but was not provided."]) });
			}

			var field = (GraphQLField)operation.SelectionSet.Selections[0];
			var name = field.Name.StringValue;
			var graphQLErrors = new List<string>();
			JsonNode result;
			lock (_lock)
			{
				result = Resolve(name, variables, graphQLErrors);
			}

			var reply = new JsonObject { ["data"] = new JsonObject { [name] = Select(result, field.SelectionSet) } };
			if (graphQLErrors.Count > 0)
			{
				reply["errors"] = ToErrors(graphQLErrors);
			}
			return Results.Json(reply);
		}

		/// <summary>
		/// Checks "Authorization: {HMAC|OBO} {appKey}:{timestamp}:{signature}", where the signature
		/// is an HMAC-SHA256 with the secret key of "{timestamp}\n{body}", with the
		/// X-Instance-Identifier value inserted as a middle line for OBO.
		/// </summary>
		private bool IsSigned(IHeaderDictionary headers, string body)
		{
			var authorization = headers.Authorization.ToString().Split(' ', 2);
			var parts = authorization.Length == 2 ? authorization[1].Split(':') : [];
			string instance = headers["X-Instance-Identifier"];
			if (parts.Length != 3 || parts[0] != _appKey || (authorization[0] == "OBO" ? string.IsNullOrEmpty(instance) : authorization[0] != "HMAC"))
			{
				return false;
			}
			var message = parts[1] + "\n" + (authorization[0] == "OBO" ? instance + "\n" : string.Empty) + body;
			var expected = Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(_secretKey), Encoding.UTF8.GetBytes(message)));
			return CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(expected), Encoding.UTF8.GetBytes(parts[2]));
		}

		/// <summary>
		/// Answers one root field. Each token variable that is sent must name a known object; the
		/// ones that don't are listed in the payload's errors for a mutation, or as GraphQL errors
		/// for a query.
		/// </summary>
		private JsonNode Resolve(string name, JsonObject variables, List<string> graphQLErrors)
		{
			var errors = new List<string>();
			Find(_environments, variables, "environmentKey", errors);
			var gateway = Find(_gateways, variables, "gatewayToken", errors);
			var original = Find(_transactions, variables, "transactionToken", errors);
			var method = Find(_paymentMethods, variables, "paymentMethodToken", errors);

			switch (name)
			{
				case "telemetryKey":
					return JsonValue.Create(_telemetryKey);
				case "gateway":
				case "paymentTransaction":
					graphQLErrors.AddRange(errors);
					return errors.Count > 0 ? null : gateway ?? original;
			}
			if (errors.Count > 0)
			{
				return new JsonObject { ["errors"] = ToErrors(errors) };
			}

			switch (name)
			{
				case "addEnvironment":
					var environment = new JsonObject { ["key"] = NewToken(), ["name"] = (string)variables["name"], ["signingSecret"] = NewToken(), ["accessSecret"] = NewToken() };
					_environments[(string)environment["key"]] = environment;
					return new JsonObject { ["environment"] = environment.DeepClone(), ["errors"] = new JsonArray() };
				case "storePaymentMethod":
				case "retainPaymentMethod":
					if (name == "retainPaymentMethod")
					{
						Retain(method);
					}
					var stored = method.DeepClone();
					stored["thirdPartyToken"] = name == "storePaymentMethod" ? NewToken() : null;
					return new JsonObject
					{
						["vaultTransaction"] = new JsonObject
						{
							["token"] = NewToken(),
							["succeeded"] = true,
							["message"] = "Succeeded!",
							["gatewayType"] = (string)gateway?["gatewayType"],
							["paymentMethod"] = stored,
							["gatewaySpecificResponseFields"] = variables["gatewaySpecificFields"]?.DeepClone(),
						},
						["errors"] = new JsonArray()
					};
				case "authorize":
				case "purchase":
				case "verify":
				case "capture":
				case "credit":
				case "void":
					return new JsonObject { ["paymentTransaction"] = Transact(name, variables, original, method).DeepClone(), ["errors"] = new JsonArray() };
				default:
					graphQLErrors.Add($"Cannot query field '{name}'.");
					return null;
			}
		}

		/// <summary>
		/// Records a new transaction. Capture, credit and void act on the original transaction and
		/// take its payment method; void also takes its amount and currency. A capture or credit of
		/// more than the original amount fails.
		/// </summary>
		private JsonObject Transact(string name, JsonObject variables, JsonNode original, JsonNode method)
		{
			var amount = (int?)(variables["amount"] ?? original?["amount"]);
			var limit = (int?)original?["amount"];
			var succeeded = !(amount > limit);
			var message = succeeded ? "Succeeded!" : $"Amount {amount} exceeds the transaction's amount of {limit}.";
			var state = !succeeded ? "failed" : name == "authorize" ? "authorized" : "succeeded";
			if (succeeded && method != null && (bool?)variables["retainOnSuccess"] == true)
			{
				Retain(method);
			}

			var transaction = new JsonObject
			{
				["token"] = NewToken(),
				["gatewayTransactionId"] = NewToken(),
				["succeeded"] = succeeded,
				["state"] = state,
				["message"] = message,
				["amount"] = amount,
				["currencyCode"] = (string)(variables["currencyCode"] ?? original?["currencyCode"]),
				["response"] = new JsonObject { ["success"] = succeeded, ["message"] = message, ["status"] = state },
				["paymentMethod"] = (method ?? original?["paymentMethod"])?.DeepClone(),
				["gatewaySpecificResponseFields"] = variables["gatewaySpecificFields"]?.DeepClone(),
			};
			_transactions[(string)transaction["token"]] = transaction;
			return transaction;
		}

		private static void Retain(JsonNode method)
		{
			method["retained"] = true;
			method["storageState"] = "retained";
		}

		/// <summary>
		/// The object the token variable names, or null when it is not sent; an unknown token adds
		/// an error.
		/// </summary>
		private static JsonNode Find(JsonObject store, JsonObject variables, string variable, List<string> errors)
		{
			var token = (string)variables[variable];
			if (token == null)
			{
				return null;
			}
			if (!store.TryGetPropertyValue(token, out var found))
			{
				errors.Add($"Unknown {variable} '{token}'.");
			}
			return found;
		}

		/// <summary>
		/// Keeps the selected fields only. Every inline fragment applies, since each error here
		/// carries the message that all the error types select.
		/// </summary>
		private static JsonNode Select(JsonNode node, GraphQLSelectionSet selectionSet)
		{
			if (node == null || selectionSet == null)
			{
				return node?.DeepClone();
			}
			if (node is JsonArray array)
			{
				return new JsonArray(array.Select(o => Select(o, selectionSet)).ToArray());
			}
			var result = new JsonObject();
			SelectInto(result, node.AsObject(), selectionSet);
			return result;
		}

		private static void SelectInto(JsonObject result, JsonObject node, GraphQLSelectionSet selectionSet)
		{
			foreach (var selection in selectionSet.Selections)
			{
				if (selection is GraphQLField field)
				{
					result[field.Name.StringValue] = Select(node[field.Name.StringValue], field.SelectionSet);
				}
				else if (selection is GraphQLInlineFragment fragment)
				{
					SelectInto(result, node, fragment.SelectionSet);
				}
			}
		}

		private static JsonArray ToErrors(IEnumerable<string> messages)
		{
			return new JsonArray(messages.Select(o => (JsonNode)new JsonObject { ["message"] = o }).ToArray());
		}

		private static string NewToken()
		{
			return Guid.NewGuid().ToString("N");
		}
	}
}
