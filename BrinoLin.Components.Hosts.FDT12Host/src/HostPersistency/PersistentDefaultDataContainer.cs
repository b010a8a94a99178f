namespace BrinoLin.Components.Hosts.FDT12Host.HostPersistency
{
	/// <summary>
	/// This class represents a storage container for application persisted data.
	/// </summary>
	public class PersistentDefaultDataContainer
	{
        /// <summary>
        /// Creates a new instance of <see cref="BrinoLin.Components.Hosts.FDT12Host.HostPersistency.PersistentDefaultDataContainer"/>.
        /// </summary>
		public PersistentDefaultDataContainer()
		{
            // Starts as an empty array rather than null, so a fresh container converts to a
            // zero-length byte array.
            Data = new byte[0];
		}
		
		#region properties

        /// <summary>
        /// Gets or sets the storage data.
        /// </summary>
        /// <value>byte array</value>
        public byte[] Data
		{
			get;set;
		}

		#endregion
		
		/// <summary>
		/// converts <see cref="BrinoLin.Components.Hosts.FDT12Host.HostPersistency.PersistentDefaultDataContainer"/> to byte array
		/// </summary>
		/// <param name="container">Reference to the container, that is to be converted</param>
        /// <returns>Converted storage data</returns>
        public static explicit operator byte[](PersistentDefaultDataContainer container)
        {
            // Returns the stored array itself, so changes to the result are visible through Data.
            return container.Data;
        }

    }
}
