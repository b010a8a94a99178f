using System;
using System.Collections;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
    /// <summary>
    /// A list of LayerAnalysisData (the analysis data of a series of bitstreams)
    /// </summary>
    public class AnalysisData : CollectionBase, ICloneable
    {
        #region fields

        /// <summary>
        /// Each layer's VisibleChanged is forwarded as LayerVisibilityChanged, with the changed
        /// layer as the event's object.
        /// </summary>
        private ObjectEventHandler al = null;
        private int layerVisibilityChangedEventSuspended = 0;
        private bool layerVisibilityChangedEventRaised = false;
        private int sectionMarkerHeight = 0;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the visibility of one of the contained LayerAnalysisData is going to be changed
        /// </summary>
        public event ObjectEventHandler LayerVisibilityChanged
        {
            // Lock-free subscription: if another thread replaced the delegate between the read and
            // the swap, CompareExchange fails and the combine is retried.
            add
            {
                ObjectEventHandler oldValue, newValue;
                do
                {
                    oldValue = this.al;
                    newValue = (ObjectEventHandler)System.Delegate.Combine(oldValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.al, newValue, oldValue) != oldValue);

            }
            remove
            {
                ObjectEventHandler oldValue, newValue;
                do
                {
                    oldValue = this.al;
                    newValue = (ObjectEventHandler)System.Delegate.Remove(oldValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.al, newValue, oldValue) != oldValue);
            }
        }

        #endregion

        #region Constructor

        internal AnalysisData()
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets a particular LayerAnalysisData instance's analysis data by index
        /// </summary>
        public virtual LayerAnalysisData this[int index]
        {
            get { return (LayerAnalysisData)this.List[index]; }
        }

        /// <summary>
        /// Gets a particular LayerAnalysisData instance's analysis data by analysis layer
        /// </summary>
        /// <remarks>
        /// If no analysis data for the given analysis layer is contained, null will be returned
        /// </remarks>
        /// <param name="analysisLayer">The analysis layer to get the analysis data for</param>
        /// <returns>The analysis data for the given analysis layer if contained, otherwise null</returns>
        public LayerAnalysisData this[AnalysisLayer analysisLayer]
        {
            get
            {
                // Returns the first layer with a matching AnalysisLayer, or null if there is none.
                foreach (LayerAnalysisData ao in this.List)
                {
                    if (ao.AnalysisLayer == analysisLayer)
                        return ao;
                }

                return null;
            }
        }


        /// <summary>
        /// Gets the height of the section markers as defined by the analysis data
        /// </summary>
        /// <remarks>
        /// The section height is defined by the Layer1_Bits and Layer1_Sections layer.
        /// </remarks>
        public int SectionMarkerHeight
        {
            get { return this.sectionMarkerHeight; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Makes all contained LayerAnalysisData instances visible
        /// </summary>
        public void ShowAll()
        {
            // While the event is suspended, the changes to all layers are collected into at most
            // one LayerVisibilityChanged, fired after the loop. Layers that are not Selectable
            // keep their visibility.
            this.SuspendLayerVisibilityChangedEvent();
            foreach (LayerAnalysisData ao in this.List)
            {
                if (ao.Selectable)
                    ao.Visible = true;
            }
            this.ResumeLayerVisibilityChangedEvent(true);
        }

        /// <summary>
        /// makes all contained LayerAnalysisData instances invisible
        /// </summary>
        public void HideAll()
        {
            this.SuspendLayerVisibilityChangedEvent();
            foreach (LayerAnalysisData ao in this.List)
            {
                if (ao.Selectable)
                    ao.Visible = false;
            }
            this.ResumeLayerVisibilityChangedEvent(true);
        }

        #endregion

        #region suspend / resume layer visibility changed event

        /// <summary>
        /// Suspends LayerVisibilityChanged event
        /// </summary>
        private void SuspendLayerVisibilityChangedEvent()
        {
            // Suspension is counted so it can nest. The pending flag is cleared only when the
            // outermost suspension begins.
            if (this.layerVisibilityChangedEventSuspended == 0)
                this.layerVisibilityChangedEventRaised = false;
            this.layerVisibilityChangedEventSuspended++;
        }

        /// <summary>
        /// Resumes LayerVisibilityChanged event
        /// </summary>
        /// <param name="raiseEvent">Defines, whether to raise the event immediately, if raised during suspended period</param>
        private void ResumeLayerVisibilityChangedEvent(bool raiseEvent)
        {
            this.layerVisibilityChangedEventSuspended--;
            // The event fires only when the count is back to zero and a change happened. With
            // raiseEvent false, the pending change is dropped.
            if (this.layerVisibilityChangedEventSuspended == 0 && this.layerVisibilityChangedEventRaised)
            {
                if (raiseEvent)
                    this.Layer_VisibleChanged(null, EventArgs.Empty);
            }
            this.layerVisibilityChangedEventRaised = false;
        }

        #endregion

        #region Event-Handler private

        private void Layer_VisibleChanged(object sender, EventArgs e)
        {
            // While the event is suspended, a change is only recorded, to be raised on resume.
            if (this.layerVisibilityChangedEventSuspended == 0)
            {
                // raise event
                if (this.al != null)
                    this.al(this, new ObjectEventArgs(sender));
            }
            else
                this.layerVisibilityChangedEventRaised = true;
        }

        #endregion

        internal void SetSectionMarkerHeight(int value)
        {
            this.sectionMarkerHeight = value;
        }

        #region collection methods

        /// <summary>
        /// Gets the index of the given LayerAnalysis in the AnalysisData, if contained, otherwise -1
        /// </summary>
        public virtual int IndexOf(LayerAnalysisData item)
        {
            return this.List.IndexOf(item);
        }

        /// <summary>
        /// Adds the given LayerAnalysis to the end of this AnalysisData 
        /// </summary>
        /// <param name="item">The analysis data to add</param>
        /// <returns>index of the added LayerAnalysis, or -1 if the LayerAnalysis was not added</returns>
        internal virtual int Add(LayerAnalysisData item)
        {
            return this.List.Add(item);
        }

        /// <summary>
        /// Removes the given LayerAnalysis from this AnalysisData
        /// </summary>
        /// <param name="item">The analysis data to remove</param>
        /// <remarks>If the LayerAnalysis is not contained in this AnalysisData, nothing happens</remarks>
        internal virtual void Remove(LayerAnalysisData item)
        {
            this.List.Remove(item);
        }

        /// <summary>
        /// Copies the contained analysis data to the given array, starting at the given index
        /// </summary>
        public virtual void CopyTo(System.Array array, int index)
        {
            this.List.CopyTo(array, index);
        }

        /// <summary>
        /// InnerList.AddRange bypasses CollectionBase's On*Complete hooks, so layers added this way
        /// are subscribed to VisibleChanged here.
        /// </summary>
        internal virtual void AddRange(AnalysisData collection)
        {
            this.InnerList.AddRange(collection);
            foreach (LayerAnalysisData ao in collection)
                ao.VisibleChanged += new EventHandler(this.Layer_VisibleChanged);
        }

        internal virtual void AddRange(LayerAnalysisData[] collection)
        {
            this.InnerList.AddRange(collection);
            foreach (LayerAnalysisData ao in collection)
                ao.VisibleChanged += new EventHandler(this.Layer_VisibleChanged);
        }

        /// <summary>
        /// Returns true if this collection contains the given LayerAnalysis
        /// </summary>
        /// <param name="item">The analysis data to check whether it is contained</param>
        /// <returns>true if this collection contains the given analysis data, otherwise false</returns>
        public virtual bool Contains(LayerAnalysisData item)
        {
            return this.List.Contains(item);
        }

        /// <summary>
        /// Inserts the given LayerAnalysis at the given index
        /// </summary>
        internal virtual void Insert(int index, LayerAnalysisData item)
        {
            this.List.Insert(index, item);
        }

        /// <summary>
        /// Add and Insert go through List, so every layer added that way gets subscribed here.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            (value as LayerAnalysisData).VisibleChanged += new EventHandler(this.Layer_VisibleChanged);
        }

        /// <summary>
        /// Replacing a layer moves the subscription to the new instance, so the old one no longer
        /// raises events for this collection.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            (oldValue as LayerAnalysisData).VisibleChanged -= new EventHandler(this.Layer_VisibleChanged);
            (newValue as LayerAnalysisData).VisibleChanged += new EventHandler(this.Layer_VisibleChanged);
        }

        /// <summary>
        /// Unsubscribes so that a removed layer no longer raises LayerVisibilityChanged.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            (value as LayerAnalysisData).VisibleChanged -= new EventHandler(this.Layer_VisibleChanged);
        }

        #endregion

        #region ICloneable members

        /// <summary>
        /// Clones this AnalysisData
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            AnalysisData result = new AnalysisData();
            result.sectionMarkerHeight = this.sectionMarkerHeight;

            for (int i = 0; i < this.Count; i++)
            {
                // Adding through Add subscribes each clone to the result's Layer_VisibleChanged.
                result.Add(this[i].Clone() as LayerAnalysisData);
            }
            return result;
        }

        #endregion
    }
}
