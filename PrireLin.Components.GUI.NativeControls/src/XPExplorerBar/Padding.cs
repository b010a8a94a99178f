using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar {
    /// <summary>Specifies padding space, for example, around an image, item text, group, TaskPane, or item within a task group</summary>
    [TypeConverter(typeof(PaddingConverter))]
    public class Padding : LayoutFourSidesBaseClass, ICloneable {
        /// <summary>
        /// Shared "not set" padding: IsEmpty is true while every side reads as 0.
        /// </summary>
        public static readonly Padding Empty = new Padding(-1, -1, -1, -1);

        public Padding() { }
        public Padding(int left, int top, int right, int bottom) : base(left, top, right, bottom) { }

        #region ICloneable
        public object Clone() {
            // Copies the stored side values, so cloning Empty yields a padding that is
            // IsEmpty and equal to Empty.
            return MemberwiseClone();
        }
        #endregion
    }

    #region Padding class converter
    class PaddingConverter : LayoutFourSidesConverterBaseClass {
        protected override LayoutFourSidesBaseClass GetClassInstance() {
            return new Padding();
        }

        protected override Type GetClassType() {
            return typeof(Padding);
        }
    }
    #endregion Padding class converter
}
