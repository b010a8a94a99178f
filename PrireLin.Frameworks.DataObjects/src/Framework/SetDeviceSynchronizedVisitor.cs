/*
 * Visitor that sets the source-synchronized state of device-stored data objects to a value fixed
 * at construction. Objects whose storage target is not the device are skipped. Records get
 * RecordIsSourceSynchronized and all other objects get IsSourceSynchronized. Descending and
 * ascending the hierarchy do nothing.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
    public class SetDeviceSynchronizedVisitor : IDataObjectVisitor
    {
        private bool _value;

        public SetDeviceSynchronizedVisitor(bool value)
        {
            _value = value;
        }

        #region IDataObjectVisitor Members

        void IDataObjectVisitor.VisitDataObject(IDataObjectBase dataObj)
        {
            if (!(dataObj as IDataObjectFlagsWritable).StorageTargetIsDevice)
                return;

            if ((dataObj as IDataObjectParent).IsRecord)
            {
                (dataObj as IRecordDataObjectBase).RecordIsSourceSynchronized = _value;
                return;
            }
            (dataObj as IDataObjectStateWritable).IsSourceSynchronized = _value;
        }

        void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
        {
        }

        void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
        {
        }

        #endregion
    }
}
