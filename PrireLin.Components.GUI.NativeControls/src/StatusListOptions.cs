/*
 * Adds the status list's checked and unchecked images and its ShowUncheckedItems switch to the
 * framed list options, following the same pattern. Each property reads and writes the assigned
 * StatusList, and setters notify only on a real change. Private Reset and ShouldSerialize methods
 * compare against the values captured by InitializeDefaultValues.
 */
using System.ComponentModel;
using System.Drawing;


namespace PrireLin.Components.GUI.NativeControls
{
    public class StatusListOptions : FramedListBaseOptions
    {
        #region Default values
        #region CheckedImage
        /// <summary>
        /// Holds a reference to the Bitmap the control had at capture time, not a copy of its
        /// pixels.
        /// </summary>
        Bitmap defaultCheckedImage;
        #endregion

        #region UncheckedImage
        Bitmap defaultUncheckedImage;
        #endregion

        #region ShowUncheckedItems
        bool defaultShowUncheckedItems;
        #endregion
        #endregion


        #region Constructor
        public StatusListOptions(StatusList assignedStatusList)
            : base(assignedStatusList)
        { }
        #endregion


        #region Properties
        /// <summary>
        /// Yields null if the stored control is not a StatusList, in which case the properties
        /// below throw.
        /// </summary>
        protected StatusList AssignedStatusList
        {
            get
            {
                return assignedControl as StatusList;
            }
        }

        #region CheckedImage
        [Category("StatusList"),
        DefaultValue(typeof(Bitmap), ""),
        Description("Image for a checked item."),
        TypeConverter(typeof(BitmapTypeConverter))]
        public Bitmap CheckedImage
        {
            get
            {
                return AssignedStatusList.CheckedImage;
            }
            set
            {
                // Bitmap does not overload inequality, so this is a reference check: assigning
                // another Bitmap with identical pixels still counts as a change and raises the
                // event.
                if (value != AssignedStatusList.CheckedImage)
                {
                    AssignedStatusList.CheckedImage = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("CheckedImage"));
                }
            }
        }

        void ResetCheckedImage()
        {
            CheckedImage = defaultCheckedImage;
        }

        /// <summary>
        /// Also reference-based: the image is persisted whenever it is not the very Bitmap object
        /// held when the defaults were captured.
        /// </summary>
        bool ShouldSerializeCheckedImage()
        {
            return CheckedImage != defaultCheckedImage;
        }
        #endregion


        #region UncheckedImage
        [Category("StatusList"),
        DefaultValue(typeof(Bitmap), ""),
        Description("Image for an unchecked item."),
        TypeConverter(typeof(BitmapTypeConverter))]
        public Bitmap UncheckedImage
        {
            get
            {
                return AssignedStatusList.UncheckedImage;
            }
            set
            {
                if (value != AssignedStatusList.UncheckedImage)
                {
                    AssignedStatusList.UncheckedImage = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("UncheckedImage"));
                }
            }
        }

        void ResetUncheckedImage()
        {
            UncheckedImage = defaultUncheckedImage;
        }

        bool ShouldSerializeUncheckedImage()
        {
            return UncheckedImage != defaultUncheckedImage;
        }
        #endregion


        #region ShowUncheckedItems
        [Category("StatusList"),
        DefaultValue(false),
        Description("Determine if the list should show unchecked items.")]
        public bool ShowUncheckedItems
        {
            get
            {
                return AssignedStatusList.ShowUncheckedItems;
            }
            set
            {
                if (value != AssignedStatusList.ShowUncheckedItems)
                {
                    AssignedStatusList.ShowUncheckedItems = value;
                    OnPropertiesChanged(new PropertyChangedEventArgs("ShowUncheckedItems"));
                }
            }
        }

        void ResetShowUncheckedItems()
        {
            ShowUncheckedItems = defaultShowUncheckedItems;
        }

        bool ShouldSerializeShowUncheckedItems()
        {
            return ShowUncheckedItems != defaultShowUncheckedItems;
        }
        #endregion
        #endregion


        /// <summary>
        /// Calls the base first so the framing defaults are captured too, then snapshots the two
        /// image references and the visibility flag. Resetting an image later reassigns that same
        /// Bitmap object.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();

            defaultCheckedImage = AssignedStatusList.CheckedImage;
            defaultUncheckedImage = AssignedStatusList.UncheckedImage;
            defaultShowUncheckedItems = AssignedStatusList.ShowUncheckedItems;
        }
    }
}
