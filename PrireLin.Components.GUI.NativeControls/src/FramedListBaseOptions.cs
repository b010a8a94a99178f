/*
 * Exposes a framed list's framing and text settings as a grouped property object, where each
 * property reads and writes the assigned FramedListBase directly. A setter writes through only
 * when the value differs, then raises OnPropertiesChanged with the property name, so assigning the
 * same value fires nothing. InitializeDefaultValues snapshots the control's current values. The
 * private ResetX and ShouldSerializeX pairs, which the Windows Forms designer finds by name,
 * compare against that snapshot.
 */
using System.ComponentModel;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls.BaseControls;

namespace PrireLin.Components.GUI.NativeControls
{
    public class FramedListBaseOptions : ControlPropertyClass
    {
        #region Default values
        #region FrameStyle
        /// <summary>
        /// These fields hold the values captured by InitializeDefaultValues; until it runs they
        /// keep their type defaults (null text, zero spacing, false, zero padding, zero enum
        /// value).
        /// </summary>
        FrameStyle defaultFrameStyle;
        #endregion

        #region Text
        string defaultText;
        #endregion

        #region ItemSpacing
        int defaultItemSpacing;
        #endregion

        #region AutoSize
        bool defaultAutoSize;
        #endregion

        #region AutoSizeDirection
        AutoSizeDirection defaultAutoSizeDirection;
        #endregion

        #region Paddings
        Padding defaultPaddingInner;
        Padding defaultPaddingOuter;
        #endregion
        #endregion


        #region Constructor
        public FramedListBaseOptions(FramedListBase assignedFramedListBase)
            : base(assignedFramedListBase)
        { }
        #endregion


        #region Properties
        /// <summary>
        /// Casts the control given to the base constructor back to FramedListBase; the cast yields
        /// null if the stored control is of another type, and every property below would then throw
        /// a NullReferenceException.
        /// </summary>
        protected FramedListBase AssignedFramedListBase
        {
            get
            {
                return assignedControl as FramedListBase;
            }
        }


        #region FrameStyle
        [Category("Framing"),
        Description("Determine what should be the frame around the status images.")]
        public FrameStyle FrameStyle
        {
            get
            {
                return AssignedFramedListBase.FrameStyle;
            }
            set
            {
                // Comparing first means unchanged assignments, including a reset to an equal
                // value, raise no change notification.
                if (value != AssignedFramedListBase.FrameStyle)
                {
                    AssignedFramedListBase.FrameStyle = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("FrameStyle"));
                }
            }
        }

        /// <summary>
        /// Restoring the default goes through the setter, so it raises a change event only if the
        /// current value differed from the captured one.
        /// </summary>
        void ResetFrameStyle()
        {
            FrameStyle = defaultFrameStyle;
        }

        /// <summary>
        /// Makes the designer persist FrameStyle only when it differs from the value captured by
        /// InitializeDefaultValues.
        /// </summary>
        bool ShouldSerializeFrameStyle()
        {
            return FrameStyle != defaultFrameStyle;
        }
        #endregion


        #region Text
        [Localizable(true),
        Category("Appearance"),
        DefaultValue(""),
        Description("Text to be displayed inside the list.")]
        public string Text
        {
            get
            {
                return AssignedFramedListBase.Text;
            }
            set
            {
                // String inequality compares contents, so a different string instance with the
                // same characters does not count as a change.
                if (value != AssignedFramedListBase.Text)
                {
                    AssignedFramedListBase.Text = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }

        void ResetText()
        {
            Text = defaultText;
        }

        bool ShouldSerializeText()
        {
            return (Text != defaultText);
        }
        #endregion


        #region ItemSpacing
        [Category("Framing"),
        DefaultValue(0),
        Description("Determine what spacing should exist between every item displayed.")]
        public int ItemSpacing
        {
            get
            {
                return AssignedFramedListBase.ItemSpacing;
            }
            set
            {
                if (value != AssignedFramedListBase.ItemSpacing)
                {
                    AssignedFramedListBase.ItemSpacing = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("ItemSpacing"));
                }
            }
        }

        /// <summary>
        /// Restores only ItemSpacing to its captured default; because of the new modifier, a call
        /// made through a base-class reference does not reach this method.
        /// </summary>
        new void Reset()
        {
            ItemSpacing = defaultItemSpacing;
        }

        /// <summary>
        /// Example: with a captured default of 4 and a current spacing of 6, this returns true and
        /// the spacing is persisted; after resetting to 4 it returns false.
        /// </summary>
        bool ShouldSerializeItemSpacing()
        {
            return (ItemSpacing != defaultItemSpacing);
        }
        #endregion


        #region AutoSize
        [Category("Framing"),
        DefaultValue(false),
        Description("Determine if the list should resize itself according to the items it holds.")]
        public bool AutoSize
        {
            get
            {
                return AssignedFramedListBase.AutoSize;
            }
            set
            {
                if (value != AssignedFramedListBase.AutoSize)
                {
                    AssignedFramedListBase.AutoSize = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("AutoSize"));
                }
            }
        }

