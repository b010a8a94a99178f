namespace BrinoLin.Services.Application.DataAccess
{
	/// <exclude>
	public class NamespaceDoc
	{
	}
}
