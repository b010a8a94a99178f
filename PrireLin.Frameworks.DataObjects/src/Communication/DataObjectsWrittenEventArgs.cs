using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Communication
{
	/// <summary>
	/// Event arguments passed from DataObjectsWritten event
	/// </summary>
	public class DataObjectsWrittenEventArgs : System.EventArgs
	{
		/// <summary>
		/// DataObjects writtem byor to/read from the device
		/// </summary>
		public readonly IDataObjectBase[] DataObjects;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="dataObjects"></param>
		public DataObjectsWrittenEventArgs(IDataObjectBase[] dataObjects)
		{
			// The array is stored by reference; changes made to it later are seen by handlers.
			this.DataObjects=dataObjects;
		}
	}
}
