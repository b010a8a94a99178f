using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    /// <summary>
    /// Visitor that sets attributes recursively back to default. This visitor does not make a data object
    /// FreezeBeforeWrite unwritable.
    /// </summary>
    public class SetDefaultVisitor: IDataObjectVisitor
    {
        /// <summary>
        /// Commands and records are skipped. Records hold no single value of their own, and their
        /// children are visited separately.
        /// </summary>
        void IDataObjectVisitor.VisitDataObject(IDataObjectBase dataObject)
        {
            if (dataObject.IsDataObject
                && dataObject.IsCommandDataObject == false
                && dataObject.IsRecord == false)
            {
                // This goes through the public setter, so observers fire and the SessionModified
                // flag can be set by WriteChecks.
                dataObject.VariantValue = dataObject.DefaultValue;
            }
        }


        void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
        {
            // not relevant for us
        }

        void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
        {
            // not relevant for us
        }
    }


    /// <summary>
    /// Visitor that sets attributes recursively back to default, but does not touch the session modified flag.
    /// </summary>
    public class SetDefaultVisitorNotSessionModified: IDataObjectVisitor
    {
        /// <summary>
        /// Unlike SetDefaultVisitor, commands and records are not excluded here. Only IsDataObject
        /// is checked.
        /// </summary>
        void IDataObjectVisitor.VisitDataObject(IDataObjectBase dataObject)
        {
            // SessionModified is passed as a flag to reset, so after the default is restored the
            // object no longer counts as session-modified.
            if (dataObject.IsDataObject)
                dataObject.SetVariantValueAndFlags(dataObject.DefaultValue, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.None, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.SessionModified);
        }


        void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
        {
            // not relevant for us
        }

        void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
        {
            // not relevant for us
        }
    }
}
