/*
 * Holds the parameter types passed with the OnPreparedToRelease signal: a request carrying a DTM
 * reference and an error flag, and an empty response.
 */
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals
{
	public static class IDtmEvents
	{
		#region OnPreparedToRelease

		public static class OnPreparedToRelease
		{
			public class Request : SignalParameterBase
			{
				public readonly DtmReference DtmReference;
				public readonly bool IsErrorCase;

				public Request(DtmReference dtmReference, bool isErrorCase)
				{
					DtmReference = dtmReference;
					IsErrorCase = isErrorCase;
				}
			}

			/// <summary>
			/// Carries no data; only the type itself marks the reply.
			/// </summary>
			public class Response : SignalParameterBase
			{
				public Response()
				{
				}
			}
		}
		#endregion
    }
}
