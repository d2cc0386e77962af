/*
 * Request-side PaymentMethod, separate from the response type; ApmTypes starts null.
 */
namespace Dalnonix.PaymentService.Client.Request
{
	public class PaymentMethod
	{
		public string PaymentMethodType { get; set; }

		public List<string> ApmTypes { get; set; }
	}
}
