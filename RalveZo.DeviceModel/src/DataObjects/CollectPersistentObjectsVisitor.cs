using System.Collections.Generic;
using System.Linq;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace RalveZo.DeviceModel.DataObjects
{
    /// <summary>
    /// A visitor to collect the "to-be-persisted" children within the device model. 
    /// </summary>
    class CollectPersistentObjectsVisitor : IDataObjectVisitor
    {
        /// <summary>
        /// Objects written as a whole: whole records plus single parameters, never virtual ones.
        /// </summary>
        private List<IDataObjectBase> _writeableDataObjects
           = new List<IDataObjectBase>();

        /// <summary>
        /// Objects whose values are stored: the writable leaves inside records, not the record
        /// itself, plus single parameters, including virtual ones when enabled.
        /// </summary>
        private List<IDataObjectBase> _valueDataObjects
           = new List<IDataObjectBase>();

        private readonly bool _includeVirtualDeviceParameter;

        /// <summary>
        /// Constructor
        /// </summary>
        public CollectPersistentObjectsVisitor(bool includeVirtualDeviceParameter = false)
        {
            _includeVirtualDeviceParameter = includeVirtualDeviceParameter;
        }

        /// <summary>
        /// all "Writeable" items found by the visitor
        /// </summary>
        public IDataObjectBase[] WriteableDataObjects
        {
            get
            {
                // Returns a copy, so callers cannot change the collected list.
                return _writeableDataObjects.ToArray();
            }
        }

        /// <summary>
        /// all the "Value(of record)" items found by the visitor 
        /// including also those items that have been found deeper in record structures 
        /// </summary>
        public IDataObjectBase[] ValueDataObjects
        {
            get
            {
                return _valueDataObjects.ToArray();
            }
        }

        #region IDataObjectVisitor Members

        void IDataObjectVisitor.VisitDataObject(IDataObjectBase d)
        {
            // Virtual parameters are skipped unless the constructor enabled them; device
            // parameters with access denied are never collected.
            if (!d.IsDeviceParameter || d.IsDeviceAccessDenied || !_includeVirtualDeviceParameter && d.IsVirtualDeviceParameter)
                return;
            if (d.IsRecord)
            {
                // Collects only the writable children of the record, so records with nothing
                // writable are dropped below.
                var visitor = new DataObjectCollectorVisitor(EDataObjectFlags.DeviceWritable, EDataObjectFlags.None, null);
                (d as RecordDataObjectBase).Treenode.VisitHierarchy(visitor);
                var itemsInRecord = visitor.GetDataObjects();
                // Do not include records that do not contain any device parameter.
                if (itemsInRecord.Count <= 0)
                    return;
                // Do not include virtual records
                if (!d.IsVirtualDeviceParameter)
                    _writeableDataObjects.Add(d);
                // Children are collected even for virtual records, which are never added as
                // writable objects.
                _valueDataObjects.AddRange(itemsInRecord);
            }
            else if (d.IncludeInPersistence && d.FullQualifiedName.Value[d.FullQualifiedName.Length - 1] != "TAG_DESC")
            {
                //  Do not include virtual data objects
                if (!d.IsVirtualDeviceParameter)
                    _writeableDataObjects.Add(d);
                _valueDataObjects.Add(d);
            }
        }

        /// <summary>
        /// Nothing to do on descent, since each object is handled completely in VisitDataObject.
        /// </summary>
        void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
        {
        }

        void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
        {
        }

        #endregion IDataObjectVisitor Members
    }
}
