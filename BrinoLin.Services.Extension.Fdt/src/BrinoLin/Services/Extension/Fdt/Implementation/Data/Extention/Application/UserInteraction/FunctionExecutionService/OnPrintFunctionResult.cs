using System;
using System.Collections;

using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

namespace BrinoLin.Services.Extension.Fdt.Implementation.Data.Extention.Application.UserInteraction.FunctionExecutionService
{
	/// <summary>
	/// encapsulates the extension function definition messages
	/// </summary>
	[Serializable]
	public sealed class OnPrintFunctionResult : FunctionResult
    {
        private readonly string _result;

        /// <summary>
        /// Initializes a new instance of the OnPrintFunctionResult class.
        /// </summary>
        /// <param name="stringResult">stringResult</param>
        public OnPrintFunctionResult(string stringResult)
        {
            // A null string is accepted here and later added to the hash data as null.
            _result = stringResult;
        }


		#region FinalHashable Members

		/// <see cref="FinalHashable.OnGetHashData"> </see>
		protected override void OnGetHashData(ArrayList customHashFields)
        {
			// The result string is the only field in the hash data.
			customHashFields.Add(this._result);
        }

        #endregion
    }
}
