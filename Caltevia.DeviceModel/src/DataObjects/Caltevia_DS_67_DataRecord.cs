using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects;

namespace Caltevia.DeviceModel.DataObjects
{
	#region class remarks using legacy attributes

    /// <summary>
    /// Definition of the batch data record; its batch parameters are writable and persistent.
    /// </summary>
    [ApplyTo("Phase",			typeof(DAWritableAttribute))]
	[ApplyTo("Operation",		typeof(DAWritableAttribute))]
	[ApplyTo("Operation",		typeof(PersistentAttribute))]
	[ApplyTo("Rup",				typeof(DAWritableAttribute))]
	[ApplyTo("Phase",			typeof(PersistentAttribute))]
	[ApplyTo("Rup",				typeof(PersistentAttribute))]
	[ApplyTo("Batch_ID",		typeof(DAWritableAttribute))]
    [ApplyTo("Batch_ID",        typeof(PersistentAttribute))]    
    public class Caltevia_DS_67_DataRecord : DS_67_DataRecord
	{
	}

	#endregion
}
