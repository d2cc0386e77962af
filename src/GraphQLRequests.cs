/*
 * Builds mutation requests by pairing each mutation text with a variables object and an operation
 * name equal to the name after the mutation keyword. Authorize, Sale and Verify send the caller's
 * parameter object whole. Capture, Credit, Void, Retain and Store instead copy chosen properties
 * into an anonymous object together with a separately passed environment key. AddEnvironment alone
 * builds an HTTP request and sets no operation name.
 */
using GraphQL;
using GraphQL.Client.Http;
using Dalnonix.PaymentService.Client.Request;

namespace Dalnonix.PaymentService.Client
{
    internal static class GraphQLRequests
    {
        public static GraphQLHttpRequest AddEnvironment(string environmentName)
        {
            return new GraphQLHttpRequest
            { 
                Query = GraphQLMutations.AddEnvironment,
                Variables =
                new
                {
                    name = environmentName
                }
            };
        }

        /// <summary>
        /// The parameter object is serialized whole as the variables, so its property names must
        /// end up matching the authorization mutation's $ names.
        /// </summary>
        public static GraphQLRequest Authorize(AuthorizeSaleParameters authorizeSaleVariables)
        {
            return new GraphQLRequest{ 
            Query = GraphQLMutations.Authorization,
            Variables = authorizeSaleVariables,
            OperationName = "Authorization"
        };
        }

        /// <summary>
        /// Uses the same parameter type and variables as Authorize; only the text and the operation
        /// name differ. "Sale" matches the name produced by the replacement in the mutation text.
        /// </summary>
        public static GraphQLRequest Sale(AuthorizeSaleParameters authorizeSaleVariables)
        {
            return new GraphQLRequest { 
                Query = GraphQLMutations.Sale,
                Variables = authorizeSaleVariables,
                OperationName = "Sale"
        };
        }

        /// <summary>
        /// These properties are written in Pascal case. They reach $environmentKey,
        /// $transactionToken, $currencyCode and $amount only if the serializer camel-cases property
        /// names. A null currency code breaks the non-null declaration.
        /// </summary>
        public static GraphQLRequest Capture(string environmentKey, CaptureCreditVoidParameters parameter)
        {
            return new GraphQLRequest 
            { 
                Query = GraphQLMutations.Capture,
                Variables = new 
                {
                    EnvironmentKey = environmentKey,
                    parameter.TransactionToken,
                    parameter.CurrencyCode,
                    parameter.Amount,
                },
                OperationName = "Capture"
            };
        }

        public static GraphQLRequest Credit(string environmentKey, CaptureCreditVoidParameters parameter)
        {
            return new GraphQLRequest
            { 
                Query = GraphQLMutations.Credit,
                Variables = new 
                {
                    EnvironmentKey = environmentKey,
                    parameter.TransactionToken,
                    parameter.CurrencyCode,
                    parameter.Amount,
                },
                OperationName = "Credit"
            };
        }

        /// <summary>
        /// Only the transaction token is taken from the parameter; any amount or currency it
        /// carries is not sent, since void declares neither.
        /// </summary>
        public static GraphQLRequest Void(string environmentKey, CaptureCreditVoidParameters parameter)
        {
            return new GraphQLRequest
            {
                Query = GraphQLMutations.Void,
                Variables = new
                {
                    EnvironmentKey = environmentKey,
                    parameter.TransactionToken,
                },
                OperationName = "Void"
            };
        }

        /// <summary>
        /// Only the payment method token is taken from the vault parameters.
        /// </summary>
        public static GraphQLRequest Retain(string environmentKey, VaultParameters parameter)
        {
            return new GraphQLRequest
            {
                Query = GraphQLMutations.Retain,
                Variables = new
                {
                    EnvironmentKey = environmentKey,
                    parameter.PaymentMethodToken,
                },
                OperationName = "Retain"
            };
        }

        /// <summary>
        /// Gateway-specific fields and billing address may be null, because the store mutation
        /// declares them optional; the other three values must be set.
        /// </summary>
        public static GraphQLRequest Store(string environmentKey, VaultParameters parameter)
        {
            return new GraphQLRequest
            {
                Query = GraphQLMutations.Store,
                Variables = new
                {
                    EnvironmentKey = environmentKey,
                    parameter.GatewayToken,
                    parameter.CurrencyCode,
                    parameter.PaymentMethodToken,
                    parameter.GatewaySpecificFields,
                    parameter.BillingAddress
                },
                OperationName = "Store"
            };
        }

        /// <summary>
        /// Like Authorize, this sends the parameter object whole, so its serialized names must
        /// match the verify mutation's $ variables.
        /// </summary>
        public static GraphQLRequest Verify(VerifyParameters verifyParameters)
        {
            return new GraphQLRequest 
            { 
                Query = GraphQLMutations.Verify,
                Variables = verifyParameters,
                OperationName = "Verify"
            };
        }
    }
}
