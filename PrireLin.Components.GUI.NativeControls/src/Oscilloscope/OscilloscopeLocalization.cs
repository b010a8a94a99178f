/*
 * Holds the user-visible texts for the oscilloscope's panels, toolbar tooltips and analysis menu.
 * Each text starts from an English default and can be replaced through its string property. Every
 * setter turns null into an empty string, ignores a value equal to the current one, stores a new
 * one and, unless a batch is open, raises PropertyChanged with that property's own name.
 * BeginUpdate and EndUpdate bracket a batch: while the nesting counter is above zero, setters
 * change values without notifying, and closing the outermost batch raises a single PropertyChanged
 * with an empty name. Listeners therefore see one named change per assignment or one general
 * change per batch.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope {
    public class OscilloscopeLocalization {
        /// <summary>
        /// Depth of open BeginUpdate calls; zero means setters notify at once, and anything higher
        /// defers notification to the EndUpdate that brings it back to zero. It never goes below
        /// zero because EndUpdate only decrements a positive count.
        /// </summary>
        private int updateCount;
        /// <summary>
        /// Raised with this instance as sender; the argument carries the changed property's name
        /// or, at the end of a batch, an empty name. Nothing is raised while no handler is
        /// attached.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Each text field is read and written only through its matching property below, which
        /// keeps it non-null, since every default is a literal and every setter replaces null with
        /// an empty string.
        /// </summary>
        private string overviewPanelCaption = "Overview";
        private string infoPanelCaption = "Information";

        #region Info Panel

        /// <summary>
        /// The info panel labels start with these defaults; their properties notify with a literal
        /// name identical to the property name, for example "InfoPanelResolutionLabel".
        /// </summary>
        private string infoPanelResolutionLabel = "Resolution";
        private string infoPanelSamplingRateLabel = "Sampling Rate";
        private string infoPanelRecordDateLabel = "Record Date/Time";
        private string infoPanelRecordLengthLabel = "Record Length";
        private string infoPanelTriggerPointLabel = "Trigger Point";
        private string infoPanelTriggerEventLabel = "Trigger Event";
        private string infoPanelNotesLabel = "Notes";
        private string infoPanelNotesEmptyText = "...enter your comments here...";
        private string infoPanelCursorPositionLabel = "Cursor Position";
        private string infoPanelHorzMeasurementLabel = "Vert. Cursor";
        private string infoPanelVertMeasurementLabel = "Horz. Cursor";
        private string infoPanelSelectionLabel = "Selection";
        private string infoPanelMarkerPositionLabel = "Marker Position";

        #endregion Info Panel

        #region PubliViewVector toolbar

        /// <summary>
        /// Tooltip defaults for the toolbar buttons; as with every text here, an empty string is an
        /// accepted value and a null assignment is stored as empty.
        /// </summary>
        private string toolbuttonInfoVisibilityTooltip = "Show/Hide Information Frame";
        private string toolbuttonAnalysisTooltip = "Analysis";
        private string toolbuttonFrameListTooltip = "Show/Hide List of Frames";
        private string toolbuttonZoomInTooltip = "Zoom in";
        private string toolbuttonZoomOutTooltip = "Zoom out";
        private string toolbuttonZoom1to1Tooltip = "Scale 1:1";
        private string toolbuttonSelectNoneTooltip = "Move graph";
        private string toolbuttonHorzMeasurementTooltip = "Horizontal measurement";
        private string toolbuttonVertMeasurementTooltip = "Vertical measurement";
        private string toolbuttonSelectAreaTooltip = "Rectangular measurement";
        private string toolbuttonSelectPointTooltip = "Marker measurement";

        #endregion PubliViewVector toolbar

        #region PubliVectorAnalysis

        /// <summary>
        /// Defaults for the two analysis menu entries, exposed through the last two text
        /// properties.
        /// </summary>
        private string menuitemShowAllAnalysisLayersText = "Show All";
        private string menuitemHideAllAnalysisLayersText = "Hide All";

        #endregion PubliVectorAnalysis

        #region public members

        /// <summary>
        /// Nothing to initialise: the fields already hold their defaults and updateCount starts at
        /// 0, so the first assignment to any property notifies immediately.
        /// </summary>
        public OscilloscopeLocalization() {
        }

        #region Overview panel
        /// <summary>
        /// Default "Overview"; handlers receive "OverviewPanelCaption" as the changed property
        /// name.
        /// </summary>
        public string OverviewPanelCaption {
            get { return overviewPanelCaption; }
            set {
                // Null becomes "" before the comparison, so assigning null to an already empty
                // caption changes nothing and raises no event.
                if (value == null) value = "";
                // String inequality compares contents, so assigning an equal text held in a
                // different string instance neither stores it nor notifies.
                if (value != overviewPanelCaption) {
                    overviewPanelCaption = value;
                    // Example: with no batch open, setting "Summary" stores it and raises one
                    // event at once; between BeginUpdate and EndUpdate the value is stored
                    // silently and covered by the empty-name event that EndUpdate raises.
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("OverviewPanelCaption"));
                }
            }
        }
        #endregion Overview panel

        #region Info panel
        /// <summary>
        /// Same null, equality and batch rules as OverviewPanelCaption, notifying as
        /// "InfoPanelCaption"; default "Information".
        /// </summary>
        public string InfoPanelCaption {
            get { return infoPanelCaption; }
            set {
                if (value == null) value = "";
                if (value != infoPanelCaption) {
                    infoPanelCaption = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelCaption"));
                }
            }
        }

        /// <summary>
        /// Notifies as "InfoPanelResolutionLabel"; the name is a string literal, so renaming the
        /// property needs the literal changed too, or listeners filtering by name stop matching.
        /// </summary>
        public string InfoPanelResolutionLabel {
            get { return infoPanelResolutionLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelResolutionLabel) {
                    infoPanelResolutionLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelResolutionLabel"));
                }
            }
        }

        /// <summary>
        /// Default "Sampling Rate"; assigning the same text again raises nothing, and a new text
        /// raises "InfoPanelSamplingRateLabel" unless a batch is open.
        /// </summary>
        public string InfoPanelSamplingRateLabel {
            get { return infoPanelSamplingRateLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelSamplingRateLabel) {
                    infoPanelSamplingRateLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelSamplingRateLabel"));
                }
            }
        }

        /// <summary>
        /// Default "Record Date/Time"; notifies as "InfoPanelRecordDateLabel".
        /// </summary>
        public string InfoPanelRecordDateLabel {
            get { return infoPanelRecordDateLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelRecordDateLabel) {
                    infoPanelRecordDateLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelRecordDateLabel"));
                }
            }
        }

        /// <summary>
        /// Default "Record Length"; notifies as "InfoPanelRecordLengthLabel", and never stores
        /// null.
        /// </summary>
        public string InfoPanelRecordLengthLabel {
            get { return infoPanelRecordLengthLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelRecordLengthLabel) {
                    infoPanelRecordLengthLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelRecordLengthLabel"));
                }
            }
        }

        /// <summary>
        /// Default "Trigger Point"; notifies as "InfoPanelTriggerPointLabel".
        /// </summary>
        public string InfoPanelTriggerPointLabel {
            get { return infoPanelTriggerPointLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelTriggerPointLabel) {
                    infoPanelTriggerPointLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelTriggerPointLabel"));
                }
            }
        }

        /// <summary>
        /// Default "Trigger Event"; notifies as "InfoPanelTriggerEventLabel".
        /// </summary>
        public string InfoPanelTriggerEventLabel {
            get { return infoPanelTriggerEventLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelTriggerEventLabel) {
                    infoPanelTriggerEventLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelTriggerEventLabel"));
                }
            }
        }

        /// <summary>
        /// Default "Notes"; notifies as "InfoPanelNotesLabel".
        /// </summary>
        public string InfoPanelNotesLabel {
            get { return infoPanelNotesLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelNotesLabel) {
                    infoPanelNotesLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelNotesLabel"));
                }
            }
        }

        /// <summary>
        /// Default "...enter your comments here..."; it can be set to an empty string like any
        /// other text, and notifies as "InfoPanelNotesEmptyText".
        /// </summary>
        public string InfoPanelNotesEmptyText {
            get { return infoPanelNotesEmptyText; }
            set {
                if (value == null) value = "";
                if (value != infoPanelNotesEmptyText) {
                    infoPanelNotesEmptyText = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelNotesEmptyText"));
                }
            }
        }

        /// <summary>
        /// Default "Cursor Position"; notifies as "InfoPanelCursorPositionLabel".
        /// </summary>
        public string InfoPanelCursorPositionLabel {
            get { return infoPanelCursorPositionLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelCursorPositionLabel) {
                    infoPanelCursorPositionLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelCursorPositionLabel"));
                }
            }
        }

        /// <summary>
        /// Returns whatever text is stored, initially the field's default; notifies as
        /// "InfoPanelHorzMeasurementLabel".
        /// </summary>
        public string InfoPanelHorzMeasurementLabel {
            get { return infoPanelHorzMeasurementLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelHorzMeasurementLabel) {
                    infoPanelHorzMeasurementLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelHorzMeasurementLabel"));
                }
            }
        }

        /// <summary>
        /// Returns whatever text is stored, initially the field's default; notifies as
        /// "InfoPanelVertMeasurementLabel".
        /// </summary>
        public string InfoPanelVertMeasurementLabel {
            get { return infoPanelVertMeasurementLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelVertMeasurementLabel) {
                    infoPanelVertMeasurementLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelVertMeasurementLabel"));
                }
            }
        }

        /// <summary>
        /// Default "Selection"; notifies as "InfoPanelSelectionLabel".
        /// </summary>
        public string InfoPanelSelectionLabel {
            get { return infoPanelSelectionLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelSelectionLabel) {
                    infoPanelSelectionLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelSelectionLabel"));
                }
            }
        }

        /// <summary>
        /// Default "Marker Position"; notifies as "InfoPanelMarkerPositionLabel".
        /// </summary>
        public string InfoPanelMarkerPositionLabel {
            get { return infoPanelMarkerPositionLabel; }
            set {
                if (value == null) value = "";
                if (value != infoPanelMarkerPositionLabel) {
                    infoPanelMarkerPositionLabel = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("InfoPanelMarkerPositionLabel"));
                }
            }
        }
        #endregion Info panel

        #region PubliViewVector toolbar
        #region tool buttons
        /// <summary>
        /// Default "Show/Hide Information Frame"; notifies as "ToolbuttonInfoVisibilityTooltip".
        /// </summary>
        public string ToolbuttonInfoVisibilityTooltip {
            get { return toolbuttonInfoVisibilityTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonInfoVisibilityTooltip) {
                    toolbuttonInfoVisibilityTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonInfoVisibilityTooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Analysis"; notifies as "ToolbuttonAnalysisTooltip".
        /// </summary>
        public string ToolbuttonAnalysisTooltip {
            get { return toolbuttonAnalysisTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonAnalysisTooltip) {
                    toolbuttonAnalysisTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonAnalysisTooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Show/Hide List of Frames"; notifies as "ToolbuttonFrameListTooltip".
        /// </summary>
        public string ToolbuttonFrameListTooltip {
            get { return toolbuttonFrameListTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonFrameListTooltip) {
                    toolbuttonFrameListTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonFrameListTooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Zoom in"; notifies as "ToolbuttonZoomInTooltip".
        /// </summary>
        public string ToolbuttonZoomInTooltip {
            get { return toolbuttonZoomInTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonZoomInTooltip) {
                    toolbuttonZoomInTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonZoomInTooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Zoom out"; notifies as "ToolbuttonZoomOutTooltip".
        /// </summary>
        public string ToolbuttonZoomOutTooltip {
            get { return toolbuttonZoomOutTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonZoomOutTooltip) {
                    toolbuttonZoomOutTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonZoomOutTooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Scale 1:1"; notifies as "ToolbuttonZoom1to1Tooltip".
        /// </summary>
        public string ToolbuttonZoom1to1Tooltip {
            get { return toolbuttonZoom1to1Tooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonZoom1to1Tooltip) {
                    toolbuttonZoom1to1Tooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonZoom1to1Tooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Move graph"; notifies as "ToolbuttonSelectNoneTooltip".
        /// </summary>
        public string ToolbuttonSelectNoneTooltip {
            get { return toolbuttonSelectNoneTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonSelectNoneTooltip) {
                    toolbuttonSelectNoneTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonSelectNoneTooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Horizontal measurement"; notifies as "ToolbuttonHorzMeasurementTooltip".
        /// </summary>
        public string ToolbuttonHorzMeasurementTooltip {
            get { return toolbuttonHorzMeasurementTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonHorzMeasurementTooltip) {
                    toolbuttonHorzMeasurementTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonHorzMeasurementTooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Vertical measurement"; notifies as "ToolbuttonVertMeasurementTooltip".
        /// </summary>
        public string ToolbuttonVertMeasurementTooltip {
            get { return toolbuttonVertMeasurementTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonVertMeasurementTooltip) {
                    toolbuttonVertMeasurementTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonVertMeasurementTooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Rectangular measurement"; notifies as "ToolbuttonSelectAreaTooltip".
        /// </summary>
        public string ToolbuttonSelectAreaTooltip {
            get { return toolbuttonSelectAreaTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonSelectAreaTooltip) {
                    toolbuttonSelectAreaTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonSelectAreaTooltip"));
                }
            }
        }
        /// <summary>
        /// Default "Marker measurement"; notifies as "ToolbuttonSelectPointTooltip".
        /// </summary>
        public string ToolbuttonSelectPointTooltip {
            get { return toolbuttonSelectPointTooltip; }
            set {
                if (value == null) value = "";
                if (value != toolbuttonSelectPointTooltip) {
                    toolbuttonSelectPointTooltip = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ToolbuttonSelectPointTooltip"));
                }
            }
        }
        #endregion tool buttons
        #endregion PubliViewVector toolbar

        #region PubliVectorAnalysis
        /// <summary>
        /// Default "Show All"; notifies as "MenuitemShowAllAnalysisLayersText".
        /// </summary>
        public string MenuitemShowAllAnalysisLayersText {
            get { return menuitemShowAllAnalysisLayersText; }
            set {
                if (value == null) value = "";
                if (value != menuitemShowAllAnalysisLayersText) {
                    menuitemShowAllAnalysisLayersText = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("MenuitemShowAllAnalysisLayersText"));
                }
            }
        }
        /// <summary>
        /// Default "Hide All"; notifies as "MenuitemHideAllAnalysisLayersText".
        /// </summary>
        public string MenuitemHideAllAnalysisLayersText {
            get { return menuitemHideAllAnalysisLayersText; }
            set {
                if (value == null) value = "";
                if (value != menuitemHideAllAnalysisLayersText) {
                    menuitemHideAllAnalysisLayersText = value;
                    if (updateCount == 0 && PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("MenuitemHideAllAnalysisLayersText"));
                }
            }
        }
        #endregion PubliVectorAnalysis

        /// <summary>
        /// Opens a batch or nests inside an open one; each call needs exactly one matching
        /// EndUpdate, otherwise notifications stay suppressed until the count returns to zero.
        /// </summary>
        public void BeginUpdate() { updateCount++; }

        /// <summary>
        /// Closes one batch level. Example: two BeginUpdate calls set the count to 2; the first
        /// EndUpdate drops it to 1 silently, and the second drops it to 0 and raises one event.
        /// </summary>
        public void EndUpdate() {
            // An EndUpdate with no open batch is ignored rather than pushing the count negative.
            if (updateCount > 0) {
                updateCount--;
                // By the PropertyChangedEventArgs convention, an empty property name tells
                // listeners that any property may have changed; the event fires even if no setter
                // ran during the batch.
                if (updateCount == 0 && PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(""));
            }
        }
        #endregion public members
    }
}
