namespace BrinoLin.Components.DeviceApplicationServer.ApplicationServer.TimerManager
{
	using System;
	using System.Runtime.Serialization;
	using BrinoLin.Infrastructure.Exceptions;

	/// <summary>
	/// The timer manager answers a start-timer request with this exception when the timer task
	/// could not be set up.
	/// </summary>
	[Serializable]
	public class CannotStartTimerException : ApplicationServerException
	{
		public CannotStartTimerException(string message, Exception innerException) : base(message, innerException) {}
		protected CannotStartTimerException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
