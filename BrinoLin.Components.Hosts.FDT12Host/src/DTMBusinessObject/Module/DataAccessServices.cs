/*
 * Holds the four service references a module uses for data access and base subscriptions: one
 * server and one client for each of the two services. Each property setter rejects null through
 * DbC.RequireParameterNotNull, so a reference can be replaced but not cleared until Dispose drops
 * all four. The two server properties are virtual so that a subclass can change how a null
 * assignment is handled.
 */
using System ;
using BrinoLin.Infrastructure.DesignByContract ;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	class DataAccessServices : IDisposable
	{
		private BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer _DataAccessServer;
		private BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessClient _DataAccessClient;

		private BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer _BaseSubscriptionServer;
		private BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient _BaseSubscriptionClient;

        protected bool _Disposed;

		public virtual BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer DataAccessServer
		{
			get { return _DataAccessServer; }
			set
			{
				DbC.RequireParameterNotNull( this, value );
				_DataAccessServer = value;
			}
		}
		
		public BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessClient DataAccessClient
		{
			get { return _DataAccessClient; }
			set
			{
				DbC.RequireParameterNotNull( this, value );
				_DataAccessClient = value;
			}
		}

		public virtual BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer BaseSubscriptionServer
		{
			get { return _BaseSubscriptionServer; }
			set
			{
				DbC.RequireParameterNotNull( this, value );
				_BaseSubscriptionServer = value;
			}
		}
		
		public BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient BaseSubscriptionClient
		{
			get { return _BaseSubscriptionClient; }
			set
			{
				DbC.RequireParameterNotNull( this, value );
				_BaseSubscriptionClient = value;
			}
		}
		

        /// <summary>
        /// Clears through Dispose(true) and tells the garbage collector that this object needs no
        /// finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose( true ) ;
            GC.SuppressFinalize( this ) ;
        }

        /// <summary>
        /// Runs under a lock on the instance. The references are dropped only on the first call
        /// with disposing true, while _Disposed is set on every call, so a repeated Dispose changes
        /// nothing further.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            lock ( this )
            {
                if ( disposing && ! _Disposed )
                {
                    _BaseSubscriptionClient = null;
                    _BaseSubscriptionServer = null;
                    _DataAccessClient = null;
                    _DataAccessServer = null;
                }
                _Disposed = true ;
            }
        }
	}
}
