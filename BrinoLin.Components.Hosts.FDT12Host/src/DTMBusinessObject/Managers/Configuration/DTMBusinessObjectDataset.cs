#region Using Directives



using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;

#endregion

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration {
	/// <summary>
	/// Default dataset implementation of the basic data object container for the communication DTM
	/// </summary>
	public class DTMBusinessObjectDataset : SimpleDataObjectContainerDatasetBase {
		#region Constructors (1) 

		/// <summary>
		/// Creates a new instance of the DTMBusinessObjectDataset class.
		/// </summary>
		public DTMBusinessObjectDataset() : base(new RootDataObject(), 0) { }
		#endregion Constructors 
		#region Methods (1) 

		/// <summary>
		/// Dirty notifications are ignored on purpose, so changes to this dataset raise no
		/// persistence signal.
		/// </summary>
		protected override void PersistenceDirtyNotification(bool dirty, string additionalInfo) {
		}
		#endregion Methods 

		#region Internal Properties 

		/// <summary>
		/// Gets the root data object.
		/// </summary>
		/// <value>The root data object.</value>
		internal RootDataObject RootDataObject {
			get {
				// This is null if the container is not a RootDataObject.
				return this.DataObjectContainer as RootDataObject;
			}
		}

		internal bool IsDisposed {
			get {
				return _disposed;
			}
		}

		#endregion Internal Properties 
	}
}
