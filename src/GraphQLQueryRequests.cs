/*
 * Pairs each query text with its variables to build requests ready to send. The anonymous objects
 * use lower camel case names that match the $ variables directly. No operation name is set, which
 * GraphQL allows because each query string holds a single operation.
 */
using GraphQL.Client.Http;

namespace Dalnonix.PaymentService.Client
{
    internal static class GraphQLQueryRequests
    {
        public static GraphQLHttpRequest GetGateway(string environmentKey, string gatewayToken)
        {
            return new GraphQLHttpRequest 
            { 
                Query = GraphQLQueries.GetGateway,
                Variables = 
                new 
                {
                    environmentKey,
                    gatewayToken,
                }
            };
        }

        public static GraphQLHttpRequest GetPaymentTransaction(string environmentKey, string transactionToken)
        {
            return new GraphQLHttpRequest 
            { 
                Query = GraphQLQueries.GetPaymentTransaction,
                Variables = 
                new 
                {
                    environmentKey,
                    transactionToken,
                }
            };
        }

        /// <summary>
        /// The telemetry query declares no variables, so Variables is left unset.
        /// </summary>
        public static GraphQLHttpRequest GetTelemetryKey()
        {
            return new GraphQLHttpRequest
            {
                Query = GraphQLQueries.GetTelemetryKey
            };
        }
    }
}
