using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
	public class ObtanorAddressContainer : DataObjectContainerBase
	{
		#region Constructors

		public ObtanorAddressContainer()
		{ }
		#endregion

		/// <summary>
		/// Writable through data access; also published as top-level context under
		/// "ObtanorAddress". There are no constraints, so the whole byte range 0 to 255 is
		/// accepted.
		/// </summary>
		[DAWritable]
		[ToplevelContextInformation("ObtanorAddress")]
		[ConstantLabel("PrireLin.DataObjects.Strings", "Address", "24da3ae9-4de4-4608-94af-7abc6aa1b60f", "Address", "Device Model Parameter")]
		[ConstantHelp("PrireLin.DataObjects.Strings", "Address_Help", "2d376437-a02e-45d9-b391-ae3cf29677ef", "Address of the device", "Device Model Parameter")]
		[NoConstraints]
		[Persistent]
		public U8DataObject Address;
	}
}
