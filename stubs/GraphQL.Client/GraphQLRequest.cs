/*
 * Stand-in replacement for the GraphQL.Client packages, written for this project: the request,
 * response and error types, with only the members the client library uses.
 */
namespace GraphQL
{
	/// <summary>
	/// One GraphQL operation: its text, its variables object and the name of the operation to run.
	/// </summary>
	public class GraphQLRequest
	{
		public string Query { get; set; }

		public object Variables { get; set; }

		public string OperationName { get; set; }
	}

	/// <summary>
	/// The "data" and "errors" members of a GraphQL reply.
	/// </summary>
	public class GraphQLResponse<T>
	{
		public T Data { get; set; }

		public GraphQLError[] Errors { get; set; }
	}

	public class GraphQLError
	{
		public string Message { get; set; }
	}
}
