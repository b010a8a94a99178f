/*
 * Holds the data of one message and raises PropertyChanged only after a setter really changes a
 * value, so the views bound to it redraw on real changes alone. Each setter compares old and new
 * values first: strings by content, enums and bools by value, and the Image by reference.
 * Assigning the same value twice therefore raises at most one event. The constructors write the
 * fields directly and raise nothing. Commands has no setter and Tag raises no event, so neither is
 * ever reported as a change here.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
    /// <summary>
    /// A message for a <see cref="MessageArea"/>: caption, text, image and commands. Every change
    /// of a property is reported through PropertyChanged, so the entries showing the message
    /// follow it.
    /// </summary>
    public class MessageTemplate : IMessageTemplate
    {
        private MessageLayout layout = MessageLayout.None;
        private MessageAttractAttention attractAttention = MessageAttractAttention.None;
        private string caption;
        private string text;
        private Image image;
        private string imageDescription;
        private bool readOnly;
        private bool enabled = true;
        private bool visible = true;
        /// <summary>
        /// Created once per template and never replaced, since Commands only has a getter; callers
        /// edit its contents in place.
        /// </summary>
        private MessageCommandCollection commands = new MessageCommandCollection();
        private FontStyle commandStyle = FontStyle.Regular;
        private FontStyle commandStyleHot = FontStyle.Underline;
        private object tag;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both shorter constructors go through the four-argument one with MessageLayout.None; this
        /// one also passes a null image.
        /// </summary>
        public MessageTemplate(string caption, string text)
            : this(caption, text, MessageLayout.None, null)
        {
        }

        public MessageTemplate(string caption, string text, Image image)
            : this(caption, text, MessageLayout.None, image)
        {
        }

        public MessageTemplate(string caption, string text, MessageLayout layout, Image image)
        {
            this.caption = caption;
            this.text = text;
            this.layout = layout;
            this.image = image;
        }

        public MessageLayout Layout
        {
            get { return layout; }
            set { if (value != layout) { layout = value; OnPropertyChanged("Layout"); } }
        }

        public MessageAttractAttention AttractAttention
        {
            get { return attractAttention; }
            set { if (value != attractAttention) { attractAttention = value; OnPropertyChanged("AttractAttention"); } }
        }

        public string Caption
        {
            get { return caption; }
            set { if (value != caption) { caption = value; OnPropertyChanged("Caption"); } }
        }

        public string Text
        {
            get { return text; }
            set { if (value != text) { text = value; OnPropertyChanged("Text"); } }
        }

        public Image Image
        {
            get { return image; }
            // Compares by reference, so assigning a different Image object with the same pixels
            // still raises Image.
            set { if (value != image) { image = value; OnPropertyChanged("Image"); } }
        }

        public string ImageDescription
        {
            get { return imageDescription; }
            set { if (value != imageDescription) { imageDescription = value; OnPropertyChanged("ImageDescription"); } }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { if (value != readOnly) { readOnly = value; OnPropertyChanged("ReadOnly"); } }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { if (value != enabled) { enabled = value; OnPropertyChanged("Enabled"); } }
        }

        public bool Visible
        {
            get { return visible; }
            set { if (value != visible) { visible = value; OnPropertyChanged("Visible"); } }
        }

        public MessageCommandCollection Commands
        {
            get { return commands; }
        }

        public FontStyle CommandStyle
        {
            get { return commandStyle; }
            set { if (value != commandStyle) { commandStyle = value; OnPropertyChanged("CommandStyle"); } }
        }

        public FontStyle CommandStyleHot
        {
            get { return commandStyleHot; }
            set { if (value != commandStyleHot) { commandStyleHot = value; OnPropertyChanged("CommandStyleHot"); } }
        }

        public object Tag
        {
            get { return tag; }
            // Stores any caller object without raising PropertyChanged, unlike the other setters.
            set { tag = value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied into a local before the null check, so a handler removed from
            // another thread between the check and the call cannot leave a null delegate to
            // invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
