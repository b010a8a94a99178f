/*
 * Extends DataAccessServices with the function execution service's server and client, so one
 * object carries the data access, base subscription and function execution references. The client
 * setter rejects null through DbC, while the server setter accepts any value. The two overridden
 * server properties ignore null instead of reaching the base class's null check.
 */
using BrinoLin.Infrastructure.DesignByContract ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	/// <summary>
	/// Summary description for FunctionManagmentPortServices.
	/// </summary>
	class FunctionManagmentPortServices : DataAccessServices
	{
		public FunctionManagmentPortServices() : base()
		{
		}

		
		// ***********************************************************

		
		private BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer _FunctionExecutionServer;
		private BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient _FunctionExecutionClient;

		public BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer FunctionExecutionServer
		{
			get { return _FunctionExecutionServer; }
			set	{ _FunctionExecutionServer = value; }
		}

		public BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient FunctionExecutionClient
		{
			get { return _FunctionExecutionClient; }
			set
			{
				DbC.RequireParameterNotNull( this, value );
				_FunctionExecutionClient = value;
			}
		}

		// **********************************************************

		public override BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer BaseSubscriptionServer
		{
			get { return base.BaseSubscriptionServer; }
			// Assigning null keeps the previous server, because a null never reaches the base
			// setter and its DbC.RequireParameterNotNull check.
			set { if ( value != null ) base.BaseSubscriptionServer = value; }
		}
		public override BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer DataAccessServer
		{
			get { return base.DataAccessServer; }
			set { if ( value != null ) base.DataAccessServer = value; }
		}


		/// <summary>
		/// Clears the function execution pair on every call, outside any lock. The base class then
		/// clears the data access references under its own lock.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			_FunctionExecutionClient = null;
			_FunctionExecutionServer = null;
			base.Dispose( disposing );
		}

	}
}
