using System;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// The ObtanorErrorResponse class covers the basic information as well as obtanor specific error codes.
	/// </summary>
	[Serializable]
	public class ObtanorErrorResponse : ObtanorResponse
	{
		/// <summary>
		/// Obtanor First Error Code
		/// </summary>
		public enum EObtanorErrorCode1 : byte
		{
			#region Application
			/// <summary>
			/// Basic value
			/// </summary>
			Application_ReadError = 0xA0,
			/// <summary>
			/// Basic value for writing detected application error
			/// </summary>
			Application_WriteError = 0xA1,
			/// <summary>
			/// Basic value for no communication between remote application and local user is possible
			/// </summary>
			Application_ModuleFailure = 0xA2,
			/// <summary>
			/// Basic value for incorrect implementation of functoins and services.
			/// </summary>
			Application_VersionConflict = 0xA3,
			/// <summary>
			/// Basic value for a service or function is not supported.
			/// </summary>
			Application_FeatureNotSupported = 0xA9,
			#endregion Application

			#region Access
			/// <summary>
			/// Basic value for the slot or index used in the service primitive or in the variable name is invalid.
			/// </summary>
			Access_InvalidIndex = 0xB0,
			/// <summary>
			/// Basic value for the service primitive used has been aborted locally due to a wrong length of the received service primitve.
			/// </summary>
			Access_WriteLength = 0xB1,
			/// <summary>
			/// Basic value for the the service primitive used has been aborted due to an invalid interface
			/// </summary>
			Access_InvalidSlot = 0xB2,
			#endregion Access

			#region Resource
			/// <summary>
			/// Basic value for the service is rejected due to the fact that the access attributes are not set defrom reading.
			/// </summary>
			Resource_ReadConstraintConflict = 0xC0,
			/// <summary>
			/// Basic value for the service is rejected due to the fact that the access parameters are not set defrom writing.
			/// </summary>
			Resource_WriteConstraintConflict = 0xC1,
			/// <summary>
			/// Basic value of a resource conflicts
			/// </summary>
			Resource_ResourceBusy = 0xC2,
			/// <summary>
			/// Basic value resource unavailable
			/// </summary>
			Resource_ResourceUnavailable = 0xC3,
			/// <summary>
			/// Basic value for the implemenation standard used between communication partners has cause conflicting decisions
			/// </summary>
			Resource_VersionConflict = 0xC8,
			#endregion Resource

			// The callers name these codes without their group as well.
			ReadError = Application_ReadError,
			WriteError = Application_WriteError,
			ResourceUnavailable = Resource_ResourceUnavailable,
			// An error of the communication path itself (DPV1 error class 13, user specific), not one the device answered.
			ImplementationSpecific = 0xD0,
			// The FDT Obtanor adapter's name for such an error (no or unreadable reply document).
			FUNC_FAIL = ImplementationSpecific
		}

		#region ErrorDecode
		/// <summary>
		/// Obtanor Error Codes
		/// </summary>
		public enum EObtanorErrorDecode : byte
		{
			/// <summary>
			/// DPV1
			/// </summary>
			DPV1 = 0x80,
			/// <summary>
			/// FMS
			/// </summary>
			FMS = 0xFE,
			/// <summary>
			/// HART
			/// </summary>
			HART = 0xFF
		}
		#endregion ErrorDecode

		/// <summary>
		/// Contains the error code 
		/// </summary>
		public readonly byte ErrorDecode;

		/// <summary>
		/// Contains the error code 
		/// </summary>
		public readonly byte ErrorCode1;

		/// <summary>
		/// Contains the error code
		/// </summary>
		public readonly byte ErrorCode2;

		/// <summary>
		/// Error description, human readable if this version used or additional information
		/// </summary>
		public readonly string Description;

		/// <summary>
		/// Initializes an instance with all data members set to values based on given data.
		/// </summary>
		/// <param name="relatedRequest">Request that was executed and got error response</param>
		/// <param name="code1">Enumeration instance for DPV1 error codes</param>
		/// <param name="description">Error findings</param>
		public ObtanorErrorResponse(ObtanorRequest relatedRequest, EObtanorErrorCode1 code1, string description)
			:this(relatedRequest, (byte)EObtanorErrorDecode.DPV1, (byte)code1, 0, description)
		{}

		/// <summary>
		/// Initializes an instance with all data members set to values based on given data.
		/// </summary>
		/// <param name="relatedRequest">Request that was executed and got error response</param>
		/// <param name="decode">Decode byte</param>
		/// <param name="code1">Error code number 1</param>
		/// <param name="code2">Error code number 2</param>
		/// <param name="description">Error findings</param>
		public ObtanorErrorResponse(ObtanorRequest relatedRequest, byte decode, byte code1, byte code2, string description)
			: this(relatedRequest.Reference, relatedRequest.Slot, relatedRequest.Index, decode, code1, code2, description)
		{ }

		/// <summary>
		/// Initializes an instance with all data members set to values based on given data
		/// </summary>
		/// <param name="relatedRequest">Request that was executed and got error response</param>
		/// <param name="errorCode">Byte array with three bytes: ErrorCode, ErrorCode1, ErrorCode2 unrelated if shorter than 3</param>
		/// <param name="description">Error findings</param>
		public ObtanorErrorResponse(ObtanorRequest relatedRequest, byte[] errorCode, string description)
			: this(relatedRequest.Reference, relatedRequest.Slot, relatedRequest.Index, 
					errorCode != null ? errorCode[0] : (byte)0, errorCode != null ? errorCode[1]: (byte)0, errorCode != null ? errorCode[2] : (byte)0, 
					description)
		{}

		/// <summary>
		/// Initializes an instance with all data members set to values based on given data
		/// </summary>
		/// <param name="reference">Reference value</param>
		/// <param name="slot">Target slot of request<</param>
		/// <param name="index">Target index of request</param>
		/// <param name="errorCode">Byte array with three bytes: DecodeByte, ErrorCode1, ErrorCode2 unrelated if shorter than 3</param>
		/// <param name="description">Error findings</param>
		public ObtanorErrorResponse(uint reference, byte slot, byte index, byte[] errorCode, string description)
			: this(reference, slot, index,
			errorCode != null ? errorCode[0] : (byte)0, errorCode != null ? errorCode[1] : (byte)0, errorCode != null ? errorCode[2] : (byte)0,
			description)
		{}

		/// <summary>
		/// Initializes an instance with all data members set to values based on given data
		/// </summary>
		/// <param name="reference">Reference value</param>
		/// <param name="slot">Target slot of request<</param>
		/// <param name="index">Target index of request</param>
		/// <param name="decode">Decode byte</param>
		/// <param name="code1">Error code number 1</param>
		/// <param name="code2">Error code number 2</param>
		/// <param name="description">Error findings</param>
		public ObtanorErrorResponse(uint reference, byte slot, byte index, byte decode, byte code1, byte code2, string description)
			: base(reference, slot, index)
		{
			ErrorDecode = decode;
			ErrorCode1 = code1;
			ErrorCode2 = code2;
			if (string.IsNullOrEmpty(description))
			{
				// With no description, the decoded text of the three bytes is stored. Description
				// is therefore never null or empty.
				Description = DecodeErrorCode(decode, code1, code2);
			}
			else
			{
				Description = description;
			}
		}

		/// <summary>
		/// Create a byte[] with the to code as defined by obtanor
		/// </summary>
		public static byte[] CreateErrorCodeArray(EObtanorErrorCode1 errorCode1)
		{
			byte[] retVal = new byte[3];
			// ErrorCode2 stays 0. For example, Access_InvalidIndex gives {0x80, 0xB0, 0x00}.
			retVal[0] = ((byte)EObtanorErrorDecode.DPV1); retVal[1] = ((byte)errorCode1);
			return retVal;
		}

		/// <summary>
		/// Create a byte[] with the three error bytes
		/// </summary>
		public static byte[] CreateErrorCodeArray(byte decode, byte errorCode1, byte errorCode2)
		{
			return new Byte[3] {decode, errorCode1, errorCode2};
		}

		/// <summary>
		/// The error codes as three bytes
		/// </summary>
		public byte[] ErrorCodeAsByteArray
		{
			get
			{
				// A new array on each get, so changing it does not alter this response.
				return new byte[] {ErrorDecode, ErrorCode1, ErrorCode2};
			}
		}

		/// <summary>
		/// Return human readable version of error code
		/// </summary>
		/// <param name="code">Error first code byte</param>
		/// <returns>Human readable string</returns>
		public static string DecodeErrorCode(byte[] code)
		{
			// Null, or any length other than three, is reported as "No error", even if the bytes
			// are non-zero.
			if(code != null && code.Length == 3)
			{
				return DecodeErrorCode(code[0], code[1], code[2]);
			}
			return "No error";
		}

		/// <summary>
		/// Return human readable version of error code
		/// </summary>
		/// <param name="decode">Error Decode byte</param>
		/// <param name="code1">Error code first byte</param>
		/// <param name="code2">Error code second byte, meanings depend from manufacturer</param>
		/// <returns>Human readable string</returns>
		public static string DecodeErrorCode(byte decode, byte code1, byte code2)
		{
			string retVal = string.Empty;
			switch (decode)
			{
				case ((byte)EObtanorErrorDecode.DPV1):
					retVal += "Decode: OBTANOR DP/DPV1";
					break;
				default:
					retVal += "Decode: other (" + decode + ")";
					break;
			}

			// Code1 is only named for the DPV1 decode. For other decodes only the decode number
			// and code2 appear.
			if(decode == ((byte) EObtanorErrorDecode.DPV1))
			{
				switch (code1)
				{
					case ((byte)EObtanorErrorCode1.Application_ReadError):
						retVal += " Code: Application - Read error";
						break;
					case ((byte)EObtanorErrorCode1.Application_WriteError):
						retVal += " Code: Application - Write error";
						break;
					case ((byte)EObtanorErrorCode1.Application_ModuleFailure):
						retVal += " Code: Application - Module failure";
						break;
					case ((byte)EObtanorErrorCode1.Application_VersionConflict):
						retVal += " Code: Application - Version conflict";
						break;
					case ((byte)EObtanorErrorCode1.Application_FeatureNotSupported):
						retVal += " Code: Application - Feature not supported";
						break;
					case ((byte)EObtanorErrorCode1.Access_InvalidIndex):
						retVal += " Code: Access - Invalid index";
						break;
					case ((byte)EObtanorErrorCode1.Access_WriteLength):
						retVal += " Code: Access - Write length error";
						break;
					case ((byte)EObtanorErrorCode1.Access_InvalidSlot):
						retVal += " Code: Access - Invalid slot";
						break;
					// 0xB3 to 0xB9 have no enum member, so they are matched by raw value here.
					case 0xB3:
						retVal += " Code: Access - Type conflict";
						break;
					case 0xB4:
						retVal += " Code: Access - Invalid area";
						break;
					case 0xB5:
						retVal += " Code: Access - State conflict";
						break;
					case 0xB6:
						retVal += " Code: Access - Access denied";
						break;
					case 0xB7:
						retVal += " Code: Access - Invalid range";
						break;
					case 0xB8:
						retVal += " Code: Access - Invalid parameter";
						break;
					case 0xB9:
						retVal += " Code: Access - Invalid type";
						break;
					case ((byte)EObtanorErrorCode1.Resource_ReadConstraintConflict):
						retVal += " Code: Resource - Read constraint conflict";
						break;
					case ((byte)EObtanorErrorCode1.Resource_WriteConstraintConflict):
						retVal += " Code: Resource - Write constraint conflict";
						break;
					case ((byte)EObtanorErrorCode1.Resource_ResourceBusy):
						retVal += " Code: Resource - Resource busy";
						break;
					case ((byte)EObtanorErrorCode1.Resource_ResourceUnavailable):
						retVal += " Code: Resource - Resource unavailable";
						break;
					case ((byte)EObtanorErrorCode1.Resource_VersionConflict):
						retVal += " Code: Resource - Version conflict";
						break;
					default:
						retVal += " Code: other (" + code1 + ")";
						break;						 
				}
			}

			// Code2 is always appended as a decimal number, whatever the decode.
			retVal += " Manufacturer specific info: " + code2;
			return retVal;
		}

		/// <summary>
		/// Return human readable version of instance
		/// </summary>
		/// <returns>Human readable string</returns>
		public override string ToString()
		{
			// Decoded again from the bytes; when Description was auto-filled, the same text
			// appears twice.
			string retVal = base.ToString() + " ErrorCode: " + DecodeErrorCode(ErrorDecode, ErrorCode1, ErrorCode2);
			if (!string.IsNullOrEmpty(Description))
			{
				retVal += " Description: " + Description;
			}
			return retVal;
		}

		/// <summary>
		/// Collect object data for equality and hashing
		/// </summary>
		/// <param name="customHashFields">Results are added to this list</param>
		protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(this.ErrorDecode);
			customHashFields.Add(this.ErrorCode1);
			customHashFields.Add(this.ErrorCode2);
		}
	}
}
