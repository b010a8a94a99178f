using System;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
    /// <summary>
    /// Contains all (analysis) information about a layer
    /// </summary>
    public class LayerAnalysisData : ICloneable
    {
        #region fields

        private EventHandler am = null;
        private AnalysisLayer analysisLayer;
        private string caption = "";
        private bool visible = true;
        /// <summary>
        /// Layers that are not selectable are skipped by ShowAll and HideAll but can still be shown
        /// or hidden through Visible directly.
        /// </summary>
        private bool selectable = true;
        private int top;
        private int height;
        private AnalysisOutputData data;

        #endregion

        #region Events

        /// <summary>
        /// Raised, if the layer visibility was changed
        /// </summary>
        public event EventHandler VisibleChanged
        {
            // Lock-free subscription: the combine is retried if another thread replaced the
            // delegate in the meantime.
            add
            {
                EventHandler oldValue, newValue;
                do
                {
                    oldValue = this.am;
                    newValue = (EventHandler)System.Delegate.Combine(oldValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.am, newValue, oldValue) != oldValue);

            }
            remove
            {
                EventHandler oldValue, newValue;
                do
                {
                    oldValue = this.am;
                    newValue = (EventHandler)System.Delegate.Remove(oldValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.am, newValue, oldValue) != oldValue);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A null or empty caption falls back to data.Caption, and to an empty string if that is
        /// also null. In that case data must not be null.
        /// </summary>
        internal LayerAnalysisData(AnalysisLayer analysisLayer, string caption, AnalysisOutputData data, bool visible = true)
        {
            this.analysisLayer = analysisLayer;
            this.data = data;
            this.visible = visible;
            if (!String.IsNullOrEmpty(caption))
            {
                this.caption = caption;
            }
            else
            {
                this.caption = data.Caption ?? string.Empty;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the analysis layer this AnalysisOutput refers to
        /// </summary>
        public AnalysisLayer AnalysisLayer
        {
            get { return this.analysisLayer; }
        }

        /// <summary>
        /// Gets the caption entered for this analysis layer
        /// </summary>
        public string Caption
        {
            get { return this.caption; }
        }

        /// <summary>
        /// Gets / sets whether the layer is selectable
        /// </summary>
        public bool Selectable
        {
            get { return this.selectable; }
            set { this.selectable = value; }
        }

        /// <summary>
        /// Gets/ sets whether the data should be shown or not
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                // The event fires only on an actual change. Assigning the current value raises
                // nothing.
                if (value != this.visible)
                {
                    this.visible = value;
                    if (this.am != null)
                        this.am(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets / sets the top pixel position of this layer within the oscilloscope
        /// </summary>
        internal int Top
        {
            get { return this.top; }
            set { this.top = value; }
        }

        /// <summary>
        /// Gets / sets the height (in pixel) of this layer within the oscilloscope
        /// </summary>
        internal int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        /// Gets the bottom pixel position of this layer within the oscilloscope (calculated by Top + Height)
        /// </summary>
        internal int Bottom
        {
            // The end position is exclusive. For example, Top 20 and Height 15 give 35, the first
            // pixel below the layer.
            get { return this.top + this.height; }
        }

        /// <summary>
        /// The analysis data generated
        /// </summary>
        public AnalysisOutputData Data
        {
            get { return data; }
        }

        #endregion

        #region ICloneable members

        public object Clone()
        {
            // Shallow copy: the clone shares the same AnalysisOutputData instance with the
            // original.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
