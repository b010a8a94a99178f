using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PrireLin.Components.GUI.NativeControls.Design
{
    /// <summary>
    /// Design-time designer for GroupingSection. It shadows Collapsed so the section stays expanded
    /// while it is edited, yet the saved value is still written to code.
    /// </summary>
    public class GroupingSectionDesigner : ParentControlAutoSizeAutoHideDesigner
    {
        protected const string _CollapsedPropName = "Collapsed";

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Get the "Collapsed" property.
            PropertyDescriptor collapsedProp = TypeDescriptor.GetProperties(component.GetType())[_CollapsedPropName];
            // The shadow takes the component's value only when a bool Collapsed exists and differs
            // from its default; otherwise it starts as false.
            if ((null == collapsedProp) || (collapsedProp.PropertyType != typeof(bool)) || (!collapsedProp.ShouldSerializeValue(component)))
            {
                // We don't want the page to be collapsed when sited.
                Collapsed = false;
            }
            else
            {
                // otherwise, initialize to the value
                Collapsed = (bool)collapsedProp.GetValue(component);
            }

            // Ensure that the page is not collapsed when the designer is activated.
            GroupingSection ourGroupingSection = this.Component as GroupingSection;
            if (null != ourGroupingSection)
            {
                // This has to come after the shadow is filled above, or the stored collapsed state
                // would be read back as false.
                ourGroupingSection.Collapsed = false;
            }

        }

        /// <summary>
        /// The collapsed property indicator for the control associated with this designer.
        /// </summary>
        private bool Collapsed
        {
            get
            {
                // Initialize always stores a bool under this key first, so the unboxing has a
                // value.
                return (bool)ShadowProperties[_CollapsedPropName];
            }
            set
            {
                ShadowProperties[_CollapsedPropName] = value;
            }
        }


        /// <summary>
        /// Returns true if the collapsed property should be persisted.
        /// </summary>
        private bool ShouldSerializeCollapsed()
        {
            // Only true is written; false is the default.
            return Collapsed;
        }

        /// <summary>
        /// Resets the collapsed property.
        /// </summary>
        private void ResetCollapsed()
        {
            Collapsed = false;
        }

        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);

            GroupingSection ourGroupingSection = this.Component as GroupingSection;
            // Only a new section whose padding is still empty gets the designer default, so a
            // padding set through defaultValues or the base is kept.
            if ((null != ourGroupingSection) && (ourGroupingSection.PaddingInner == System.Windows.Forms.Padding.Empty))
            {
                ourGroupingSection.PaddingInner = GroupingSection.InitialDesignerInnerPadding;
            }
        }

        /// <summary>
        /// Performs the actual property substitution.
        /// </summary>
        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            base.PreFilterProperties(properties);

            // Replace the properties with ones that are "shadowed".  
            // Not all controls can be collapsed.  So, remove the 
            // "Collapsed" property here.  ExpandableObjectConverters
            // want you to use TypeConvertor.GetProperties, which
            // causes us infinite recursion.
            PropertyDescriptor collapsed = (PropertyDescriptor)properties[_CollapsedPropName];
            Attribute[] attrs = new Attribute[0];
            if (null != collapsed)
                properties[_CollapsedPropName] = TypeDescriptor.CreateProperty(typeof(GroupingSectionDesigner), collapsed, attrs);
        }

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            GroupingSection ourGroupingSection = this.Component as GroupingSection;
            if (null != ourGroupingSection)
            {
                // The outline contrasts with the background: lighter on dark colors, darker on
                // light ones.
                Color drawingColor = Control.BackColor.GetBrightness() < 0.5 ? ControlPaint.Light(Control.BackColor) : ControlPaint.Dark(Control.BackColor);

                Pen drawingBorderPen = new Pen(drawingColor);
                drawingBorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

                Rectangle rect = ourGroupingSection.ClientRectangle;
                // DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one keeps
                // the right and bottom edges inside the client area.
                rect.Width -= 1;
                rect.Height -= 1;

                pe.Graphics.DrawRectangle(drawingBorderPen, rect);
                drawingBorderPen.Dispose();
            }

            base.OnPaintAdornments(pe);
        }

    }

}
