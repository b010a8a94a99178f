/*
 * Carries the two parameter objects of a prepare-to-release signal: a request with an invoke id
 * and a Windows Forms control, and a response saying whether the request was accepted. Each field
 * is set once in its constructor and only read afterwards.
 */
using System.Windows.Forms;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals
{
	public static class IDtmActiveXControlDataContainer
	{
		public static class PrepareToRelease
		{
			public class Request : SignalParameterBase
			{
				private readonly string _invokeId;
				private readonly Control _userControl;

				public Request(string invokeId, Control userControl)
				{
					_invokeId = invokeId;
					_userControl = userControl;
				}

				public string InvokeId
				{
					get { return _invokeId; }
				}

				public Control UserControl
				{
					get { return _userControl; }
				}
			};

			public class Response : SignalParameterBase
			{
				private readonly bool _acceptedRequest;

				public Response(bool acceptRequest)
				{
					_acceptedRequest = acceptRequest;
				}

				public bool AcceptedRequest
				{
					get { return _acceptedRequest; }
				}
			};
		};
	};
} // Namespace
