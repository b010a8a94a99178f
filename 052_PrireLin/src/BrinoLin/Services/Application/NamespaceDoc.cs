using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.DataModel;
using CoDIA.Utilities;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Infrastructure.DataModel.DataObject;


namespace BrinoLin.Services.Application
{
	/// <summary>
	/// Empty placeholder class under the namespace; it has no members and no behaviour.
	/// </summary>
	public class NamespaceDoc
	{
		public NamespaceDoc()
		{
		}
	}

}
