/*
 * Stand-in replacement for the GraphQL.Client packages, written for this project: Newtonsoft.Json
 * with camel-case names, enums written by name and null values left out.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace GraphQL.Client.Serializer.Newtonsoft
{
	public class NewtonsoftJsonSerializer
	{
		private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new CamelCasePropertyNamesContractResolver(),
			NullValueHandling = NullValueHandling.Ignore,
			Converters = { new StringEnumConverter() }
		};

		/// <summary>
		/// The body of a GraphQL POST: {query, variables, operationName}.
		/// </summary>
		public string SerializeRequest(GraphQLRequest request)
		{
			return JsonConvert.SerializeObject(new { request.Query, request.Variables, request.OperationName }, Settings);
		}

		public GraphQLResponse<TResponse> DeserializeResponse<TResponse>(string json)
		{
			return JsonConvert.DeserializeObject<GraphQLResponse<TResponse>>(json, Settings);
		}
	}
}
