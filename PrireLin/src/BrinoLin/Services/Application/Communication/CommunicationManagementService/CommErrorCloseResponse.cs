/*
 * Close response that carries the details of a communication error. All fields are set once in the
 * constructor and read through public readonly fields, and both the hash data and the string form
 * include every one of them.
 */
using System;
using System.Collections;

using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
	[Serializable]
	public class CommErrorCloseResponse : CloseResponseParameters
	{
		public readonly string CommunicationError;
		public readonly string ErrorDescription;
		public readonly byte[] ErrorCode;
		public readonly string Tag;


		public CommErrorCloseResponse(string errorDescription, string communicationError = null, byte[] errorCode = null, string tag = null)
		{
			ErrorDescription = errorDescription;
			CommunicationError = communicationError;
			ErrorCode = errorCode;
			Tag = tag;
		}

		#region Overrides of Object

		/// <summary>
		/// Extends the base hash data with the four fields in a fixed order; null fields are added
		/// as null entries.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(ErrorDescription);
			customHashFields.Add(CommunicationError);
			customHashFields.Add(ErrorCode);
			customHashFields.Add(Tag);
		}

		public override string ToString()
		{
			string errorCode = "";
			// Renders each byte as two lowercase hex digits, so {0x0A, 0xFF} gives "0aff"; a null
			// or empty ErrorCode leaves an empty string.
			if (ErrorCode != null && ErrorCode.Length > 0)
			{
				for (int i = 0; i < ErrorCode.Length; i++)
				{
					errorCode += ErrorCode[i].ToString("x2");
				}
			}
			return base.ToString() +
			       "; " + @"ErrorDescription: " + ErrorDescription +
			       "; " + @"CommunicationError: " + CommunicationError +
			       "; " + @"ErrorCode: " + errorCode +
			       "; " + @"Tag: " + Tag;
		}
		#endregion
	}
}
