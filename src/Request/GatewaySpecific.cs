/*
 * Carries gateway-specific pass-through data. GatewaySpecificFields lists GatewaySpecific entries,
 * each naming a gateway and its name/value fields. The same type is sent in requests and read back
 * from payment, vault and status results.
 */
namespace Dalnonix.PaymentService.Client.Request
{
	/// <summary>
	/// GatewaySpecific is used to redirect data to a single gateway.
	/// </summary>
	public class GatewaySpecific
	{
		/// <summary>
		/// List of gateway specific fields.
		/// </summary>
		public List<GatewaySpecificField> Fields { get; set; } = new List<GatewaySpecificField>();

		/// <summary>
		/// The Name of the gateway processor used in the transactions.
		/// </summary>
		public string GatewayName { get; set; } = string.Empty;
	}

	/// <summary>
	/// GatewaySpecificField contains data that is pass-through to the gateway.
	/// </summary>
	public class GatewaySpecificField
	{
		/// <summary>
		/// The name of the field.
		/// </summary>
		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// The value of the field to send to the gateway.
		/// </summary>
		public string Value { get; set; } = string.Empty;
	}

	/// <summary>
	/// The list starts empty rather than null, so entries can be added without a null check.
	/// </summary>
	public class GatewaySpecificFields
	{
		/// <summary>
		/// List of Gateway Specific Fields by configured gateway.
		/// </summary>
		public List<GatewaySpecific> GatewaySpecifics { get; set; } = new List<GatewaySpecific>();
	}
}
