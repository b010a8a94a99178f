/*
 * Keeps one primary oscilloscope data set, an optional separate display copy and a growing list of
 * shadow clones, and merges their change notifications into the store's own DataChanged and
 * PropertiesChanged events tagged with the DataSource they came from. Bulk operations such as
 * CutData and the property forwarders apply the same change to every held copy while the store's
 * own events are suspended. They then raise a single combined event. Enumeration yields the
 * display data (or the primary data when no display copy exists) together with the shadows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
    /// <summary>
    /// Manage shadow data, display data and data
    /// </summary>
    public class OscilloscopeDataStore : IEnumerable<OscilloscopeData>
    {
        #region public enums
        /// <summary>
        /// Flag values can be OR-ed, so one event can report that several copies changed at once.
        /// </summary>
        [Flags]
        public enum DataSource
        {
            Data = 0x1,
            DisplayData = 0x2,
            ShadowData = 0x4,
            All = 0x1 | 0x2 | 0x4
        };
        #endregion public enums

        #region event handling

        /// <summary>
        /// Raised for changes forwarded from any held data object and once after each bulk
        /// operation; it stays silent while dataChangedEventSuspended is set.
        /// </summary>
        public event EventHandler<DataChangedEventArgs> DataChanged;

        public class DataChangedEventArgs : EventArgs
        {
            public DataSource DataSource { get; private set; }

            public DataChangedEventArgs(DataSource dataSource)
                : base()
            {
                DataSource = dataSource;
            }
        }

        /// <summary>
        /// Set only for the length of CutData so the per-copy DataChanged events it triggers are
        /// swallowed in favour of one DataSource.All event.
        /// </summary>
        private bool dataChangedEventSuspended;

        #endregion event handling

        private OscilloscopeData data;
        /// <summary>
        /// Null means no separate display copy, and the DisplayData getter then falls back to the
        /// primary data.
        /// </summary>
        private OscilloscopeData displayData = null;

        #region construction

        /// <summary>
        /// The primary data is fixed for the store's lifetime; its events are forwarded tagged as
        /// DataSource.Data.
        /// </summary>
        public OscilloscopeDataStore(OscilloscopeData data)
        {
            this.data = data;

            // register the oscilloscope data at the data global change notify
            this.data.DataChanged += Data_DataChanged;
            this.data.PropertiesChanged += Data_PropertiesChanged;
        }

        #endregion construction

        #region accessors

        public OscilloscopeData Data
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// Assigning moves the DisplayData event subscriptions from the old object to the new one,
        /// so only the current display copy is forwarded; assigning null returns the getter to the
        /// primary data.
        /// </summary>
        public OscilloscopeData DisplayData
        {
            get
            {
                return displayData ?? data;
            }

            set
            {
                if (value != displayData)
                {
                    if (displayData != null)
                    {
                        displayData.DataChanged -= DisplayData_DataChanged;
                        displayData.PropertiesChanged -= DisplayData_PropertiesChanged;
                    }
                    displayData = value;
                    if (displayData != null)
                    {
                        displayData.DataChanged += DisplayData_DataChanged;
                        displayData.PropertiesChanged += DisplayData_PropertiesChanged;
                    }

                    // Raised after the swap whenever the reference changes, including when it is
                    // cleared to null.
                    OnDataChanged(new DataChangedEventArgs(DataSource.DisplayData));
                }
            }
        }

        /// <summary>
        /// False both when nothing was assigned and when the primary object itself was assigned, so
        /// forwarders and CutData never apply a change twice to the same object.
        /// </summary>
        public bool DisplayDataSet
        {
            get
            {
                return displayData != null && displayData != data;
            }
        }

        /// <summary>
        /// Shadows are only ever added, never removed, and every one takes part in each later
        /// CutData.
        /// </summary>
        private readonly List<OscilloscopeData> shadowData = new List<OscilloscopeData>();
        public ReadOnlyCollection<OscilloscopeData> ShadowData
        {
            get
            {
                return shadowData.AsReadOnly();
            }
        }

        #endregion accessors

        #region Data Modifier

        /// <summary>
        /// Walks an index where -1 stands for DisplayData and 0..Count-1 for the shadows; Current
        /// is null at any other position, including before the first MoveNext.
        /// </summary>
        private class OscilloscopeDataEnumerator : IEnumerator<OscilloscopeData>
        {
            private OscilloscopeDataStore dataStore;
            private int shadowIndex;
            private bool reverse;

            public OscilloscopeDataEnumerator(OscilloscopeDataStore dataStore, bool reverse)
            {
                this.dataStore = dataStore;
                this.reverse = reverse;

                Reset();
            }

            #region IEnumerator<OscilloscopeData> Members

            public OscilloscopeData Current
            {
                get
                {
                    if (shadowIndex >= 0 && shadowIndex < dataStore.ShadowData.Count)
                        return dataStore.ShadowData[shadowIndex];
                    else if (shadowIndex == -1)
                        return dataStore.DisplayData;
                    else
                        return null;
                }
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
            }

            #endregion

            #region IEnumerator Members

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            /// <summary>
            /// With two shadows, forward goes -2 to -1 (display), 0, 1, then 2 returns false;
            /// reverse goes 2 to 1, 0, -1 (display), then -2 returns false.
            /// </summary>
            public bool MoveNext()
            {
                if (reverse)
                {
                    shadowIndex--;
                    return (shadowIndex >= -1);
                }
                shadowIndex++;
                return (shadowIndex < dataStore.ShadowData.Count);
            }

            /// <summary>
            /// Positions one step before the first element for the chosen direction: -2 precedes
            /// the display entry, Count precedes the last shadow.
            /// </summary>
            public void Reset()
            {
                if (reverse)
                    shadowIndex = dataStore.ShadowData.Count;
                else
                    shadowIndex = -2;
            }

            #endregion

        }

        /// <summary>
        /// Plain foreach uses forward order: display data first, then shadows in creation order.
        /// </summary>
        public IEnumerator<OscilloscopeData> GetEnumerator()
        {
            return new OscilloscopeDataEnumerator(this, false);
        }

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new OscilloscopeDataEnumerator(this, false);
        }

        /// <summary>
        /// Passing true yields the shadows newest first and the display data last.
        /// </summary>
        public IEnumerator<OscilloscopeData> GetEnumerator(bool reverse)
        {
            return new OscilloscopeDataEnumerator(this, reverse);
        }

        #region property forwarders

        public string Description
        {
            set
            {
                // Suppresses the per-object PropertiesChanged notifications these assignments
                // cause, so listeners get one combined event below.
                propertiesChangedEventSuspended = true;
                data.Description = value;
                if (DisplayDataSet)
                    displayData.Description = value;
                propertiesChangedEventSuspended = false;

                // Shadows are not updated here and are not reported, so the event only names Data
                // and DisplayData.
                OnPropertiesChanged(new OsciPropertyChangedEventArgs("Description", DataSource.Data | DataSource.DisplayData));
            }
        }

        public DateTime RecordDate
        {
            set
            {
                propertiesChangedEventSuspended = true;
                data.RecordDate = value;
                if (DisplayDataSet)
                    displayData.RecordDate = value;
                propertiesChangedEventSuspended = false;

                OnPropertiesChanged(new OsciPropertyChangedEventArgs("RecordDate", DataSource.Data | DataSource.DisplayData));
            }
        }

        public FieldbusType FieldbusType
        {
            set
            {
                propertiesChangedEventSuspended = true;
                data.FieldbusType = value;
                if (DisplayDataSet)
                    displayData.FieldbusType = value;
                propertiesChangedEventSuspended = false;

                OnPropertiesChanged(new OsciPropertyChangedEventArgs("FieldbusType", DataSource.Data | DataSource.DisplayData));
            }
        }

        #endregion property forwarders
        #region shadow data

        /// <summary>
        /// The clone is taken from the primary data, never from the display copy. Only its
        /// DataChanged is forwarded; its property changes raise nothing on the store.
        /// </summary>
        public OscilloscopeData CreateShadowData()
        {
            OscilloscopeData shadow = data.Clone() as OscilloscopeData;
            shadow.DataChanged += ShadowData_DataChanged;
            shadowData.Add(shadow);

            return shadow;
        }

        #endregion shadow data

        #region data operations

        /// <summary>
        /// The same index range is applied to the primary data, to a distinct display copy if one
        /// is set and to every shadow, so all copies stay aligned.
        /// </summary>
        public void CutData(int firstIndex, int lastIndex, bool preserveTrigger)
        {
            dataChangedEventSuspended = true;
            data.CutData(firstIndex, lastIndex, preserveTrigger);
            if (DisplayDataSet)
                displayData.CutData(firstIndex, lastIndex, preserveTrigger);
            foreach (OscilloscopeData shadow in shadowData)
                shadow.CutData(firstIndex, lastIndex, preserveTrigger);
            dataChangedEventSuspended = false;
            // One event with DataSource.All replaces the individual events swallowed during the
            // loop above.
            OnDataChanged(new DataChangedEventArgs(DataSource.All));
        }

        #endregion data operations

        #endregion

        #region event handling

        /// <summary>
        /// Each source has its own handler, so the forwarded event can carry a DataSource tag; the
        /// sender argument is not used.
        /// </summary>
        private void Data_DataChanged(object sender, EventArgs e)
        {
            OnDataChanged(new DataChangedEventArgs(DataSource.Data));
        }

        private void DisplayData_DataChanged(object sender, EventArgs e)
        {
            OnDataChanged(new DataChangedEventArgs(DataSource.DisplayData));
        }

        private void ShadowData_DataChanged(object sender, EventArgs e)
        {
            OnDataChanged(new DataChangedEventArgs(DataSource.ShadowData));
        }

        /// <summary>
        /// Derived classes overriding this should call the base method to keep both the null check
        /// and the suspension rule.
        /// </summary>
        protected virtual void OnDataChanged(DataChangedEventArgs e)
        {
            if (DataChanged != null && !dataChangedEventSuspended)
                DataChanged(this, e);
        }

        #region propertiesChanged

        /// <summary>
        /// Occours when a property was changed
        /// </summary>
        public event EventHandler<OsciPropertyChangedEventArgs> PropertiesChanged;

        /// <summary>
        /// Eventargs sent with the PropertiesChandedEvent
        /// </summary>
        public class OsciPropertyChangedEventArgs : PropertyChangedEventArgs
        {
            public DataSource DataSource { get; private set; }

            public OsciPropertyChangedEventArgs(string propertyName, DataSource dataSource)
                : base(propertyName)
            {
                DataSource = dataSource;
            }
        }

        #endregion propertiesChanged

        /// <summary>
        /// Set only around the property forwarders' writes; forwarded property events arriving
        /// meanwhile are dropped.
        /// </summary>
        private bool propertiesChangedEventSuspended = false;

        private void Data_PropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertiesChanged(new OsciPropertyChangedEventArgs(e.PropertyName, DataSource.Data));
        }

        private void DisplayData_PropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertiesChanged(new OsciPropertyChangedEventArgs(e.PropertyName, DataSource.DisplayData));
        }

        /// <summary>
        /// Every PropertiesChanged raised by the store passes through here, so the suspension check
        /// also blocks events forwarded from the primary and display data.
        /// </summary>
        protected virtual void OnPropertiesChanged(OsciPropertyChangedEventArgs e)
        {
            if (PropertiesChanged != null && !propertiesChangedEventSuspended)
                PropertiesChanged(this, e);
        }

        #endregion event handling
    }
}
