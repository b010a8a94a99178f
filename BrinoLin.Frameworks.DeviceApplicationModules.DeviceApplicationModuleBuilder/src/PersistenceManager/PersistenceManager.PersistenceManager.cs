/*
 * Moves a module's dataset, fetched from the class collector each time, in and out of byte form:
 * default or persisted data is loaded into it, and its bytes with their encoding version and
 * format are read back out. Loading also attaches a handler once, so a dataset reporting Dirty is
 * passed on to the lifetime manager. SetCollaborators must be called before the other methods,
 * since each of them reads the collaborators it stores.
 */
using System;

using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ClassCollector;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.PersistenceManager
{
	internal partial class PersistenceManager
	{
		internal void SetCollaborators( ClassCollector.ClassCollector ClassCollector, LifetimeManager.LifetimeManager LifetimeManager )
		{
			this._Collaborators=new Collaborators( ClassCollector, LifetimeManager );
		}

		internal void SetDefaultData( bool IsPersistent )
		{
			IModuleDataset Dataset=_Collaborators.ClassCollector.GetDataset();
			// The handler is attached before loading, so state changes raised while the defaults
			// are set reach it.
			RegisterDatasetModificationMethod( Dataset );
			if( Dataset!=null )
				Dataset.SetDefault( IsPersistent );
		}

		internal void SetPersistentData( byte[] data, int DataEncodingVersion, int DataEncodingFormat, bool IsPersistent )
		{
			IModuleDataset Dataset=_Collaborators.ClassCollector.GetDataset();
			// A module without a dataset may only receive empty data; any bytes for it fail the
			// contract assertion.
			DbC.Assert( this, Dataset!=null || data.Length == 0, "got data but dataset not defined" );
			RegisterDatasetModificationMethod( Dataset );
			if( Dataset!=null )
				Dataset.SetDataset( data, DataEncodingVersion, DataEncodingFormat, IsPersistent );
		}

		internal byte[] GetPersistentData( out int DataEncodingVersion, 
			out int DataEncodingFormat )
		{
			IModuleDataset Dataset=_Collaborators.ClassCollector.GetDataset();
			byte[] Result=null;
			if( Dataset!=null )
			{
				int PersistentState, SpecificDataEncodingVersion, SpecificDataEncodingFormat;
				Result=Dataset.GetDataset( out PersistentState, out SpecificDataEncodingVersion, out SpecificDataEncodingFormat );
				
				// The persistent state reported alongside the bytes is handed straight back to the
				// dataset.
				Dataset.SetPersistentState( PersistentState );
				
				DataEncodingVersion=SpecificDataEncodingVersion;
				DataEncodingFormat=SpecificDataEncodingFormat;
			}
			else
			{
				// Without a dataset the result is null and both encoding outputs are -1.
				DataEncodingFormat=-1;
				DataEncodingVersion=-1;
			}

			return Result;
		}

		private void RegisterDatasetModificationMethod( IModuleDataset Dataset )
		{
			// The flag is per manager, so only the first non-null dataset seen gets the handler,
			// even if the collector later returns another.
			if( Dataset!=null && !DatasetModificationStateChangedRegistered )
			{
				DatasetModificationStateChangedRegistered=true;
				Dataset.DatasetModificationStateChanged+=new DatasetModificationStateChanged( DatasetModificationStateChanged );
			}
		}

		/// <summary>
		/// The fields are readonly, so changing collaborators means building a new instance, as
		/// SetCollaborators does.
		/// </summary>
		private struct Collaborators
		{
			public readonly ClassCollector.ClassCollector ClassCollector;
			public readonly LifetimeManager.LifetimeManager LifetimeManager;

			public Collaborators( ClassCollector.ClassCollector ClassCollector, LifetimeManager.LifetimeManager LifetimeManager )
			{
				this.ClassCollector=ClassCollector;
				this.LifetimeManager=LifetimeManager;
			}
		}

		private void DatasetModificationStateChanged(
			DatasetModificationState newState,
			String additionalInfo)
		{
			// Only Dirty is forwarded, with its additional info; every other state is ignored.
			if( newState==DatasetModificationState.Dirty )
				_Collaborators.LifetimeManager.DirtyNotification( additionalInfo );
		}
	}
}
