/*
 * Pairs the AsyncResult of a finished asynchronous step with the exception handler collected while
 * the sequence continued. It forwards the result's code, parameters, id and conversions so callers
 * need not unwrap Result. Each forwarding member reads Result at call time, so assigning a new
 * Result changes what they return, and a null Result makes them throw.
 */
namespace BrinoLin.Infrastructure.AsynchronousExecution
{
    public sealed class ExecutionResult
    {
        /// <summary>
		/// List of exceptions which were encountered during the continuation of a previous execution.
		/// </summary>
		public readonly Implementation.SequenceExceptionsHandler UnhandledExceptions;
		/*---------------------------------------------------------------------------*/
        /// <summary>
        /// Result of the substance of business function of previous execution.
        /// </summary>
        public AsyncResult Result
        {
            get; set;
        }
		/// <summary>
		/// Internal, so only this assembly creates these; the handler and result are stored as
		/// given, without checks.
		/// </summary>
		internal ExecutionResult(Implementation.SequenceExceptionsHandler sequenceExceptionsHandler, AsyncResult result)
		{
			Result					 = result;
			UnhandledExceptions = sequenceExceptionsHandler;
		}
        /*---------------------------------------------------------------------------*/
        public BrinoLin.Infrastructure.Exceptions.CoDIAException ResponseCode
        {
            get { return Result.ResponseCode; }
        }
        public bool IsSuccessful()
        {
            return Result.IsSuccessful();
        }
        /*---------------------------------------------------------------------------*/
        public object[] ResponseParameters
        {
            get { return Result.ResponseParameters; }
        }
        public int ToInt32()
        {
            return Result.ToInt32();
        }
		/*---------------------------------------------------------------------------*/
        public object ToObject()
        {
            return Result.ToObject();
        }
        public bool ToBoolean()
        {
            return Result.ToBoolean();
        }
        public override string ToString()
        {
            return Result.ToString();
        }
        public int RequestIdentifier
        {
            get { return Result.RequestIdentifier; }
        }
        /*---------------------------------------------------------------------------*/
    }	
}
