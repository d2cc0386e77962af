/*
 * SCA settings for authorize and sale. The string constructor wraps a scenario name in a
 * TestScenario, while the parameterless one leaves TestScenario null.
 */
namespace Dalnonix.PaymentService.Client.Request
{
	public class ScaAuthenticationParameters
	{
		public TestScenario TestScenario { get; set; }

		public ExemptionType? ExemptionType { get; set; }

		public AcquiringBankFraudRate? AcquiringBankFraudRate { get; set; }

		public ScaAuthenticationParameters()
		{
		}

		public ScaAuthenticationParameters( string scenario )
		{
			TestScenario = new TestScenario( scenario );
		}
	}

	public class TestScenario
	{
		public string Scenario { get; set; }

		/// <summary>
		/// TestScenario has no parameterless constructor, so it is always built with a scenario
		/// string.
		/// </summary>
		public TestScenario( string scenario )
		{
			Scenario = scenario;
		}
	}
}
