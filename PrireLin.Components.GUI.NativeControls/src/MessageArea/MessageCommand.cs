/*
 * Holds a command with a caption, an enabled flag and an arbitrary tag, and lets the code that
 * shows it raise Click through OnClick. Caption and Enabled raise PropertyChanged only when the
 * new value differs from the old one. Changing Tag raises no notification.
 */
using System;
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
    public class MessageCommand
    {
        #region Events
        public event EventHandler Click;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Consructors
        public MessageCommand(string caption):this(caption, true, null)
        {
        }

        public MessageCommand(string caption, EventHandler clickEventHandler)
            : this(caption, true, clickEventHandler)
        {
        }

        /// <summary>
        /// A given handler is subscribed to Click. Fields are assigned directly, so no
        /// PropertyChanged fires during construction. The two shorter overloads create an enabled
        /// command with no tag.
        /// </summary>
        public MessageCommand(string caption, bool enabled, EventHandler clickEventHandler, object tag = null)
        {
            this.caption = caption;
            this.enabled = enabled;
            this.tag = tag;
            if (clickEventHandler != null)
            {
                this.Click += clickEventHandler;
            }
        }
        #endregion
        #region Fields
        private string caption;
        private bool enabled = true;
        private object tag;
        #endregion
        #region Properties
        public string Caption
        {
            get { return caption; }
            set
            {
                // String inequality is ordinal, so assigning an identical caption raises nothing.
                if (value != caption)
                {
                    caption = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Caption"));
                }
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // Listeners see PropertyChanged only after the field already holds the new value.
                if (value != enabled)
                {
                    enabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Enabled"));
                }
            }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value;}
        }
        #endregion
        #region Handlers
        /// <summary>
        /// Public so the code displaying the command can raise Click; Enabled is not consulted
        /// here.
        /// </summary>
        public virtual void OnClick(EventArgs e)
        {
            if (this.Click != null)
            {
                this.Click(this, e);
            }
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }
        #endregion
    }
}
