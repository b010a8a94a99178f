/*
 * Folds the state flags of visited subnodes and data objects into one aggregate EDataObjectFlags
 * value, as a flat walk that keeps no per-level state. Call Restart before each aggregation, feed
 * the items through the visitor methods, then read Value.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
    /// <summary>
    /// Visitor that implements NodeState handling
    /// </summary>
    public class NodeStateVisitor : IDataObjectVisitor
    {
        /// <summary>
        /// The aggregate since the last Restart: most flags are only ever added, while
        /// ConstraintsSatisfied and NotApplicable are only ever removed.
        /// </summary>
        private EDataObjectFlags _state;

        public NodeStateVisitor()
        {
            Restart();
        }

        /// <summary>
        /// Provides the current IDataObjectState
        /// </summary> 
        public EDataObjectFlags Value
        {
            get
            {
                return _state;
            }
        }

        public void Restart()
        {
            // Starts from "nothing applicable, all constraints satisfied", so a walk that visits
            // nothing reports both flags set.
            _state = (EDataObjectFlags.ConstraintsSatisfied | EDataObjectFlags.NotApplicable);
        }

        public void VisitSubnode(IDataObjectTreeNode node)
        {
            EDataObjectFlags nodeState = ((IFlagsProvider)node.NodeStateDataObject).FlagsEnum;

            // Not-applicable subnodes contribute nothing at all.
            if ((nodeState & EDataObjectFlags.NotApplicable) == 0)
            {
                _state |= (nodeState & (EDataObjectFlags.SessionModified | EDataObjectFlags.WriteCommandActive |
                                      EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.DependenciesNotCalculatable));

                _state &= ~EDataObjectFlags.NotApplicable;

                // XOR with ConstraintsSatisfied inverts that bit, so this clears it only when the
                // child lacks it; one child without the flag clears it until the next Restart.
                _state &= ~((nodeState ^ EDataObjectFlags.ConstraintsSatisfied) & EDataObjectFlags.ConstraintsSatisfied);
            }
        }

        void IDataObjectVisitor.VisitDataObject(IDataObjectBase d)
        {
            EDataObjectFlags dataState = ((IFlagsProvider)d).FlagsEnum;

            if ((dataState & EDataObjectFlags.NotApplicable) == 0)
            {
                _state &= ~EDataObjectFlags.NotApplicable;

                // Data objects that are not source-synchronized, or whose constraints can't be
                // calculated, leave the ConstraintsSatisfied result untouched.
                if ((dataState & (EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.ConstraintsNotCalculatable)) == 0)
                {
                    _state &= ~((dataState ^ EDataObjectFlags.ConstraintsSatisfied) & EDataObjectFlags.ConstraintsSatisfied);
                }

                _state |= (dataState & EDataObjectFlags.SessionModified);
                _state |= (dataState & EDataObjectFlags.DependenciesNotCalculatable);
            }

            // Runs even for not-applicable data objects, so only DeviceAccessDenied keeps their
            // write-command and synchronization flags out of the aggregate.
            if ((dataState & EDataObjectFlags.DeviceAccessDenied) == 0)
            {
                _state |= (dataState & EDataObjectFlags.WriteCommandActive);
                _state |= (dataState & EDataObjectFlags.NotSourceSynchronized);
            }
        }

        /// <summary>
        /// Hierarchy moves are ignored, so items from every level land in the same aggregate.
        /// </summary>
        void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
        {
        }

        void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
        {
        }
    }
}
