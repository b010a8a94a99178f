/*
 * Defines a transactional dataset that holds a persistent tag string and an 8-bit unsigned
 * address, declared on a separate shadow container passed to the base.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.BasicDataObjects;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
	public class TagU8Dataset : TransactionalDataObjectContainerDatasetBase
	{
		public TagU8Dataset()
			: base(new TagU8DatasetShadowDataset(), 0)
		{
		}
	}

	public class TagU8DatasetShadowDataset : BasicDataObjectContainerBase
	{
		/// <summary>
		/// Tag
		/// </summary>
		[Persistent]
		public StringDataObject Tag;

		/// <summary>
		/// address
		/// </summary>
		[Persistent]
		public U8DataObject Address;
	}
}
