/*
 * Declares an empty, abstract, serializable result type on CustomHashDataServiceParameterBase with
 * no members of its own.
 */
using System;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
	[Serializable]
	public abstract class FunctionResult : CustomHashDataServiceParameterBase {		
	}
}
