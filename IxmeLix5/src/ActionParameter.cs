using System;

namespace IxmeLix5
{
    /// <summary>
    /// State handed to an asynchronous action: the IAsyncResult the action completes and the invoke
    /// id of the call. The ActionParameterResultN classes add the typed call arguments.
    /// </summary>
    public class ActionParameter
    {
        public readonly IAsyncResult AsyncResult;
        public readonly string InvokeId;

        public ActionParameter(IAsyncResult asyncresult, string invokeid)
        {
            AsyncResult = asyncresult;
            InvokeId = invokeid;
        }
    }
}
