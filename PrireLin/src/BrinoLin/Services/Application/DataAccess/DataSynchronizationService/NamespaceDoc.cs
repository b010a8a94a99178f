namespace BrinoLin.Services.Application.DataAccess.DataSynchronizationService
{
	/// <summary>
	/// Data synchronization service is used to propagate changes to BasicDataObjects of one BasicDataObjectTree to the services clients.
	/// </summary>
	/// <remarks>
	/// This service is used by the HostAgents to propagate changes to BasicDataObjects in the DimensionedCommDTM CommunicationItemTree to the SFC Client.
	/// 
	/// This service is also used by the Sfc server to propagate changes to BasicDataObjects in the device dictionary to the SFC client.
	/// <code>
	/// +------------------------+                                                                      
	/// | SFC Client             |                                                                      
	/// +------------------------+                                                                      
	/// | DataSynchronizationQIC |                                                                      
	/// +----------|-------------+
	///            |                                                                       
	///            V                                                                       
	/// +------------------------+
	/// | Main Service (SFC)     |
	/// +------------------------+
	/// | DataSynchronizationQIS |
	/// +----------|-------------+
	///            |
	///            V
	/// +------------------------+      
	/// | SFC Server             |      
	/// +------------------------+      
	/// | BasicDictionary        |      
	/// +--------|---------------+
	///          |                                                                       
	///          V                                   
	/// +------------------------+                                   
	/// | DataSynchronizationQIC |                                   
	/// +------------------------+                                   
	/// | (Dimensioned)          |                                   
	/// | CommDTM CommItem Tree  | 
	/// +----------|-------------+                                                      
	///            |              
	///            V              
	/// +------------------------+
	/// | Main Service (Dim_CDTM)|
	/// +------------------------+                                                                      
	/// | DataSynchronizationQIS |                                                                      
	/// +----------|-------------+
	///            |                                                                      
	///            V                                                                      
	/// +------------------------+
	/// | Agent (Dimensioned)    |
	/// +------------------------+                                                                      
	/// | DataSynchronizationQIC |                                                                      
	/// +----------|-------------+
	///            |                                                                      
	///            V                                                                      
	/// +------------------------+
	/// | Hart or FF Server      |
	/// +------------------------+
	/// | CommDTM CommItem Tree  |
	/// +------------------------+
	/// </code>
	/// </remarks>
	public  class NamespaceDoc
	{
		/// <summary>
		/// Exists only to carry the namespace documentation.
		/// </summary>
		public NamespaceDoc(){}
	}
}
