/*
 * Computes a full data path by appending this provider's own DataPath to the FullDataPath of an
 * optional root provider, and raises FullDataPathChanged with the owning object as sender so that
 * chained providers follow one another. Setting DataPath, DataPathValid or RootPathProvider reruns
 * ProcessPath. Between BeginInit and EndInit those changes are only stored, and EndInit reconciles
 * them once. In Custom mode a CalculateFullDataPath handler computes the result, which is then
 * cached, and TriggerDataPathCalculation forces that recomputation. DataPathCalculationEventArgs
 * carries the root path and own path to the handler and brings the computed full path back.
 */
using System;
using System.ComponentModel;
using PrireLin.Frameworks.GUIBase;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase.AggregationClasses
{
	public class DataPathProvider : IDataPathProvider, ISupportInitialize
	{
		// search tree relevant fields and properties
		private bool initializing = false;
		/// <summary>
		/// These snapshots hold the values seen at BeginInit, so EndInit can tell whether anything
		/// changed while initializing.
		/// </summary>
		private DataPath initializeDataPath = null;
		private bool initializeDataPathValid = false;
		private IDataPathProvider initializeRootPathProvider = null;

		private bool dataPathValid = false;

		private DataPathProcessing dataPathProcessing;

		// main properties
		private DataPath dataPath = DataPath.Empty;

		private IDataPathProvider parentObject;
		private IDataPathProvider rootPathProvider = null;

		private DataPath fullDataPath = DataPath.Empty;
		private bool fullDataPathValid = false;
		/// <summary>
		/// Only the Custom constructor turns caching on; otherwise FullDataPath is rebuilt from the
		/// root on every read.
		/// </summary>
		private bool fullDataPathCachingEnabled = false;

		public event DataPathCalculationEventHandler CalculateFullDataPath;
		public event DataPathChangedEventHandler FullDataPathChanged;

		public DataPathProvider(IDataPathProvider parentObject)
		{
			if(parentObject == null) throw new ArgumentNullException("parentObject");
			this.parentObject = parentObject;
		}

		public DataPathProvider(IDataPathProvider parentObject, DataPathChangedEventHandler fullDataPathChangedDelegate) : this(parentObject)
		{
			if(fullDataPathChangedDelegate != null) this.FullDataPathChanged += fullDataPathChangedDelegate;
		}

		public DataPathProvider(IDataPathProvider parentObject, DataPathProcessing dataPathProcessing) : this(parentObject)
		{
			this.dataPathProcessing = dataPathProcessing;

			// In Custom mode the full path comes only from the handler, so FullDataPath must
			// return the stored value instead of appending the paths itself.
			if (dataPathProcessing == DataPathProcessing.Custom) this.fullDataPathCachingEnabled = true;
		}

		public void BeginInit()
		{
			initializeDataPath = dataPath;
			initializeDataPathValid = dataPathValid;
			initializeRootPathProvider = rootPathProvider;

			initializing = true;
		}

		public void EndInit()
		{
			initializing = false;

			// If the root changed, the subscription moves from the snapshot root to the new one
			// and the path is recomputed from it. Otherwise a recomputation happens only if
			// DataPath or its validity differ from the snapshot. Removing a freshly created
			// delegate works because delegates compare equal by target and method.
			if(!object.ReferenceEquals(rootPathProvider, initializeRootPathProvider))
			{
				if(initializeRootPathProvider != null) initializeRootPathProvider.FullDataPathChanged -= new DataPathChangedEventHandler(OnRootPathChanged);
				if(rootPathProvider != null) rootPathProvider.FullDataPathChanged += new DataPathChangedEventHandler(OnRootPathChanged);
				OnRootPathChanged(rootPathProvider, new DataPathChangedEventArgs(RootPath, RootPathValid));
			}
			else if(!dataPath.Equals(initializeDataPath) || dataPathValid != initializeDataPathValid)
				ProcessPath(RootPath, RootPathValid);
		}

		public IDataPathProvider RootPathProvider
		{
			get { return rootPathProvider; }
			set
			{
				// The owner is the sender of this provider's own change events, so using it as its
				// own root would make the full path depend on itself.
				if(object.ReferenceEquals(value, parentObject))
					throw new ArgumentException("Can not set RootPathProvider to myself (circular reference).", "RootPathProvider");
				else if(!object.ReferenceEquals(rootPathProvider, value))
				{
					// Only the reference is stored here; EndInit later moves the subscription and
					// recomputes by comparing against the snapshot.
					if(initializing)
					{
						// store value and do not invoke event handler (if attached) after attach
						rootPathProvider = value;
						return;
					}

					if(rootPathProvider != null) rootPathProvider.FullDataPathChanged -= new DataPathChangedEventHandler(OnRootPathChanged);

					rootPathProvider = value;

					if(rootPathProvider != null) rootPathProvider.FullDataPathChanged += new DataPathChangedEventHandler(OnRootPathChanged);

					// call eventhandler directly to keep path of children updated on changing root path
					OnRootPathChanged(rootPathProvider, new DataPathChangedEventArgs(RootPath, RootPathValid));
				}
			}
		}

		public DataPathProcessing DataPathProcessing
		{
			get { return dataPathProcessing; }
		}

		public DataPath DataPath
		{
			get { return dataPath; }
			set
			{
				DbC.Require(this, value != null, "DataPath must not be null!");

				if(!dataPath.Equals(value))
				{
					dataPath = value;

					if(!initializing) ProcessPath(RootPath, RootPathValid);
				}
			}
		}

		public bool DataPathValid
		{
			get { return dataPathValid; }
			set
			{
				if(value != dataPathValid)
				{
					dataPathValid = value;

					if(!initializing) ProcessPath(RootPath, RootPathValid);
				}
			}
		}

		private DataPath RootPath
		{
			get
			{
				// With no root, the root path is empty and counts as valid, so the full path is
				// just DataPath.
				if(rootPathProvider != null) return rootPathProvider.FullDataPath;
				else return DataPath.Empty;
			}
		}

		private bool RootPathValid
		{
			get { return rootPathProvider == null || rootPathProvider.FullDataPathValid; }
		}

		public DataPath FullDataPath
		{
			get
			{
				// use cached value if caching is allowed
				if(fullDataPathCachingEnabled) return fullDataPath;
				else return RootPath.Append(dataPath);
			}
		}

		public bool FullDataPathValid
		{
			get	{ return fullDataPathValid; }
		}

		public void TriggerDataPathCalculation(object sender, DataPathChangedEventArgs e)
		{
			TriggerDataPathCalculation();
		}

		public void TriggerDataPathCalculation()
		{
			if(dataPathProcessing != DataPathProcessing.Custom)	throw new InvalidOperationException("This method may only be called, when DataPathProcessing was set to Custom in Constructor!");

			ProcessPath(RootPath, RootPathValid);
		}

		private void OnRootPathChanged(object sender, DataPathChangedEventArgs e)
		{
			// Only updates from the current root are accepted, which relies on the root raising
			// its events with itself as sender.
			DbC.Require(this, object.ReferenceEquals(sender, rootPathProvider), "Got an update from an unknown RootPathProvider!");
			DbC.Require(this, e.DataPath != null, "DataPath of DataPathChangedEventArgs must not be null!");

			ProcessPath(e.DataPath, e.DataPathValid);
		}

		private void ProcessPath(DataPath rootPath, bool rootPathValid)
		{
			DbC.RequireParameterNotNull(this, rootPath);

			// handle behaviour in case of custom path calculation
			if (dataPathProcessing == DataPathProcessing.Custom)
			{
				if (CalculateFullDataPath != null)
				{
					DataPathCalculationEventArgs e = new DataPathCalculationEventArgs(rootPath, rootPathValid, dataPath, dataPathValid);

					// let attached handle custom processing
					this.CalculateFullDataPath(this, e);
					// A handler has to assign FullDataPath, because the event args start with it
					// unset. With no handler attached, nothing is updated at all.
					if(e.FullDataPath == null) throw new InvalidOperationException("Custom DataPath calculation has to result in a DataPath not being null!");

					// check if new full path needs to be updated
					if(!e.FullDataPath.Equals(this.fullDataPath) || e.FullDataPathValid != fullDataPathValid)
					{
						// update stored info
						this.fullDataPath = e.FullDataPath;
						this.fullDataPathValid = e.FullDataPathValid;

						// propagate update
						OnFullDataPathChanged(new DataPathChangedEventArgs(fullDataPath, fullDataPathValid));
					}
				}
			}
			// no custom processing set, use standard behaviour
			else
			{
				// An event is raised whenever the old or new validity is true. Invalid to invalid
				// stays silent, while valid to valid raises even with an unchanged path. Example:
				// own path valid, root invalid, previously valid gives new false, so
				// fullDataPathValid drops to false and an invalid update is sent.
				bool newFullDataPathValid = dataPathValid && rootPathValid;

				if(fullDataPathValid || newFullDataPathValid)
				{
					fullDataPathValid = newFullDataPathValid;

					// caclculate new full path
					DataPath newFullDataPath = rootPath.Append(dataPath);

					// update if caching is allowed
					if (fullDataPathCachingEnabled) fullDataPath = newFullDataPath;

					// propagate update
					OnFullDataPathChanged(new DataPathChangedEventArgs(newFullDataPath, newFullDataPathValid));
				}
			}
		}

		private void OnFullDataPathChanged(DataPathChangedEventArgs e)
		{
			// propagate update
			if(this.FullDataPathChanged != null) this.FullDataPathChanged(parentObject, e);
		}

	}

	/// <summary>
	/// To be used for custom DataPath calculation, when DataPathProcessing in DataPathProvider is set to DataPathProcessing.Custom.
	/// </summary>
	public class DataPathCalculationEventArgs : DataPathChangedEventArgs
	{
		private DataPath rootPath;
		private bool rootPathValid;

		private DataPath fullDataPath;
		private bool fullDataPathValid;

		public DataPath RootPath { get { return rootPath; } }
		public bool RootPathValid { get { return rootPathValid; } }


		public DataPath FullDataPath
		{
			get	{ return fullDataPath; }
			set	{ fullDataPath = value;	}
		}

		public bool FullDataPathValid
		{
			get { return fullDataPathValid; }
			set { fullDataPathValid = value; }
		}

		/// <summary>
		/// The base keeps the provider's own path and validity, while FullDataPath stays null until
		/// the handler sets it.
		/// </summary>
		public DataPathCalculationEventArgs(DataPath rootPath, bool rootPathValid, DataPath dataPath, bool dataPathValid) : base (dataPath, dataPathValid)
		{
			this.rootPath = rootPath;
			this.rootPathValid = rootPathValid;
		}
	}
}
