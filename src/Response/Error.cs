/*
 * One entry of a response's Errors list; CreateError joins these Message texts.
 */
namespace Dalnonix.PaymentService.Client.Response
{
	public class Error
	{
		public string Message { get; set; }
	}
}
