/*
 * Forwards function invocation and cancellation requests unchanged to the IFunctionExecutionServer
 * passed to the constructor. InvokeFunctionRequest is an explicit interface member, so it can be
 * called only through an IFunctionExecutionServer reference, while CancelRequest is public.
 * Disposing the proxy disposes the wrapped server if it implements IDisposable and then clears the
 * reference, after which forwarding calls meet a null field.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

namespace BrinoLin.Services.Implementation.Proxies.Application.UserInteraction.FunctionExecutionService
{
	/// <summary>
	/// Forwards function execution requests to the real server.
	/// </summary>
	public class FunctionExecutionServerProxy:ServiceBase, BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer
	{
		private BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer _realSubject;

		public FunctionExecutionServerProxy(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer realSubject)
		{
			// Rejecting a null server here lets every forwarding method call it unchecked.
			DbC.RequireParameterNotNull(this, realSubject);
			_realSubject=realSubject;
		}

		void BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer.InvokeFunctionRequest(int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters)
		{
			 _realSubject.InvokeFunctionRequest(requestId, functionIdentifier, parameters);
		}
        public void CancelRequest(int requestId, FunctionInstanceHandle functionHandle)
        {
            _realSubject.CancelRequest(requestId, functionHandle);
        }
        protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			if (disposing)
			{
				if (_realSubject != null && _realSubject is IDisposable)
					((IDisposable)_realSubject).Dispose();
				_realSubject=null;
			}
		}
	}
}
