using System.Drawing;

using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
  /// <summary>
  /// Contract for one message shown in the message area; property changes are reported through
  /// PropertyChanged so the view can refresh.
  /// </summary>
  public interface IMessageTemplate
  {
    MessageLayout Layout { get; set; }
    MessageAttractAttention AttractAttention { get; set; }
    string Caption { get; set; }
    string Text { get; set; }
    Image Image { get; set; }
    string ImageDescription { get; set; }
    bool ReadOnly { get; set; }
    bool Enabled { get; set; }
    bool Visible { get; set; }
    /// <summary>
    /// Read-only reference; commands are added to or removed from this collection, never replaced.
    /// </summary>
    MessageCommandCollection Commands { get; }
    FontStyle CommandStyle { get; set;  }
    FontStyle CommandStyleHot { get; set; }
    object Tag { get; set; }
    event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
  }

  public delegate void MessageCommandCollectionChangedEventHandler(object sender, MessageCommandCollectionChangedEventArgs e);
  public delegate void MessageTemplateCollectionChangedEventHandler(object sender, MessageTemplateCollectionChangedEventArgs e);

  /// <summary>
  /// None is the default value, so an unset layout reads as None.
  /// </summary>
  public enum MessageLayout 
  {
    None, 
    Horizontal, 
    Vertical,
    // Names the GUI framework and the DTM screens use for the single-line layout
    Inline = Horizontal,
    InlineLeft = Horizontal,
    FixedLine = Horizontal,
    // The PnioComm topology screen's name for the icon left of a message that wraps over the full width
    IconLeftMessageFull = Vertical
  }

  public enum MessageAttractAttention
  {
    None, 
    InitiallyBlinkingImage,
    // The name the DTM screens use for InitiallyBlinkingImage
    Blink = InitiallyBlinkingImage
  }
}
