/*
 * Wraps a finished print section tree as a serializable function result and contributes just that
 * tree to the hash field list.
 */
namespace PrireLin.Services.Application.UserInteraction.FunctionExecutionService 
{
    using System;
    using System.Collections;
    using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
    using PrireLin.Services.Application.DataAccess.PrintService;

    [Serializable]
    public class PrintFunctionResult : FunctionResult
    {
        public readonly PrintTreenode Result;

        public PrintFunctionResult(PrintTreenode data) 
        {
            // A null tree is stored without a check.
            Result = data;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(Result);
        }
    }
}
