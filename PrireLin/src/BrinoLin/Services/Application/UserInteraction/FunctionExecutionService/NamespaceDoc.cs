namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
	/// <exclude>
	public class NamespaceDoc
	{
	}
}
