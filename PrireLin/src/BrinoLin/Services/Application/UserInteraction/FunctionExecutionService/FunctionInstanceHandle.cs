/*
 * Declares an empty, abstract, serializable type that derives from
 * CustomHashDataServiceParameterBase and adds no members.
 */
using System;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
	[Serializable]
	public abstract class FunctionInstanceHandle : CustomHashDataServiceParameterBase 
    {		
	}
}
