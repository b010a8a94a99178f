/*
 * Copies the five progress fields of a device model container onto a ProgressDataObject's value
 * and instance attributes. When the sender is null, Calculate runs every block as a full refresh;
 * otherwise only the block for the argument that changed runs. Value and its applicability are
 * always copied. Label, Min, Max and IsMarquee are written only when the target has an instance
 * attribute of that name. A missing attribute passes silently on a full refresh but fails the
 * assertion on a targeted change.
 */
namespace PrireLin.Frameworks.DataObjects.DefaultTrees
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

    public class ProgessDeviceModelContainer2ProgressDataObjectDependency : ArgumentListeningDependencyBase<ProgressDataObject, U32DataObject, LocalizedStringDataObject, U32DataObject, U32DataObject, BooleanDataObject>
    {
        public override bool Calculatable()
        {
            // This always returns true, so recalculation never waits on the state of its
            // arguments.
            return true;
        }

        public override void Calculate(object sender)
        {
            if (sender == null || sender == this.Argument1)
            {
                // Value and applicability are copied together, so disabling progress in the
                // container also makes the target not applicable.
                this.TargetObject.Value = this.Argument1.Value;
                this.TargetObject.IsApplicable = this.Argument1.IsApplicable;
            }

            if (sender == null || sender == this.Argument2)
            {
                if (this.TargetObject.GetInstanceAttributeDataObject("Label") != null)
                    this.TargetObject.Label = new LocalizedStringValue(this.Argument2.Value.Value);
                else
                    DbC.Assert(this, sender == null, "Label was changed at runtime but ProgressDataObject in session has no dynamic Label attribute!");
            }

            if (sender == null || sender == this.Argument3)
            {
                if (this.TargetObject.GetInstanceAttributeDataObject("Min") != null)
                    this.TargetObject.Min = this.Argument3.Value;
                else
                    DbC.Assert(this, sender == null, "Minimum was changed at runtime but ProgressDataObject in session has no dynamic Minimum attribute!");
            }

            if (sender == null || sender == this.Argument4)
            {
                if (this.TargetObject.GetInstanceAttributeDataObject("Max") != null)
                    this.TargetObject.Max = this.Argument4.Value;
                else
                    DbC.Assert(this, sender == null, "Maximum was changed at runtime but ProgressDataObject in session has no dynamic Maximum attribute!");
            }

            if (sender == null || sender == this.Argument5)
            {
                if(this.TargetObject.GetInstanceAttributeDataObject("IsMarquee") != null)
                    this.TargetObject.IsMarquee = this.Argument5.Value;
                else
                    DbC.Assert(this, sender == null, "IsMarquee was changed at runtime but ProgressDataObject in session has no dynamic IsMarquee attribute!");
            }
        }
    }
}
