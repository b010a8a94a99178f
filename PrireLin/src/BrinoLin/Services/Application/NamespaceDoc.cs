/*
 * An empty public class whose only member is a parameterless constructor that does nothing.
 */
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess.DataAccessService;


namespace BrinoLin.Services.Application
{
	public class NamespaceDoc
	{
		public NamespaceDoc()
		{
		}
	}

}
