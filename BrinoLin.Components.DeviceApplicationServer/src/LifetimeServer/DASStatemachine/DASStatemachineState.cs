namespace BrinoLin.Components.DeviceApplicationServer.LifetimeServer.DASStatemachine
{
	/// <summary>
	/// The states of the DAS state machine under the names the service manager asks for: Active
	/// while the application's services run, Deactivated while the application is released.
	/// </summary>
	public struct DASStatemachineState
	{
		public const int Active = CAbstractDASStatemachine.StateId.ApplicationServices;
		public const int Deactivated = CAbstractDASStatemachine.StateId.ReleaseApplication;
	}
}
