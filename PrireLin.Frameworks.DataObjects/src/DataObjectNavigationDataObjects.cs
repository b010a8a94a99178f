using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// Base class for navigational dataobjects
	/// </summary>
	internal abstract class DataObjectNavigationDataObjectBase : ReferenceObject
	{
		#region Construction
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="tree"></param>
		protected DataObjectNavigationDataObjectBase(IDataObjectNavigation tree)
		{
			_tree = tree;
		}
		#endregion

		/// <summary>
		/// Don't allow writing
		/// </summary>
		/// <param name="value"></param>
		/// <param name="flagsToSet"></param>
		/// <param name="flagsToReset"></param>
		protected internal override void SetVariantValue(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
		{
			// Navigation values are derived from the tree on every read, so any write is a
			// contract failure rather than being stored.
			DbC.Fail(this, "VariantValue of DataObjectNavigationDataObjects is not writeable");
		}

		/// <summary>
		/// Publisher can trigger a valuechanged notification, as writing is not allowed.
		/// </summary>
		/// <param name="reference"></param>
		public void Changed(DataObjectReferenceValue reference)
		{
			// Since the value cannot be set, this is the only way for subscribers to learn that
			// the tree's list changed.
			FireSubscriber(PublishingReasons.CreateValueChanged, reference);
		}

		/// <summary>
		/// Reference to dataobject tree
		/// </summary>
		protected IDataObjectNavigation _tree;
	}

	/// <summary>
	/// Read-only dataobject whose value is the full qualified names of every dataobject in the
	/// tree, in the tree's enumeration order.
	/// </summary>
	internal class DataObjectReferenceListDataObject : DataObjectNavigationDataObjectBase
	{
		#region Construction
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="tree">tree to get list from</param>
		public DataObjectReferenceListDataObject(IDataObjectNavigation tree)
			: base(tree)
		{
		}
		#endregion
		#region DataObjectNavigationDataObjectBase Members
		/// <summary>
		/// Return variantvalue with list of full qualified dataobject names
		/// </summary>
		/// <returns></returns>
		protected internal override CoDIAValue GetVariantValue()
		{
			int i = 0;
			// Sized from NumberOfDataObjects; if enumeration yields more entries than that count,
			// the index runs past the array, and if fewer, the trailing slots stay null.
			DataObjectReferenceValue[] list = new DataObjectReferenceValue[_tree.NumberOfDataObjects];
			foreach (IDataObjectName dataObject in _tree.DataObjects)
			{
				list[i] = dataObject.FullQualifiedName;
				i++;
			}

			return new DataObjectReferenceListValue(list);
		}
		#endregion
	}
}
