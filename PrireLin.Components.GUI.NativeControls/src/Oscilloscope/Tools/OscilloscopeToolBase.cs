/*
 * Base class for oscilloscope tools. It holds the shared theme, localization, display data, zoom
 * manager, label and data store. Initialize supplies the collaborators and Set supplies the data.
 * From then on, every public input and paint entry point forwards to its protected Core method,
 * until Reset clears the store again. Activate and Deactivate only toggle Active; subclasses add
 * their own behaviour around them. Tools report cursor and selection changes through events, and
 * can use AutoScrollImpl for timer-driven scrolling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools
{
    public abstract class OscilloscopeToolBase : IOscilloscopeTool
    {
        public const int SlowScrollBorder = 10;
        public event EventHandler SelectionChanged;
        public event CursorEventHandler CursorChanged;

        /// <summary>
        /// Wraps a WinForms timer that calls a delegate every interval; Active is true while a
        /// timer exists, and StartPoint, Step and Tag are only stored here for the delegate's own
        /// use.
        /// </summary>
        protected class AutoScrollImpl
        {
            public delegate void ScrollDelegate();
            private System.Windows.Forms.Timer timer;
            private ScrollDelegate scrollDelegate;
            private Point startPoint;
            private double step;
            private object tag;

            public bool Active
            {
                get { return timer != null; }
            }

            public Point StartPoint
            {
                get { return startPoint; }
                set { startPoint = value; }
            }

            public double Step
            {
                get { return step; }
                set { step = value; }
            }

            public object Tag
            {
                get { return tag; }
                set { tag = value; }
            }

            public void Start(int interval, ScrollDelegate scrollDelegate)
            {
                // Stopping first disposes any earlier timer, so at most one timer per instance is
                // ever ticking.
                Stop();
                this.scrollDelegate = scrollDelegate;
                timer = new System.Windows.Forms.Timer();
                timer.Interval = interval;
                timer.Tick += new EventHandler(timer_Tick);
                timer.Start();

                // Runs the first scroll step right away instead of waiting one interval; the
                // sender is the new timer, so the guard in timer_Tick passes.
                timer_Tick(timer, EventArgs.Empty);
            }

            public void Start(int interval, ScrollDelegate scrollDelegate, Point startPoint, double step)
            {
                // These are set before Start; Stop does not clear them, so they persist until
                // overwritten.
                StartPoint = startPoint;
                Step = step;
                Start(interval, scrollDelegate);
            }

            public void Stop()
            {
                // Calling Stop when nothing is running does nothing; after it, Active is false and
                // a new Start is needed.
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                    scrollDelegate = null;
                }
            }

            void timer_Tick(object sender, EventArgs e)
            {
                // Ticks from a timer that is no longer the current one are ignored.
                if (sender == timer && scrollDelegate != null)
                {
                    scrollDelegate();
                }
            }
        }

        private OscilloscopeDataStore dataStore;
        private OscilloscopeTheme theme;
        private OscilloscopeLocalization localization;
        private DisplayData displayData;
        private OscilloscopeLabel label;
        private ZoomManager zoomManager;
        /// <summary>
        /// Created once per tool and reused across every Start/Stop cycle.
        /// </summary>
        private AutoScrollImpl autoScroll = new AutoScrollImpl();
        private bool active;

        public OscilloscopeToolBase()
        {
        }

        protected OscilloscopeDataStore DataStore
        {
            get { return dataStore; }
        }

        protected OscilloscopeLabel Label
        {
            get { return label; }
        }

        protected OscilloscopeLocalization Localization
        {
            get { return localization; }
        }

        protected OscilloscopeTheme Theme
        {
            get { return theme; }
        }

        protected DisplayData DisplayData
        {
            get { return displayData; }
        }

        protected ZoomManager ZoomManager
        {
            get { return zoomManager; }
        }

        protected AutoScrollImpl AutoScroll
        {
            get { return autoScroll; }
        }

        protected bool Initialized
        {
            // True once Initialize has been called with a non-null label.
            get { return label != null; }
        }

        public bool Active
        {
            get { return active; }
        }

        public virtual string ToolbarTooltip
        {
            // Defaults to the runtime type name, for example "GenericTool" for that subclass.
            get { return GetType().Name; }
        }

        public virtual Bitmap ToolbarImage
        {
            get { return null; }
        }


        /// <summary>
        /// May be called repeatedly. Plain references are simply replaced, but the localization
        /// subscription changes only when a different instance is passed. The old handler is
        /// removed first, so a tool never listens to two localization objects.
        /// </summary>
        public void Initialize(OscilloscopeTheme theme, OscilloscopeLocalization localization, DisplayData displayData, ZoomManager zoomManager, OscilloscopeLabel label)
        {
            this.label = label;
            this.displayData = displayData;
            this.theme = theme;
            this.zoomManager = zoomManager;

            if (localization != this.localization)
            {
                if (this.localization != null)
                {
                    this.localization.PropertyChanged -= new PropertyChangedEventHandler(Localization_PropertyChanged);
                }
                this.localization = localization;
                this.localization.PropertyChanged += new PropertyChangedEventHandler(Localization_PropertyChanged);
                // A null property name in PropertyChangedEventArgs conventionally means all
                // properties changed, so subclasses refresh every localized text.
                OnLocalizationChanged(new PropertyChangedEventArgs(null));
            }
        }

        public virtual void Set(OscilloscopeDataStore dataStore)
        {
            // A non-null store enables the forwarding of input and paint events below.
            this.dataStore = dataStore;
        }

        public virtual void Reset()
        {
            // After Reset, every On* entry point returns without calling its Core method.
            this.dataStore = null;
        }

        /// <summary>
        /// Every public event entry point follows this pattern: it reaches the Core override only
        /// while a data store is set, so subclasses may rely on DataStore being non-null there.
        /// </summary>
        public void OnMouseDown(MouseEventArgs e)
        {
            if (dataStore != null)
            {
                OnMouseDownCore(e);
            }
        }

        protected virtual void OnMouseDownCore(MouseEventArgs e)
        {
        }

        public void OnMouseMove(MouseEventArgs e)
        {
            if (dataStore != null)
            {
                OnMouseMoveCore(e);
            }
        }

        protected virtual void OnMouseMoveCore(MouseEventArgs e)
        {
        }

        public void OnMouseUp(MouseEventArgs e)
        {
            if (dataStore != null)
            {
                OnMouseUpCore(e);
            }
        }

        protected virtual void OnMouseUpCore(MouseEventArgs e) 
        {
        }

        public void OnMouseClick()
        {
            if (dataStore != null)
            {
                OnMouseClickCore();
            }
        }

        protected virtual void OnMouseClickCore()
        {
        }

        public void OnMouseDoubleClick()
        {
            if (dataStore != null)
            {
                OnMouseDoubleClickCore();
            }
        }

        protected virtual void OnMouseDoubleClickCore()
        {
        }

        public void OnMouseWheel(MouseEventArgs e)
        {
            if (dataStore != null)
            {
                OnMouseWheelCore(e);
            }
        }

        protected virtual void OnMouseWheelCore(MouseEventArgs e) 
        {
        }

        public void OnKeyDown(KeyEventArgs e)
        {
            if (dataStore != null)
            {
                OnKeyDownCore(e);
            }
        }

        protected virtual void OnKeyDownCore(KeyEventArgs e)
        {
        }

        public void OnKeyUp(KeyEventArgs e)
        {
            if (dataStore != null)
            {
                OnKeyUpCore(e);
            }
        }

        protected virtual void OnKeyUpCore(KeyEventArgs e) 
        {
        }

        public void OnPaint(System.Drawing.Bitmap destBitmap, System.Drawing.Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData)
        {
            if (dataStore != null)
            {
                // Theme and display data come in as arguments here rather than from the fields set
                // by Initialize.
                OnPaintCore(destBitmap, destGraphics, theme, displayData);
            }
        }
        /// <summary>
        /// Abstract so every tool must define its own drawing, even if it is empty.
        /// </summary>
        protected abstract void OnPaintCore(System.Drawing.Bitmap destBitmap, System.Drawing.Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData);

        public virtual void Activate(bool returnFromGenericMode)
        {
            // Active is just a flag; the returnFromGenericMode argument is passed on for overrides
            // to use.
            active = true;
        }

        public virtual void Deactivate(bool switchToGenericMode)
        {
            active = false;
        }

        #region Private Helper Methods
        void Localization_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards localization changes from the subscribed object to the overridable hook.
            OnLocalizationChanged(e);
        }

        protected virtual void OnLocalizationChanged(PropertyChangedEventArgs e)
        {
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            // Raised with this tool as the sender; it does nothing when no handler is attached.
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        protected virtual void OnCursorChanged(CursorEventArgs e)
        {
            // Same pattern as OnSelectionChanged; subclasses call it to ask the host to change the
            // mouse cursor.
            if (CursorChanged != null)
            {
                CursorChanged(this, e);
            }
        }
        #endregion
    }
}
