/*
 * Enums and a small interface shared by the oscilloscope control: label styles, the flag set
 * naming screen regions, internal layout slots and runtime switches, data filter states, analysis
 * layers and fieldbus kinds.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools;
using PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis;

using PrireLin.Components.GUI.NativeControls.MsaaFramework;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
  public enum OsciLabelStyle
  {
    None,
    Dotted,
    RightAligned
  }

  /// <summary>
  /// Some members carry a parent bit: OverviewSelection is 0x06 and GraphSelection is 0x30, so a
  /// test for the Overview or Graph bit also matches the matching selection.
  /// </summary>
  [Flags]
  public enum OscilloscopeElement
  {
    None            = 0x00,
    InfoArea        = 0x01,

    Overview        = 0x02,
    OverviewSelection = 0x04 | Overview,

    Context         = 0x08,

    Graph           = 0x10,
    GraphSelection  = 0x20 | Graph, 
    
    Analysis        = 0x40,

    Logos           = 0x80,

    /// <summary>
    /// TriggerMarker is 0x110, and All below comes to 0xFF, so All carries TriggerMarker's Graph
    /// bit but not its 0x100 bit; as a result, (All &amp; TriggerMarker) == TriggerMarker is false.
    /// </summary>
    TriggerMarker   = 0x100 | Graph,

    All             = InfoArea | Overview | OverviewSelection | GraphSelection | Logos | Graph | Analysis | Context
  }
  internal enum LayoutElement
  {
    Oscilloscope,
    InfoFrame,
    InfoFrameContent,
    OverviewFrame,
    OverviewFrameContent,
    ContextFrame,
    ContextFrameContent,
    Graph,
    Analysis,
    Footer
  }

  [Flags]
  internal enum RuntimeSettings : uint
  {
    None = 0,
    AnaylsisShowFilteredData = 0x01,
    AnaylsisShowDebugLayer = 0x02,
    AnalysisAnalyzeNoise = 0x04,
    LoadRawDataOnly = 0x08,
    ShowRawData = 0x10
  }

  public enum DataFilterState
  {
    Raw,
    RealAverage
  }

  public enum AnalysisLayer
  {
    None,
    Layer1_Bits,
    Layer1_Sections,
    Layer1_Physical,
    Layer2,
    Layer2_Short,
    Layer2_Short_FullTelLength,
    Debug,
    Unknown
  }

  public enum FieldbusType
  {
    Unknown,
    ObtanorPA,
    FoundationFieldbus,
    // The analyser detects the type of an unknown fieldbus
    AutoDetect = Unknown
  }

  internal interface ILayoutElement
  {
    Rectangle Bounds { get; set; }
    bool RelativeLayout { get; }
  }
}
