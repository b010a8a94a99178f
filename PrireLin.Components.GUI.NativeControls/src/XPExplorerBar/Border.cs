using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar {
    /// <summary>
    /// Specifies border space, for example, around a task label or a background image
    /// </summary>
    [TypeConverter(typeof(BorderConverter))]
    public class Border : LayoutFourSidesBaseClass, ICloneable {
        /// <summary>
        /// Shared "not set" border: IsEmpty is true while every side reads as 0.
        /// </summary>
        public static readonly Border Empty = new Border(-1, -1, -1, -1);

        public Border() { }
        public Border(int left, int top, int right, int bottom) : base(left, top, right, bottom) { }

        #region ICloneable
        public object Clone() {
            // Copies the stored side values, so cloning Empty yields a border that is
            // IsEmpty and equal to Empty.
            return MemberwiseClone();
        }
        #endregion
    }

    #region Border class converter
    class BorderConverter : LayoutFourSidesConverterBaseClass {
        protected override LayoutFourSidesBaseClass GetClassInstance() {
            return new Border();
        }

        protected override Type GetClassType() {
            return typeof(Border);
        }
    }
    #endregion Border class converter
}
