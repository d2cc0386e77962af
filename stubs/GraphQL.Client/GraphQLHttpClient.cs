/*
 * Stand-in replacement for the GraphQL.Client packages, written for this project: a client that
 * POSTs each request as JSON to one endpoint through the HttpClient it is given, and throws
 * GraphQLHttpRequestException for a non-success HTTP status.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using GraphQL.Client.Abstractions;
using GraphQL.Client.Serializer.Newtonsoft;

namespace GraphQL.Client.Abstractions
{
	public interface IGraphQLClient
	{
		Task<GraphQLResponse<TResponse>> SendQueryAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken = default);

		Task<GraphQLResponse<TResponse>> SendMutationAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken = default);
	}
}

namespace GraphQL.Client.Http
{
	/// <summary>
	/// Empty in this stub; in GraphQL.Client this class also builds the HttpRequestMessage that the
	/// client sends.
	/// </summary>
	public class GraphQLHttpRequest : GraphQLRequest
	{
	}

	/// <summary>
	/// The HTTP status, response headers and body of a failed request.
	/// </summary>
	public class GraphQLHttpRequestException : Exception
	{
		public HttpStatusCode StatusCode { get; }

		public HttpResponseHeaders ResponseHeaders { get; }

		public string Content { get; }

		public GraphQLHttpRequestException(HttpStatusCode statusCode, HttpResponseHeaders responseHeaders, string content)
			: base($"The HTTP request failed with status code {statusCode}")
		{
			StatusCode = statusCode;
			ResponseHeaders = responseHeaders;
			Content = content;
		}
	}

	public class GraphQLHttpClient : IGraphQLClient
	{
		private readonly string _endPoint;
		private readonly NewtonsoftJsonSerializer _serializer;
		private readonly HttpClient _httpClient;

		public GraphQLHttpClient(string endPoint, NewtonsoftJsonSerializer serializer, HttpClient httpClient)
		{
			_endPoint = endPoint;
			_serializer = serializer;
			_httpClient = httpClient;
		}

		public Task<GraphQLResponse<TResponse>> SendQueryAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken = default)
		{
			return SendAsync<TResponse>(request, cancellationToken);
		}

		public Task<GraphQLResponse<TResponse>> SendMutationAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken = default)
		{
			return SendAsync<TResponse>(request, cancellationToken);
		}

		private async Task<GraphQLResponse<TResponse>> SendAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken)
		{
			using var content = new StringContent(_serializer.SerializeRequest(request), Encoding.UTF8, "application/json");
			using var response = await _httpClient.PostAsync(_endPoint, content, cancellationToken);
			var body = await response.Content.ReadAsStringAsync(cancellationToken);
			if (!response.IsSuccessStatusCode)
			{
				throw new GraphQLHttpRequestException(response.StatusCode, response.Headers, body);
			}
			return _serializer.DeserializeResponse<TResponse>(body);
		}
	}
}
