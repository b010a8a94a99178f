using System;
using System.Collections;
using PrireLin;


namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Extended instance of a Obtanor error frame.
	/// </summary>
	/// <revision>
	/// <list>
	/// <term>2005-12-19</term>
	/// <description>Initial creation of the obtanor error frame.</description>
	/// </list>
	/// <list>
	/// <term>2006-03-29</term>
	/// <description>Obtanor error response extene class created to describe obtanor error frames more specific.</description>
	/// </list>
	/// </revision>

	[System.Serializable]
	public class ObtanorErrorResponseExt : ObtanorErrorResponse
	{
		/// <summary>
		/// Different types of errors
		/// </summary>
		public enum ObtanorErrorType
		{
			/// <summary>
			/// Error states in the frame (error code 1 and 2)
			/// </summary>
			DeviceAnswer,
			/// <summary>
			/// Error states in transport protocol, flags &lt;&gt;0 (e.g. WD_MS1 to WD_MS4, RR, RS).
			/// </summary>
			TransportFailure,
			/// <summary>
			/// No answer from PLC.
			/// </summary>
			NoAnswer
		}
		
		/// <summary>
		/// Error type
		/// </summary>
		public readonly ObtanorErrorType ErrorType;


		/// <summary>
		/// Initializes a new instance of the ObtanorErrorResponseExt class.
		/// </summary>
		/// <param name="relatedRequest">Request telegram that caused this error.</param>
		/// <param name="errorType">The error type.</param>
		/// <param name="code1">code1</param>
		/// <param name="description">Optional error description.</param>
		public ObtanorErrorResponseExt(ObtanorRequest relatedRequest, ObtanorErrorType errorType, EObtanorErrorCode1 code1, string description) : 
			base(relatedRequest, 0x80, (byte)code1, 0, description)
		{
			// The decode byte is always 0x80 here and error code 2 is always 0; only code1 carries
			// the cause, and the base receives the request itself rather than its reference, slot
			// and index.
			ErrorType = errorType;
		}
		
		/// <summary>
		/// Initializes a new instance of the ObtanorErrorResponseExt class.
		/// </summary>
		/// <param name="relatedRequest">Request telegram that caused this error.</param>
		/// <param name="errorType">Type of the error.</param>
		/// <param name="decode">Error decode.</param>
		/// <param name="code1">Error code 1.</param>
		/// <param name="code2">Error code 2.</param>
		/// <param name="description">Optional error description.</param>
		public ObtanorErrorResponseExt(ObtanorRequest relatedRequest, ObtanorErrorType errorType, byte decode, byte code1, byte code2, string description) : 
			base(relatedRequest.Reference, relatedRequest.Slot, relatedRequest.Index, decode, code1, code2, description)
		{
			// Unlike the other constructor, this one reads Reference, Slot and Index from the
			// request, so a null request fails here before the base runs.
			ErrorType = errorType;
		}

		
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// The error code part is decoded from the decode byte and both codes, so the text
			// shows the decoded meaning alongside the raw error type.
			string result = base.ToString() + " ErrorType: " + ErrorType.ToString() + " ErrorCode: " + DecodeErrorCode(this.ErrorDecode, this.ErrorCode1, this.ErrorCode2);

			// An empty or null description adds nothing, so the text never ends with a bare label.
			if( !String.IsNullOrEmpty(this.Description) )
				result += " Description: " + this.Description; 

			return result;
		}


		/// <summary>
		/// Overridable. Adds arbitrary data of the entity to the given array list, required to calculate the hash code of the entity.
		/// </summary>
		/// <revision>
		/// <list>
		/// <term>2007-10-02</term>
		/// <description>Initial method implementation.</description>
		/// </list>
		/// </revision>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// Base fields go first so the hash data keeps the base order and only appends to it.
			base.OnGetHashData(customHashFields);

			customHashFields.Add(this.ErrorDecode);
			customHashFields.Add(this.ErrorCode1);
			customHashFields.Add(this.ErrorCode2);
			// Adding the error type means two responses with equal codes but a different type hash
			// differently.
			customHashFields.Add(this.ErrorType);
		}

	}
}
