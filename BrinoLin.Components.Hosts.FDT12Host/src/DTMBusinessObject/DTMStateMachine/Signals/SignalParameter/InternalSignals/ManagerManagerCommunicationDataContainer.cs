using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals
{
    /// <summary>
    /// Provides SignalParameterClasses for the communication between the managers 
    /// </summary>
    public class ManagerManagerCommunicationDataContainer
    {
        /// <summary>
        /// Provides signal parameter for the FunctionManager
        /// </summary>
        public abstract class FunctionManager
        {
            /// <summary>
            /// Provides signal parameter for this FunctionManagerCall
            /// </summary>
            public abstract class GetDocumentation
            {
                /// <summary>
                /// Transfers the result of the GetDocumentationCall DTMCall.
                /// </summary>
                public class Response : AsyncResult
                {
                    /// <summary>
                    /// Set only in the constructor; the success or failure of the call is held by
                    /// the AsyncResult base.
                    /// </summary>
                    private string _Documentation;

                    /// <summary>
                    /// Initializes a new instance of the Response class.
                    /// </summary>
                    /// <param name="requestIdentifier">Unique identifier of the request</param>
                    /// <param name="result">Result data structure of the DTM call</param>
                    /// <param name="documentation">Documentation of the function</param>
                    public Response(Int32 requestIdentifier, CoDIAException result, string documentation)
                        : base(requestIdentifier, result)
                    {
                        // May be null, for example when the result reports a failure. This class
                        // does not enforce it either way.
                        _Documentation = documentation;
                    }

                    /// <summary>
                    /// Gets the documentation of the function
                    /// </summary>
                    public string Documentation
                    {
                        get { return _Documentation; }
                    }
                }
            }
        }
    }
}
