/*
 * Contract for a session over a data object tree. Connect takes the master top-level tree node,
 * and Session exposes the session's own tree. FindMasterObject maps a session object to an object
 * on the master side. The interface has Pre and Post events for apply, revert and freeze, all
 * typed with the delegate declared here, whose only argument is the session.
 */
using System;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
	public delegate void DataObjectSessionEventDelegate ( IDataObjectSession sender );

	public interface IDataObjectSession : IDisposable
	{
		event DataObjectSessionEventDelegate PreApplyEvent;
		event DataObjectSessionEventDelegate PostApplyEvent;
		event DataObjectSessionEventDelegate PreRevertEvent;
		event DataObjectSessionEventDelegate PostRevertEvent;
		event DataObjectSessionEventDelegate PreFreezeEvent;
		event DataObjectSessionEventDelegate PostFreezeEvent;

		IDataObjectToplevelTreenode Session { get; }

		void Connect ( IDataObjectToplevelTreenode master );
		void Disconnect ();
		void ReinitializeSession ();

		IDataObjectBase FindMasterObject ( IDataObjectBase sessionObject );

		bool Frozen { get; }
		void Freeze ();
		void Unfreeze ();

		void Apply ();
		void Reset ();
		/// <summary>
		/// Because of params, callers may pass data objects one by one or as an array, and passing
		/// none gives an empty array.
		/// </summary>
		void DataObjectsApplied ( params IDataObjectBase[] dataObjects );
	}
}
