/*
 * Contract for a manager that connects to a master tree and creates data access and subscription
 * servers for given clients. A reference filter can be installed through SetDataReferenceFilter.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
	internal delegate void WriteAccessDelegate ( IDataObjectBase dataObject, IPublishingReasons reason, object argument );

	public interface IDatasetSessionManager : IDisposable
	{
		void Connect ( IDataObjectToplevelTreenode masterTree );
		void Disconnect ();

		IDataAccessServer CreateDataAccessServer ( IDataAccessClient client );
		IBaseSubscriptionServer CreateSubscriptionServer ( IBaseSubscriptionClient client );
		/// <summary>
		/// The compiler picks this overload of CreateSubscriptionServer by the client's static
		/// type, so an IExtendedBaseSubscriptionClient argument returns the extended server type.
		/// </summary>
		IExtendedBaseSubscriptionServer CreateSubscriptionServer ( IExtendedBaseSubscriptionClient client );

		void SetDataReferenceFilter ( IDataReferenceFilter filter );

		IDataObjectSession SessionManager { get; }
		IDataObjectToplevelTreenode Treenode { get; }
	}
}
