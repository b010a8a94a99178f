using System;
using System.Globalization;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
	/// <summary>
	/// Access to the (business) result of an asynchronous Response
	/// is implemented via one of these classes.
	/// The derived classes allow to expose besser API to access the ResponseData.
	/// To avoid casting each DataAccess * Protocoll Business Result is embedded in a 
	/// derived class from this base class AsyncResult.
	/// </summary>
	public class AsyncResult 
	{
		/*---------------------------------------------------------------------------*/
        /// <summary>
        /// Indicates the success of the asynchronous operation. when non-zero, no other values of the result are filled
        /// </summary>
        public readonly CoDIAException ResponseCode;

		/*---------------------------------------------------------------------------*/
        /// <summary>
        /// Holds the Result of the asynchronous operation. Whether the single fields of the Result
        /// are valid depends on the value of ResultCode.
        /// </summary>
        private readonly object[] _ResponseData;

		/*---------------------------------------------------------------------------*/
        /// <summary>
        /// To hold relations between Response Results and Responses, we hold the RequestIdentifier to 
        /// refer transparently to the Responded mout.
        /// </summary>
        public readonly int RequestIdentifier;

        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncResult"/> class.
        /// this is a special ctor for the cae that no response data are needed nor given.
        /// </summary>
        /// <param name="requestIdentifier">The request identifier.</param>
        public AsyncResult(int requestIdentifier):this(requestIdentifier,null,null)
        {
        }
        /*---------------------------------------------------------------------------*/
		/// <summary>
		/// required standard constructor called by to signal failed
		/// execution of an ansynchronous call.
		/// </summary>
		public AsyncResult(int requestIdentifier,CoDIAException result, params object[] responseData)
		{
            // A null result code is turned into Success, so ResponseCode is never null and
            // IsSuccessful never dereferences null.
            if(result == null)
            {
                result  = CoDIAException.Success;
            }
            ResponseCode		= result;
            // Null response data becomes an empty array, so ResponseParameters and the length
            // checks below never see null.
            _ResponseData       = responseData?? new object[]{};
            RequestIdentifier   = requestIdentifier;
		}
		/*---------------------------------------------------------------------------*/

        public object[] ResponseParameters
        {
            // Returns the internal array itself, so callers can change its elements in place.
            get { return _ResponseData;}
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Gets the first response parameter, or null if there is none.
        /// </summary>
        protected object ResponseParameter
        {
            get
            {
                object result = null;
                
                // With no parameters this yields null, for example AsyncResult(5) gives null for
                // ToObject and "" for ToString.
                if (_ResponseData.Length > 0)
                {
                    result = _ResponseData[0];
                }
                return result;
            }
        }

        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// true if the response code signals success
        /// </summary>
        public bool IsSuccessful()
        {
            return ResponseCode.IsSuccess();
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// returns the ResponseParameter i.e. the first element of the ResponseParameters
        /// only
        /// </summary>
        public int ToInt32()
        {
            // Converting a null parameter gives 0, so a missing value cannot be told apart from a
            // real zero.
            return Convert.ToInt32(ResponseParameter,CultureInfo.InvariantCulture);
        }
        
		/*---------------------------------------------------------------------------*/
        public object ToObject()
        {
            return ResponseParameter;
        }
        public bool ToBoolean()
        {
            // As with ToInt32, a missing parameter converts to false rather than raising an error.
            return Convert.ToBoolean(ResponseParameter,CultureInfo.InvariantCulture);
        }
        /*---------------------------------------------------------------------------*/
        public override string ToString()
        {
            return Convert.ToString(ResponseParameter,CultureInfo.InvariantCulture);
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Check consistancy of responded parameters
        /// </summary>
        /// <param name="expectedCount">amount of parameters we expected</param>

        public void AssertResponseParameters(int expectedCount)
        {
            // Only the count is checked, not the types; AsyncResult(7, null, 1, 2) passes for 2
            // and fails for 1 or 3.
            if ( expectedCount != _ResponseData.Length)
            {
                DbC.Fail(this, "amount of " +
                    "ResponseData inconsistent: expected: " + expectedCount + " present: "+_ResponseData.Length
                    ,null);
            }
        }
        /*---------------------------------------------------------------------------*/
    }
}
