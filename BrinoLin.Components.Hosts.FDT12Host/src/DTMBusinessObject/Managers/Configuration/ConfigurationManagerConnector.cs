namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration
{
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
	using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
	using BrinoLin.Infrastructure.AsynchronousExecution;
	using BrinoLin.Infrastructure.DesignByContract;

	/// <summary>
	/// Signal connector of the configuration manager.
	/// </summary>
	internal class ConfigurationManagerConnector: ISignalConnector
	{
		/// <summary>
		/// Pointer on state Machine.
		/// </summary>
		private readonly IManagerStateMachine _statemachine;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationManagerConnector"/> class.
		/// </summary>
		/// <param name="statemachine">The statemachine Manager.</param>
		internal ConfigurationManagerConnector(IManagerStateMachine statemachine)
		{
			_statemachine = statemachine;
		}

		#region ISignalConnector Members

		/// <summary>
		/// Execute the state machine signal.
		/// </summary>
		/// <param name="callIdentifier">The call identifier.</param>
		/// <param name="callRuntimeInformation">The call runtime information.</param>
		public void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			// callIdentifier is an int, so the null check on it can never fail; only the runtime
			// information check has an effect.
			DbC.RequireParameterNotNull(this, callIdentifier);
			DbC.RequireParameterNotNull(this, callRuntimeInformation);

			// The signal to dispatch comes from the runtime information, not from the call
			// identifier.
			_statemachine.SendAndExecute((int) callRuntimeInformation.DTMStateMachineSignal, callIdentifier, callRuntimeInformation);
		}
		#endregion
	}
}
