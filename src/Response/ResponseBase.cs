/*
 * Base of every result the client returns. The client fills ErrorMessage, while Errors comes from
 * deserialization and defaults to empty.
 */
namespace Dalnonix.PaymentService.Client.Response
{
	public abstract class ResponseBase
	{
		public string ErrorMessage { get; set; } 

		public IEnumerable<Error> Errors { get; set; } = Enumerable.Empty<Error>();
	}

	public class TelemetryResponse : ResponseBase
	{
		public string TelemetryKey { get; set; }
	}
}
