using BrinoLin;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework{
	/// <summary>
	/// Defines a method to send a changed notification. This ought to be used for
	/// one purpose - notifying all DataObjectReferencedList-nodes
	/// to update as new data objects have been added / removed in the hierarchy
	/// </summary>
	internal abstract class DataObjectNavigationDataObjectBase : SimpleBasicDataObjectBase {
		/// <summary>
		/// Parent tree, needed to self-test parent presence and traverse downstream tree
		/// </summary>
		protected IBasicDataObjectNavigation Tree {
            get;
            set;
        }

		protected DataObjectNavigationDataObjectBase(IBasicDataObjectNavigation tree) {
			this.Tree = tree;
		}


		public override BrinoLinValue VariantValue {
			set {
				// Any write through VariantValue fails; the value changes only through the tree's
				// notifications.
				DbC.Fail(this, "VariantValue of DataObjectNavigationDataObjects is not writable");
			}
		}
		/// <summary>
		/// Send changed notifactions. Usually called by surrounding Treenode
		/// </summary>
		public void Changed(DataObjectReferenceValue reference) {
			// Passes the name of the object that was added or removed, so subscribers learn which
			// entry changed.
			this.FireSubscriber(BasicPublishingReasons.ConstValueChanged,
				reference);
		}

		/// <summary>
		/// Value of this dataobject
		/// </summary>
		public DataObjectReferenceListValue Value {
			get {
				// Null if the variant value is not a reference list.
				return this.VariantValue as DataObjectReferenceListValue;
			}
		}
	}
}
