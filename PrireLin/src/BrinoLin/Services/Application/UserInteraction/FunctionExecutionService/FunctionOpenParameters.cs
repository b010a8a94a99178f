namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
	using System;
	using System.Collections;

	/// <summary>
	/// The terms and conditions of use of the models of use received within an
	/// ofunction_open_request message
	/// </summary>
	[Serializable]
	public class FunctionOpenParameters: FunctionParameters
	{
		/// <summary>
		/// The parameters passed along function_open_request message
		/// </summary>
		public readonly string[] FunctionParams;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="functionParams">The list of parameters.</param>
		public FunctionOpenParameters(params string[] functionParams)
		{
			// With params, an explicit null argument arrives as a null array rather than an empty
			// one.
			this.FunctionParams = functionParams;
			if (this.FunctionParams == null)
			{
				// Normalising to an empty array keeps FunctionParams never null, so hashing below
				// cannot fail on AddRange.
				this.FunctionParams = new string[0];
			}
		}

		/// <summary>This is a template method. Override it to add your custom hash values. Return type is the exact type, parameters and return values must not be null, add custom hash values and objects. </summary>
		/// <param name="customHashFields">The custom hash fields.</param>
		protected override void OnGetHashData( ArrayList customHashFields )
		{
			// Each parameter string is a separate hash field, so two instances hash alike only
			// with equal strings in the same order.
			customHashFields.AddRange(this.FunctionParams);
		}
	}
}
