namespace BrinoLin.Services.Application.UserInteraction
{
	/// <exclude>
	public class NamespaceDoc
	{
	}
}
