using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.ProtocolSpecific.FF;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
    /// <summary>
    /// Abstract dependency that sets the DAWritable attribute if a feature in the ResourceFeaturesSel bitfield is selected.
    /// Implemented by <see cref="DAWritableIfFeatureWriteLockEnabled"/> and <see cref="DAWritableIfFeatureFaultStateEnabled" />.
    /// </summary>
    public abstract class DAWritableIfFeaturesSelSet : ArgumentListeningDependencyBase<DataObjectBase, BitEnumerationDataObjectBase>
    {
        /// <summary>
        /// Each subclass supplies exactly one feature flag to test.
        /// </summary>
        protected abstract EResourceFeatures SelectedFeature { get; }

        #region IDependency Members

        public override void PerformDbCChecks()
        {
            // The destination must already be writable, since only its DA-writability is toggled
            // here.
            DbC.Require(this, DataObject.Writable, "Destination data object must be writeable");
        }

        public override void Calculate(object sender)
        {
            // The target is DA-writable only while the feature bit is set in the selection
            // bitfield, e.g. selection 0x0C with a feature mask 0x04 gives true.
            TargetObject.IsDAWritable = (Argument1.Value & (uint)SelectedFeature) != 0;
        }
        #endregion
    }

    /// <summary>
    /// Sets the DAWritable attribute if feature write lock is enabled
    /// </summary>
    public class DAWritableIfFeatureWriteLockEnabled : DAWritableIfFeaturesSelSet
    {
        protected override EResourceFeatures SelectedFeature { get { return EResourceFeatures.SoftWriteLock; } }
    }

    /// <summary>
    /// Sets the DAWritable attribute if feature fault state is enabled
    /// </summary>
    public class DAWritableIfFeatureFaultStateEnabled : DAWritableIfFeaturesSelSet
    {
        protected override EResourceFeatures SelectedFeature { get { return EResourceFeatures.FaultState; } }
    }
}
