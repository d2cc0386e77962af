namespace Dalnonix.PaymentService.Client.Response
{
	/// <summary>
	/// AddEnvironmentResponse
	/// </summary>
	public class AddEnvironmentResponse
	{
		/// <summary>
		/// AddEnvironment
		/// </summary>
		public EnvironmentResponse AddEnvironment { get; set; }
	}

	/// <summary>
	/// EnvironmentResponse
	/// </summary>
	public class EnvironmentResponse : ResponseBase
	{
		/// <summary>
		/// Environment
		/// </summary>
		public Environment Environment { get; set; }
	}

	/// <summary>
	/// Environment
	/// </summary>
	public class Environment
	{
		/// <summary>
		/// Key
		/// </summary>
		public string Key { get; set; }

		/// <summary>
		/// SigningSecret
		/// </summary>
		public string SigningSecret { get; set; }

		/// <summary>
		/// AccessSecret
		/// </summary>
		public string AccessSecret { get; set; }
	}
}
