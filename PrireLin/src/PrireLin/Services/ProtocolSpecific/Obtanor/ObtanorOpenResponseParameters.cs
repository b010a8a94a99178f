using System;
using System.Collections;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Obtanor specific open response parameters
	/// </summary>
	[Serializable]
	public class ObtanorOpenResponseParameters : OpenResponseParameters
	{
		/// <summary>
		/// Obtanor Sceme API
		/// </summary>
		public readonly byte Api;
		/// <summary>
		/// Obtanor Scheme Address 
		/// </summary>
		public readonly byte Address;
		/// <summary>
		/// Error Code
		/// </summary>
		/// <remarks>Is all 0 if not applicable.</remarks>
		public readonly byte[] ErrorCode;
		/// <summary>
		/// Maximal Length of Data Unit
		/// </summary>
		public readonly byte MaxLenDataUnit;

		/// <summary>
		/// Error Description
		/// </summary>
		/// <remarks>If empty, human readable version of Error Code will be shown.</remarks>
		public readonly string ErrorDescription;

		/// <summary>
		/// A null errorCode is replaced by three zero bytes, so ErrorCode is never null and
		/// DecodeErrorCode always gets a three-byte array.
		/// </summary>
		private ObtanorOpenResponseParameters(byte api, byte address, byte[] errorCode, byte maxLenDataUnit)
		{
			Api = api;
			Address = address;
			if (errorCode != null)
			{
				ErrorCode = errorCode;
			}
			else
			{
				ErrorCode = new byte[3];
			}
			MaxLenDataUnit = maxLenDataUnit;
		}

		/// <summary>
		///  Create from request parameters and Error Information
		/// </summary>
		/// <param name="obtanorOpen">Request parameters to take values from</param>
		/// <param name="errorCode">Error Code</param>
		/// <param name="errorDescription">Error Descriptioin, if empty, human readable version of Error Code will be shown.</param>
		public ObtanorOpenResponseParameters(ObtanorOpenRequestParameters obtanorOpen, byte[] errorCode, string errorDescription):
			this(obtanorOpen.Api, obtanorOpen.Address, errorCode, 0)
		{
			// An empty or null description means ToString still decodes ErrorCode; this field is
			// not part of the hash data.
			ErrorDescription = errorDescription;
		}

		/// <summary>
		/// Create from request parameters
		/// </summary>
		public ObtanorOpenResponseParameters(ObtanorOpenRequestParameters obtanorOpen, byte maxLenDataUnit) :
			this(obtanorOpen.Api, obtanorOpen.Address, new byte[3], maxLenDataUnit)
		{
		}

		/// <summary>
		/// Human readable version of instance
		/// </summary>
		/// <returns>Human readable string</returns>
		public override string ToString()
		{
			// DecodeErrorCode only decodes arrays of exactly three bytes, so a caller-supplied
			// array of another length prints "No error".
			return base.ToString() + ": Api: " + Api + " Address: " + Address + " MaxLenDataUnit: " + MaxLenDataUnit
					+ " ErrorCode: " + (string.IsNullOrEmpty(ErrorDescription) ? ObtanorErrorResponse.DecodeErrorCode(ErrorCode) : ErrorDescription);
		}
		/// <summary>
		/// Collect object data for equality and hashing
		/// </summary>
		/// <param name="customHashFields">Results are added to this list</param>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(Api);
			customHashFields.Add(Address);
			// Adds each error byte separately, so arrays of different length produce different
			// hash data.
			customHashFields.AddRange(ErrorCode);
			customHashFields.Add(MaxLenDataUnit);
		}
	}
}
