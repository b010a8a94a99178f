/*
 * Profinet abort parameters with no fields of their own.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;

using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Services.ProtocolSpecific.Profinet {
	[Serializable]
	public sealed class ProfinetAbortRequestParameters : AbortRequestParameters {
		protected override void OnGetHashData(ArrayList customHashFields) {
			base.OnGetHashData(customHashFields);
			// Adding the type keeps the hash data distinct from a plain AbortRequestParameters
			// with the same fields.
			customHashFields.Add(typeof (ProfinetAbortRequestParameters));
		}
	}
}
