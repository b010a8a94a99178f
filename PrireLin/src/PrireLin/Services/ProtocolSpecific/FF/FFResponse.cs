/*
 * Defines an FF write request that carries a block of data, and an FF error response that carries
 * a localized description plus a raw class byte and a raw code byte. Both types extend their base
 * types' ToString text and hash data by appending their own fields after the base ones.
 */
using System;
using System.Collections;

using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.ProtocolSpecific.FF;

namespace PrireLin.Services.ProtocolSpecific.FF
{
	#region FFRequest-based classes
	#region FFFmsWriteRequest

	[Serializable]
	public class FFFmsWriteRequest : FFRequest
	{
		public readonly byte[] Data;

		public FFFmsWriteRequest(uint reference, bool mayFail, ushort index, byte subIndex, byte[] data)
			: base(reference, mayFail, index, subIndex)
		{
			// Data must not be null, because ToString reads its Length and OnGetHashData adds its
			// elements.
			DbC.RequireParameterNotNull(this, data);
			this.Data = data;
		}

		public override string ToString()
		{
			return base.ToString() + " DataLength: " + this.Data.Length;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData (customHashFields);
			// AddRange adds every byte as its own hash field, so two requests with equal bytes
			// give equal fields; data {0x01, 0x02} adds 1 and then 2.
			customHashFields.AddRange(this.Data);
		}
	}

	#endregion

	#endregion

	#region Response-based classes
	#region FFErrorResponse

	[Serializable]
	public class FFErrorResponse : FFResponseBase
	{
		public enum EErrorClass : sbyte
		{
			vfd_state = 0,
			application_reference = 2,
			definition = 3,
			resource = 4,
			service = 5,
			access = 6,
			od = 7,
			other = 8,	//Service CoDIA internal Also to be described within the Functional Description
						// PrireLin can use FdiErrorClass_General

			pfInternalNoShow = 21 // An PrireLin internal Error without CoDIA counter part in the base spec
						// E.g. Storage errors
		}


		public readonly LocalizedString	ErrorDescription;
		/// <summary>
		/// ErrorClass is stored as a raw sbyte rather than as EErrorClass; casting it gives the
		/// named class, and a value outside the enum is kept as it is.
		/// </summary>
		public readonly sbyte ErrorClass;
		public readonly sbyte ErrorCode;

		public FFErrorResponse(uint reference, LocalizedString errorDescription, sbyte errorClass, sbyte errorCode)
		: base (reference)
		{
			this.ErrorDescription		= errorDescription;
			this.ErrorClass				= errorClass;
			this.ErrorCode				= errorCode;
		}

		public override string ToString()
		{
			// Only the description goes into the text; the class and code are left out here but
			// are part of the hash data.
			return base.ToString() + " Error: " + this.ErrorDescription;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(this.ErrorDescription);
			customHashFields.Add(this.ErrorClass);
			customHashFields.Add(this.ErrorCode);
		}
	}

	#endregion

	#endregion
}
