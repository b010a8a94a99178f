using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
	/// <summary>
	/// We want to support both, old persistence (encoding format -1) and new persistence (encoding format 1).
	/// This wrapper provides a PersistenceLoad event which can be used to load the old persistence hashtable
	/// and provide a new persistence tree.
	/// </summary>
	public class PreCoDIAPersistenceDatasetWrapper : TransactionalDataObjectContainerDatasetBase
	{
		public event EventHandler<PreCoDIAPersistenceDatasetLoadEventArgs> PreCoDIAPersistenceLoad;

		public PreCoDIAPersistenceDatasetWrapper(IBasicDataObjectContainer tree)
			: base(tree, 0)
		{
		}

		public PreCoDIAPersistenceDatasetWrapper(IBasicDataObjectContainer tree, int encodingVersion)
			: base(tree, encodingVersion)
		{
		}


		public override void SetDataset(byte[] buffer, int encodingVersion, int encodingFormat, bool isPersistent)
		{
			if (encodingVersion == -1)		//Old Persistence
			{
				DbC.Assert(this, PreCoDIAPersistenceLoad != null, "Old persistence found, but no persistence loader is registered");

				_datasetManager.PersistenceManager.DisableDirtyNotification();
				PreCoDIAPersistenceLoad(this, new PreCoDIAPersistenceDatasetLoadEventArgs(buffer, encodingVersion, encodingFormat));
				_datasetManager.PersistenceManager.EnableDirtyNotification();
			}
			else
			{
				base.SetDataset(buffer, encodingVersion, encodingFormat, isPersistent);
			}
		}


		/// <summary>
		/// This is an event handler who can be hooked up to PreCoDIAPersistenceLoad of this class.
		/// It will call the virtual OnPersistenceHashtableLoaded if a hashtable was found.
		/// </summary>
		protected void HashtableLoader(object sender, PreCoDIAPersistenceDatasetLoadEventArgs e)
		{
			MemoryStream memoryStream = new MemoryStream(e.Persistence);

			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new DataObjectPersistenceManager.PreCoDIAPersistenceBinder();
			Hashtable hash = formatter.Deserialize(memoryStream) as Hashtable;

			memoryStream.Close();

			OnPersistenceHashtableLoaded(hash);
		}


		protected virtual void OnPersistenceHashtableLoaded(Hashtable hash)
		{
			DbC.Fail(this, "HashtableLoader was used but 'OnPersistenceHashtableLoaded' was not reimplemented");
		}
	}



	public class PreCoDIAPersistenceDatasetLoadEventArgs : EventArgs
	{
		public byte[] Persistence { get; private set; }
		public int EncodingVersion { get; private set; }
		public int EncodingFormat { get; private set; }

		public PreCoDIAPersistenceDatasetLoadEventArgs(byte[] persistence, int encodingVersion, int encodingFormat)
		{
			Persistence = persistence;
			EncodingVersion = encodingVersion;
			EncodingFormat = encodingFormat;
		}
	}
}
