/*
 * Holds session-state data objects: a flag for whether the session is frozen and unsigned 32-bit
 * counters for frozen, online and offline sessions, all declared with NoConstraints.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using U32 = BrinoLin.BasicDataTypes.U32Value;
using BasicDataTypes = BrinoLin.BasicDataTypes;
using DataObjects = PrireLin.Frameworks.DataObjects;

namespace PrireLin.Frameworks.DataObjects.DefaultTrees
{
    public class SessionStateContainer : DataObjectContainerBase
    {
        [NoConstraints]
        public BooleanDataObject SessionFrozen;
        [NoConstraints]
        public U32DataObject FrozenSessionsCount;
        [NoConstraints]
        public U32DataObject NumberOfOnlineSessions;
        [NoConstraints]
        public U32DataObject NumberOfOfflineSessions;
    }
}