        void ResetAutoSize()
        {
            AutoSize = defaultAutoSize;
        }

        bool ShouldSerializeAutoSize()
        {
            return AutoSize != defaultAutoSize;
        }
        #endregion


        #region AutoSizeDirection
        [Category("Framing"),
        DefaultValue(typeof(AutoSizeDirection), "Horizontal"),
        Description("Determine the direction of the auto size process.")]
        public AutoSizeDirection AutoSizeDirection
        {
            get
            {
                return AssignedFramedListBase.AutoSizeDirection;
            }
            set
            {
                if (value != AssignedFramedListBase.AutoSizeDirection)
                {
                    AssignedFramedListBase.AutoSizeDirection = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("AutoSizeDirection"));
                }
            }
        }

        void ResetAutoSizeDirection()
        {
            AutoSizeDirection = defaultAutoSizeDirection;
        }

        bool ShouldSerializeAutoSizeDirection()
        {
            return AutoSizeDirection != defaultAutoSizeDirection;
        }
        #endregion


        #region PaddingInner
        [Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(typeof(Padding), "0, 0, 0, 0"),
        Category("Framing"),
        Description("Determine paddings between a status image and text.")]
        public Padding PaddingInner
        {
            get
            {
                return AssignedFramedListBase.PaddingInner;
            }
            set
            {
                // Padding overloads inequality to compare all four sides, so a new Padding with
                // equal sides is not treated as a change.
                if (value != AssignedFramedListBase.PaddingInner)
                {
                    AssignedFramedListBase.PaddingInner = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("PaddingInner"));
                }
            }
        }

        void ResetPaddingInner()
        {
            PaddingInner = defaultPaddingInner;
        }

        bool ShouldSerializePaddingInner()
        {
            return PaddingInner != defaultPaddingInner;
        }
        #endregion


        #region PaddingOuter
        [Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(typeof(Padding), "0, 0, 0, 0"),
        Category("Framing"),
        Description("Determine paddings inside the list border.")]
        public Padding PaddingOuter
        {
            get
            {
                return AssignedFramedListBase.PaddingOuter;
            }
            set
            {
                if (value != AssignedFramedListBase.PaddingOuter)
                {
                    AssignedFramedListBase.PaddingOuter = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("PaddingOuter"));
                }
            }
        }

        void ResetPaddingOuter()
        {
            PaddingOuter = defaultPaddingOuter;
        }

        bool ShouldSerializePaddingOuter()
        {
            return PaddingOuter != defaultPaddingOuter;
        }
        #endregion
        #endregion


        /// <summary>
        /// Must run once the control holds its starting values. It calls the base first, then
        /// records each current value as the default that the ResetX methods restore and the
        /// ShouldSerializeX methods compare against. Calling it again later moves that baseline to
        /// the values at that moment.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();

            defaultFrameStyle = AssignedFramedListBase.FrameStyle;
            defaultText = AssignedFramedListBase.Text;
            defaultItemSpacing = AssignedFramedListBase.ItemSpacing;
            defaultAutoSize = AssignedFramedListBase.AutoSize;
            defaultAutoSizeDirection = AssignedFramedListBase.AutoSizeDirection;
            defaultPaddingInner = AssignedFramedListBase.PaddingInner;
            defaultPaddingOuter = AssignedFramedListBase.PaddingOuter;
        }
    }
}
