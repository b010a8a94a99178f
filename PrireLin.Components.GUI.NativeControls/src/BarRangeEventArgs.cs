/*
 * Event argument types that carry a ValueRangesBar.BarRange. The second type also names the
 * changed property through PropertyChangedEventArgs.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls
{
    #region Event Agrs

    public class BarRangeEventArgs : EventArgs
    {
        ValueRangesBar.BarRange barRange;

        public BarRangeEventArgs(ValueRangesBar.BarRange barRange)
        {
            this.barRange = barRange;
        }

        public ValueRangesBar.BarRange BarRange { get { return barRange; } }

    }

    public class BarRangePropertyChangedEventArgs : System.ComponentModel.PropertyChangedEventArgs
    {
        ValueRangesBar.BarRange barRange;

        /// <summary>
        /// propertyName is passed to the base class, which exposes it as PropertyName.
        /// </summary>
        public BarRangePropertyChangedEventArgs(ValueRangesBar.BarRange barRange, string propertyName)
            : base(propertyName)
        {
            this.barRange = barRange;
        }

        public ValueRangesBar.BarRange BarRange { get { return barRange; } }

    }

    #endregion
}
