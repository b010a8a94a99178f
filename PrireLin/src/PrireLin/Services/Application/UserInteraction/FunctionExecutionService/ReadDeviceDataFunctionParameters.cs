namespace PrireLin.Services.Application.UserInteraction.FunctionExecutionService
{
	using System;
	using System.Collections;
	using BrinoLin.Services.Application.DataAccess;
	using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
	using PrireLin.Services.Application.DataAccess;

	/// <summary> The function parameters for the function to read data from host (PF). </summary>
	[Serializable]
	public class ReadDeviceDataFunctionParameters : FunctionParameters
	{
		/// <summary> The read objects. </summary>
		public readonly DataReference[] Parameters;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parameters">The data to read.</param>
		public ReadDeviceDataFunctionParameters( DataReference[] parameters )
		{
			// The array is stored as given, not copied, so later changes to its elements change
			// what this object reports and hashes.
			Parameters = parameters;
		}

		/// <summary>This is a template method. Override it to add your custom hash values. Return type is the exact type, parameters and return values must not be null, add custom hash values and objects. </summary>
		/// <param name="customHashFields">The custom hash fields.</param>
		protected override void OnGetHashData( ArrayList customHashFields )
		{
			// Each data reference is added as a separate hash field, so order and count matter; a
			// null array here makes AddRange throw.
			customHashFields.AddRange(Parameters);
		}
	}
}
