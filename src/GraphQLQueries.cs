/*
 * Holds the read-only query texts: a gateway looked up by environment key and gateway token, a
 * payment transaction by environment key and transaction token, and a telemetry key that takes no
 * variables. The request builders must supply variables whose names equal the $ names declared
 * here.
 */
namespace Dalnonix.PaymentService.Client
{
    internal class GraphQLQueries
    {
        public const string GetGateway = @"
query GetGateway(
  $environmentKey: String!, 
  $gatewayToken: String!
) {
    gateway(environmentKey: $environmentKey, gatewayToken: $gatewayToken) {
      token
      gatewayType
      name
      mode
      description
    }
}
";
        /// <summary>
        /// Reads a narrower transaction than the authorization mutation does; the payment method
        /// carries only its token and type.
        /// </summary>
        public const string GetPaymentTransaction = @"
query GetPaymentTransaction(
  $environmentKey: String!,
  $transactionToken: String!
) {
    paymentTransaction(environmentKey: $environmentKey, transactionToken: $transactionToken) {
      token
      succeeded
      state
      gatewayTransactionId
      message
      amount
      currencyCode
      paymentMethod {
        token
        paymentMethodType
      }
      gatewaySpecificResponseFields {
        gatewaySpecifics {
          gatewayName
          fields {
            name
            value
          }
        }
      }
    }
}
";
        public const string GetTelemetryKey = @"
query GetTelemetryKey {
  telemetryKey
}
";
    }
}
