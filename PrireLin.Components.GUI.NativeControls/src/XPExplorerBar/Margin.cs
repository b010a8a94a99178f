using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar {
    /// <summary>Specifies margin space, for example, around a task group or item</summary>
    [TypeConverter(typeof(MarginConverter))]
    public class Margin : LayoutFourSidesBaseClass, ICloneable {
        /// <summary>
        /// Shared "not set" margin: IsEmpty is true while every side reads as 0.
        /// </summary>
        public static readonly Margin Empty = new Margin(-1, -1, -1, -1);

        public Margin() { }
        public Margin(int left, int top, int right, int bottom) : base(left, top, right, bottom) { }

        #region ICloneable
        public object Clone() {
            // Copies the stored side values, so cloning Empty yields a margin that is
            // IsEmpty and equal to Empty.
            return MemberwiseClone();
        }
        #endregion
    }

    #region Margin class converter
    class MarginConverter : LayoutFourSidesConverterBaseClass {
		protected override LayoutFourSidesBaseClass GetClassInstance() {
            return new Margin();
        }

        protected override Type GetClassType() {
            return typeof(Margin);
        }
    }
    #endregion Margin class converter
}
