namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals
{
    /// <summary>
    /// Holds the signal parameters for the GetDocumentation exchange: the Request carries a
    /// function name and the Response carries the text.
    /// </summary>
    public static class IDtmDocumentationDataContainer
    {
        /// <summary>
        /// Gets the documentation of a function
        /// </summary>
        public static class GetDocumentation
        {

            /// <summary>
            /// Transfers the Parameter for the synchronous GetDocumentation call.
            /// </summary>
            public class Request : SignalParameterBase
            {
                private readonly string _functionCall;

                /// <summary>
                /// Initializes a new instance of the Request class.
                /// </summary>
                /// <param name="functionCall">Name of the function to get documentation</param>
                public Request(string functionCall)
                {
                    // No null check is made, so a null function name is passed through unchanged.
                    _functionCall = functionCall;
                }
                /// <summary>
                /// Gets the function of the requested information.
                /// </summary>
                public string FunctionCall
                {
                    get { return _functionCall; }
                }
            }

            /// <summary>
            /// Transfers the result of the synchronous GetDocumentation call.
            /// </summary>
            public class Response : SignalParameterBase
            {
                private readonly string _documentation;

                /// <summary>
                /// Initializes a new instance of the Response class.
                /// </summary>
                /// <param name="documentation">Documentation of the function</param>
                public Response(string documentation)
                {
                    // A null documentation string is stored as given.
                    _documentation = documentation;
                }
                /// <summary>
                /// Gets the documentation of the function
                /// </summary>
                public string Documentation
                {
                    get { return _documentation; }
                }
            }
        }
    }
}
