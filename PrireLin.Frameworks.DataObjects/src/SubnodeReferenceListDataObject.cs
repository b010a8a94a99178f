/*
 * Exposes a navigation node's direct subnodes as a list of their fully qualified names.
 * GetVariantValue rebuilds this list on every call from the tree passed to the constructor.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
	internal class SubnodeReferenceListDataObject : DataObjectNavigationDataObjectBase
	{
		#region constructor

		public SubnodeReferenceListDataObject(IDataObjectNavigation tree) : base(tree)
		{
		}

		#endregion
        
		#region Provide data

		protected internal override CoDIAValue GetVariantValue()
		{				
			// get subnodes references		
			int counter = 0;
			// The array is sized from NumberOfSubnodes before Subnodes is enumerated, so both must
			// agree. More items than that would overrun the array, and fewer would leave null
			// entries.
			DataObjectReferenceValue [] dataObjectReferences = new DataObjectReferenceValue[_tree.NumberOfSubnodes];
			foreach(IDataObjectNavigation subnode in _tree.Subnodes)
			{
				dataObjectReferences[counter] = subnode.FullQualifiedName;
				counter += 1;
			}

			return new DataObjectReferenceListValue(dataObjectReferences);            
		}
		#endregion
	}
}
