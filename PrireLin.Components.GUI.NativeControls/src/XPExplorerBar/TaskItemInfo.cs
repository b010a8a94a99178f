using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
    /// <summary>
    /// The display settings of a <see cref="TaskItem"/>. A set of custom settings starts empty
    /// (every value unset) and is merged over the system settings: set values win, unset ones
    /// fall back to the system values.
    /// </summary>
    [TypeConverter(typeof(TaskItemInfoConverter))]
    public class TaskItemInfo : ICloneable
    {
        private Color linkColor;
        private Color hotLinkColor;
        private FontStyle fontDecoration;
        private FontStyle selectedFontDecoration;
        private bool fontDecorationSet;
        private bool selectedFontDecorationSet;
        private Image selectedImage;
        private Padding padding;
        private Margin margin;
        private TaskItem owner;

        /// <summary>Creates the system default settings.</summary>
        public TaskItemInfo()
        {
            linkColor = SystemColors.HotTrack;
            hotLinkColor = SystemColors.Highlight;
            fontDecoration = FontStyle.Underline;
            selectedFontDecoration = FontStyle.Regular;
            fontDecorationSet = true;
            selectedFontDecorationSet = true;
            padding = new Padding(6, 0, 4, 0);
            margin = new Margin(0, 0, 0, 4);
        }

        [Browsable(false)]
        public TaskItem Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        public Color LinkColor
        {
            get { return linkColor; }
            set { linkColor = value; OnChanged(); }
        }

        public Color HotLinkColor
        {
            get { return hotLinkColor; }
            set { hotLinkColor = value; OnChanged(); }
        }

        public FontStyle FontDecoration
        {
            get { return fontDecoration; }
            set { fontDecoration = value; fontDecorationSet = true; OnChanged(); }
        }

        public FontStyle SelectedFontDecoration
        {
            get { return selectedFontDecoration; }
            set { selectedFontDecoration = value; selectedFontDecorationSet = true; OnChanged(); }
        }

        [DefaultValue(null)]
        public Image SelectedImage
        {
            get { return selectedImage; }
            set { selectedImage = value; OnChanged(); }
        }

        public Padding Padding
        {
            get { return padding; }
            set { padding = value ?? Padding.Empty; OnChanged(); }
        }

        public Margin Margin
        {
            get { return margin; }
            set { margin = value ?? Margin.Empty; OnChanged(); }
        }

        /// <summary>Gets whether no value is set.</summary>
        [Browsable(false)]
        public bool IsDefaultEmpty
        {
            get
            {
                return linkColor == Color.Empty && hotLinkColor == Color.Empty && !fontDecorationSet &&
                    !selectedFontDecorationSet && selectedImage == null && padding.IsEmpty && margin.IsEmpty;
            }
        }

        /// <summary>Unsets every value, so that a merge takes all values from the system settings.</summary>
        public void SetDefaultEmptyValues()
        {
            linkColor = Color.Empty;
            hotLinkColor = Color.Empty;
            fontDecoration = FontStyle.Regular;
            selectedFontDecoration = FontStyle.Regular;
            fontDecorationSet = false;
            selectedFontDecorationSet = false;
            selectedImage = null;
            padding = (Padding)Padding.Empty.Clone();
            margin = (Margin)Margin.Empty.Clone();
            OnChanged();
        }

        /// <summary>Returns a copy of these settings with every value set in <paramref name="custom"/> taken from there.</summary>
        public TaskItemInfo Merge(TaskItemInfo custom)
        {
            TaskItemInfo result = (TaskItemInfo)Clone();
            if (custom == null)
                return result;
            if (custom.linkColor != Color.Empty) result.linkColor = custom.linkColor;
            if (custom.hotLinkColor != Color.Empty) result.hotLinkColor = custom.hotLinkColor;
            if (custom.fontDecorationSet) result.fontDecoration = custom.fontDecoration;
            if (custom.selectedFontDecorationSet) result.selectedFontDecoration = custom.selectedFontDecoration;
            if (custom.selectedImage != null) result.selectedImage = custom.selectedImage;
            if (!custom.padding.IsEmpty) result.padding = (Padding)custom.padding.Clone();
            if (!custom.margin.IsEmpty) result.margin = (Margin)custom.margin.Clone();
            return result;
        }

        public object Clone()
        {
            TaskItemInfo clone = (TaskItemInfo)MemberwiseClone();
            clone.owner = null;
            clone.padding = (Padding)padding.Clone();
            clone.margin = (Margin)margin.Clone();
            return clone;
        }

        private void OnChanged()
        {
            if (owner != null)
                owner.OnCustomSettingsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The serializable form of the custom settings (images as PNG bytes).
        /// </summary>
        [Serializable]
        public class TaskItemInfoSurrogate : ISerializable
        {
            public int Version = 4100;
            public string LinkColor;
            public string HotLinkColor;
            public FontStyle FontDecoration;
            public FontStyle SelectedFontDecoration;
            public bool FontDecorationSet;
            public bool SelectedFontDecorationSet;
            public byte[] SelectedImage;
            public Padding Padding;
            public Margin Margin;

            public TaskItemInfoSurrogate()
            {
            }

            public void Load(TaskItemInfo info)
            {
                LinkColor = ThemeManager.ConvertColorToString(info.linkColor);
                HotLinkColor = ThemeManager.ConvertColorToString(info.hotLinkColor);
                FontDecoration = info.fontDecoration;
                SelectedFontDecoration = info.selectedFontDecoration;
                FontDecorationSet = info.fontDecorationSet;
                SelectedFontDecorationSet = info.selectedFontDecorationSet;
                SelectedImage = ThemeManager.ConvertImageToByteArray(info.selectedImage);
                Padding = (Padding)info.padding.Clone();
                Margin = (Margin)info.margin.Clone();
            }

            public TaskItemInfo Save()
            {
                TaskItemInfo info = new TaskItemInfo();
                info.linkColor = ThemeManager.ConvertStringToColor(LinkColor);
                info.hotLinkColor = ThemeManager.ConvertStringToColor(HotLinkColor);
                info.fontDecoration = FontDecoration;
                info.selectedFontDecoration = SelectedFontDecoration;
                info.fontDecorationSet = FontDecorationSet;
                info.selectedFontDecorationSet = SelectedFontDecorationSet;
                info.selectedImage = ThemeManager.ConvertByteArrayToImage(SelectedImage);
                info.padding = Padding ?? (Padding)Padding.Empty.Clone();
                info.margin = Margin ?? (Margin)Margin.Empty.Clone();
                return info;
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Version", Version);
                info.AddValue("LinkColor", LinkColor);
                info.AddValue("HotLinkColor", HotLinkColor);
                info.AddValue("FontDecoration", FontDecoration);
                info.AddValue("SelectedFontDecoration", SelectedFontDecoration);
                info.AddValue("FontDecorationSet", FontDecorationSet);
                info.AddValue("SelectedFontDecorationSet", SelectedFontDecorationSet);
                info.AddValue("SelectedImage", SelectedImage);
                info.AddValue("Padding", Padding);
                info.AddValue("Margin", Margin);
            }

            protected TaskItemInfoSurrogate(SerializationInfo info, StreamingContext context)
            {
                Version = info.GetInt32("Version");
                LinkColor = info.GetString("LinkColor");
                HotLinkColor = info.GetString("HotLinkColor");
                FontDecoration = (FontStyle)info.GetValue("FontDecoration", typeof(FontStyle));
                SelectedFontDecoration = (FontStyle)info.GetValue("SelectedFontDecoration", typeof(FontStyle));
                FontDecorationSet = info.GetBoolean("FontDecorationSet");
                SelectedFontDecorationSet = info.GetBoolean("SelectedFontDecorationSet");
                SelectedImage = (byte[])info.GetValue("SelectedImage", typeof(byte[]));
                Padding = (Padding)info.GetValue("Padding", typeof(Padding));
                Margin = (Margin)info.GetValue("Margin", typeof(Margin));
            }
        }
    }

    /// <summary>Shows the task item settings as expandable properties.</summary>
    internal class TaskItemInfoConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is TaskItemInfo)
                return "";
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
