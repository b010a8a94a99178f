/*
 * Holds a progress indicator's state as data objects and offers methods that switch it between
 * normal progress, marquee mode and disabled. Each enable method first clears Value's
 * applicability, then writes the other fields, then sets Value applicable again. Because of that
 * order, the final switch to applicable is always a change, even when progress was already
 * running. IncrementProgress and SetProgress assert that Value is applicable, so an enable method
 * must run first.
 */
namespace PrireLin.Frameworks.DataObjects.DefaultTrees
{
    using System;
    using System.Linq;
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.Framework;
    using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

    public class ProgessDeviceModelContainer : DataObjectContainerBase
    {
        [IsNotApplicable]
        [NoConstraints]
        public U32DataObject Value;

        [NoConstraints]
        public LocalizedStringDataObject Label;

        [NoConstraints]
        public U32DataObject Minimum;

        [NoConstraints]
        public U32DataObject Maximum;

        [NoConstraints]
        public BooleanDataObject IsMarquee;

        /// <summary>
        /// The marquee speed is stored in Value, and Minimum and Maximum are only widened to
        /// contain it. For example, Min 0, Max 10 and speed 50 give Max 50 and Value 50.
        /// </summary>
        public void EnableMarqueeProgress(uint marqueeSpeed = 50)
        {
            if (this.Value.IsApplicable) 
                this.Value.IsApplicable = false;

            this.IsMarquee.Value = true;

            if (this.Minimum.Value > marqueeSpeed) 
                this.Minimum.Value = marqueeSpeed;

            if (this.Maximum.Value < marqueeSpeed) 
                this.Maximum.Value = marqueeSpeed;

            this.Value.Value = marqueeSpeed;
            this.Value.IsApplicable = true;
        }

        public void EnableProgress(uint minimum, uint maximum, uint? value = null)
        {
            DbC.Assert(this, minimum <= maximum, "minimum needs to be smaller than or equal to maximum!");
            DbC.Assert(this, !value.HasValue || ((minimum <= value.Value) && (value.Value <= maximum)), "value needs to be located between minimum and maximum!");

            if (this.Value.IsApplicable) 
                this.Value.IsApplicable = false;

            this.Minimum.Value = minimum;
            this.Maximum.Value = maximum;
            // When no value is given, progress starts at minimum.
            this.Value.Value = value ?? minimum;
            this.IsMarquee.Value = false;

            this.Value.IsApplicable = true;
        }

        public void IncrementProgress(uint increment = 1)
        {
            DbC.Assert(this, this.Value.IsApplicable, "Progress needs to be enabled to be increased!");
            // The result is capped at Maximum: Value 8, Max 10 and increment 5 give 10.
            this.Value.Value = Math.Min(this.Value.Value + increment, this.Maximum.Value);
        }

        public void SetProgress(uint value = 1)
        {
            DbC.Assert(this, this.Value.IsApplicable, "Progress needs to be enabled to be set!");
            // The value is clamped into [Minimum, Maximum]; with a range of 2 to 10, 15 gives 10
            // and 0 gives 2.
            this.Value.Value = Math.Max(this.Minimum.Value, Math.Min(value, this.Maximum.Value));
        }

        public void DisableProgress()
        {
            // Minimum, Maximum, Value and IsMarquee keep their values; only applicability is
            // cleared.
            this.Value.IsApplicable = false;
        }
    }
}
