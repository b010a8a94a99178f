/*
 * Serializable function parameters that hold an array of DataReference objects and feed each of
 * them into the hash data.
 */
using System;
using System.Collections;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

namespace PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService
{
	[Serializable]
	public class GetOnlineDeviceModelParameterFunctionParameters : FunctionParameters
	{
		public readonly DataReference[] DataObjects;

		public GetOnlineDeviceModelParameterFunctionParameters(DataReference[] dataObjects)
		{
			DataObjects = dataObjects;
		}

		/// <summary>
		/// Adds each array element as a separate hash field, so every reference affects the hash; a
		/// null DataObjects makes AddRange throw.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			customHashFields.AddRange(DataObjects);
		}
	}
}
