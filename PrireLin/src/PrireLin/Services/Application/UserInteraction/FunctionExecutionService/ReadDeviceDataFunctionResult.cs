namespace PrireLin.Services.Application.UserInteraction.FunctionExecutionService
{
	using System;
	using System.Collections;
	using BrinoLin.Services.Application.DataAccess.DataAccessService;
	using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

	/// <summary> The result of the function that reads data from the device: the values read, in the order of the requested references. </summary>
	[Serializable]
	public class ReadDeviceDataFunctionResult : FunctionResult
	{
		/// <summary> The read values. </summary>
		public readonly ReadResponseData[] Result;

		public ReadDeviceDataFunctionResult( ReadResponseData[] data )
		{
			Result = data;
		}

		protected override void OnGetHashData( ArrayList customHashFields )
		{
			customHashFields.AddRange(Result);
		}
	}
}
