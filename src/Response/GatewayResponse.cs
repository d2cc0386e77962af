/*
 * GetGateway returns this payload as deserialized, with Gateway at its top level; its strings
 * other than Description default to empty.
 */
namespace Dalnonix.PaymentService.Client.Response
{
	public class GatewayResponse : ResponseBase
	{
		public Gateway Gateway { get; set; }
	}

	public sealed class Gateway
	{
		public string Description { get; set; }

		public string Token { get; set; } = string.Empty;

		public string GatewayType { get; set; } = string.Empty;

		public string Name { get; set; } = string.Empty;

		public string Mode { get; set; } = string.Empty;
	}
}
