using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;

namespace IxmeLix.WPF.Classes.Action
{
  /// ------------------------------------------------------------------------------
  /// <summary>
  /// An action lik Save, copy, past etc.
  /// </summary>
  /// ------------------------------------------------------------------------------

  public class clsAction : clsVMBase
  {

    // flag that the action was canceled -> need for dialog result
    private bool m_CancelFlag = false;
    /// <summary>
    /// Copied into a menu item only when GetMenuItem builds it; later changes reach bound controls
    /// but not menu items built earlier.
    /// </summary>
    private bool m_CheckedFlag = false;

    // command for menu entry
    private clsCommand m_Command;
    private string m_Caption = "";
    private string m_Tooltip = "";
    private System.Action<clsAction> m_Action;
    private System.Action<clsAction, object> m_ActionParameter;
    private bool m_EnabledFlag = true;
    private string m_Name = "";
    private bool m_DefaultFlag = true;
    private bool m_SupportsTranslation = true;
    private string m_ImageName = "";
    private Viewbox m_ImageViewbox = null;

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Constructor, if name and imagename are needed use other constructor
    /// </summary>
    /// ------------------------------------------------------------------------------

    public clsAction(string caption, bool enableflag, System.Action<clsAction> action = null)
    {
      // Ampersands are removed, so "&Save" becomes "Save" and no access-key marker ends up in the
      // caption or tooltip.
      m_Caption = caption.Replace("&", ""); // also
      // Kept unchanged so SetLanguage can fall back to this text and translation can run again
      // later.
      DefaultCaption = m_Caption;
      m_Tooltip = m_Caption;
      m_Action = action;
      m_EnabledFlag = enableflag;
      // This constructor leaves Name empty, so SetLanguage looks up an empty key and normally
      // keeps DefaultCaption.
      m_Command = new clsCommand(Command_Action); // always valid

    }



    /// <summary>
    /// Constructor, if name and imagename are not needed use other constructor
    /// </summary>
    /// <param name="caption"></param>
    /// <param name="action"></param>
    public clsAction(string caption, System.Action<clsAction> action = null)
    {
      // The enabled flag keeps its default of true in this overload.
      m_Caption = caption.Replace("&", ""); // also
      DefaultCaption = m_Caption;
      m_Tooltip = m_Caption;
      m_Action = action;
      m_Command = new clsCommand(Command_Action); // always valid
    }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    /// ------------------------------------------------------------------------------
    public clsAction(string name, string caption, string imagename)
    {
      // Name is also the translation key in SetLanguage.
      m_Name = name;
      m_Caption = caption.Replace("&", ""); // also
      DefaultCaption = m_Caption;
      m_ImageName = imagename;
      m_Command = new clsCommand(Command_Action); // always valid
      m_Tooltip = m_Caption;
    }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    /// ------------------------------------------------------------------------------
    public clsAction(string name, string caption, string imagename, System.Action<clsAction> action, bool enableflag = true)
    {
      m_Name = name;
      m_Caption = caption.Replace("&", ""); // also
      DefaultCaption = m_Caption;
      m_ImageName = imagename;
      m_Action = action;
      m_Command = new clsCommand(Command_Action); // always valid
      m_Tooltip = m_Caption;
      m_EnabledFlag = enableflag;
    }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="action">action with parameter</param>
    /// ------------------------------------------------------------------------------
    public clsAction(string name, string caption, string imagename, System.Action<clsAction, object> action)
    {
      m_Name = name;
      m_Caption = caption.Replace("&", ""); // also
      DefaultCaption = m_Caption;
      m_ImageName = imagename;
      m_ActionParameter = action;
      // This overload wires the parameter command, so the action receives the command parameter of
      // the menu or button.
      m_Command = new clsCommand(Command_ActionParameter); // always valid
      m_Tooltip = m_Caption;
    }

    /// <summary>
    /// Free slot for caller data; this class never reads it.
    /// </summary>
    public object Tag { get; set; }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Flag that the action was canceled, need for the dialog result.
    /// Set this flag in the action implementation.
    /// </summary>
    /// ------------------------------------------------------------------------------

    public bool CancelFlag
    {
      get
      {
        return m_CancelFlag;
      }
      set
      {
        m_CancelFlag = value;
      }
    }


    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Caption, is used for menu and tool tip
    /// </summary>
    /// ------------------------------------------------------------------------------
    public string Caption
    {
      // Setting Caption does not update Tooltip; SetLanguage changes only the caption.
      get { return m_Caption; }
      set
      {
        m_Caption = value;
        OnPropertyChanged("Caption");
      }
    }

    /// <summary>
    /// set by constructor, was not changed when translation was done.
    /// </summary>
    public string DefaultCaption { get; private set; }


    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Tooltiip
    /// </summary>
    /// ------------------------------------------------------------------------------
    public string Tooltip
    {
      get { return m_Tooltip; }
      set
      {
        m_Tooltip = value;
        OnPropertyChanged("Tooltip");
      }
    }

    /// <summary>
    /// called before the action is executed
    /// </summary>
    public System.Action<clsAction> ActionInitialize { get; set; }

    /// <summary>
    /// called when the action failed
    /// </summary>
    public System.Action<clsAction> ActionOnFail { get; set; }

    /// <summary>
    /// called when the action succeeded
    /// </summary>
    public System.Action<clsAction> ActionOnSuccess { get; set; }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Command
    /// </summary>
    /// ------------------------------------------------------------------------------
    public System.Windows.Input.ICommand Command
    {
      get { return m_Command; }
    }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Flag that default action, set by constructor.
    /// </summary>
    /// ------------------------------------------------------------------------------
    public bool DefaultFlag
    {
      // Always true; no constructor or setter changes it.
      get { return m_DefaultFlag; }
    }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Set if this action is enabled | changeable and not grey
    /// </summary>
    /// ------------------------------------------------------------------------------
    public bool EnabledFlag
    {
      // Changes are reported only when the value differs, which avoids needless binding updates.
      get
      {
        return m_EnabledFlag;
      }
      set
      {
        if (m_EnabledFlag != value)
        {
          m_EnabledFlag = value;
          OnPropertyChanged("EnabledFlag");
        }
      }
    }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Set if this action is checked
    /// </summary>
    /// ------------------------------------------------------------------------------
    public bool CheckedFlag
    {
      get
      {
        return m_CheckedFlag;
      }
      set
      {
        if (m_CheckedFlag != value)
        {
          m_CheckedFlag = value;
          OnPropertyChanged("CheckedFlag");
        }
      }
    }

    public string ImageName
    {
      get { return m_ImageName; }
      set
      {
        if (m_ImageName != value)
        {
          m_ImageName = value;
          // Drops a bitmap set through SetImage so the new name takes effect.
          m_ImageViewbox = null;
          OnPropertyChanged("ImageName");
          // Image is computed, so its change has to be raised here alongside ImageName.
          OnPropertyChanged("Image");
        }
      }
    }

    /// <summary>
    /// A bitmap from SetImage has priority; otherwise the named resource is loaded again on every
    /// read. Null when neither exists.
    /// </summary>
    public Viewbox Image
    {
      get
      {
        Viewbox result = m_ImageViewbox; // was set by SetBitmap to override the ImageName

        if (result == null)
        {
          if (m_ImageName != null && m_ImageName != "")
          {
            result = clsWpfHelper.GetImage(m_ImageName);
          }
        }
        return result;
      }
    }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Name, used in save and restore functions.
    /// e.g. Restore look, a change of the user interface
    /// </summary>
    /// ------------------------------------------------------------------------------
    public string Name
    {
      get { return m_Name; }
    }

    /// <summary>
    /// Turn this off for captions that must not be replaced by a translated text.
    /// </summary>
    public bool SupportsTranslation
    {
      get { return m_SupportsTranslation; }
      set
      {
        m_SupportsTranslation = value;
      }
    }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Translation of menu text + tooltip
    /// </summary>
    /// ------------------------------------------------------------------------------
    public void SetLanguage(IxmeLix.Language.Classes.Language language, string section)
    {
      // The lookup uses m_Name as key and DefaultCaption as fallback, so repeated calls never
      // translate an already translated text.
      if (m_SupportsTranslation)
      {
        Caption = language.GetString(section, m_Name, DefaultCaption);
      }
    }

    /// <summary>
    /// the owner window of form
    /// </summary>
    public Window Parent { get; set; }

    /// ------------------------------------------------------------------------------
    /// <summary>
    /// Menu item to close an action (Save, Open,..) in menu
    /// </summary>
    /// ------------------------------------------------------------------------------
    public System.Windows.Controls.MenuItem GetMenuItem(bool useicon = true)
    {
      // A new MenuItem is made on every call; header, enabled and checked state are copied once
      // and are not bound.
      MenuItem menuitem = new System.Windows.Controls.MenuItem();
      menuitem.Header = m_Caption;
      menuitem.Command = m_Command;
      menuitem.IsEnabled = m_EnabledFlag;
      menuitem.IsChecked = m_CheckedFlag;

      if (useicon)
      {
        // Null when there is no image, which gives a menu item without an icon.
        Viewbox icon = Image;
        System.Windows.Controls.Image iconimage = (icon != null && icon == m_ImageViewbox) ? icon.Child as System.Windows.Controls.Image : null;
        if (iconimage != null)
        {
          // The bitmap from SetImage can have only one parent, so every menu item gets its own copy.
          icon = new Viewbox { StretchDirection = icon.StretchDirection, Stretch = icon.Stretch, Width = icon.Width, Height = icon.Height,
            Child = new System.Windows.Controls.Image { Source = iconimage.Source, Stretch = iconimage.Stretch, Width = iconimage.Width, Height = iconimage.Height } };
        }
        menuitem.Icon = icon;
      }

      return menuitem;
    }


    /// <summary>
    /// Wraps the image in a uniformly stretched Viewbox of the image's size and clears ImageName so
    /// the bitmap is used instead.
    /// </summary>
    public void SetImage(Image image)
    {
      // remove image name as it overrides the image viewbox
      if (image != null)
      {
        m_ImageViewbox = new Viewbox();
        m_ImageViewbox.StretchDirection = StretchDirection.Both;
        m_ImageViewbox.Stretch = System.Windows.Media.Stretch.Uniform;
        // Width and Height are copied as they are; NaN leaves the Viewbox without a fixed size.
        m_ImageViewbox.Width = image.Width;
        m_ImageViewbox.Height = image.Height;
        // A WPF element can only have one visual parent, so the same Image must not be passed to
        // another action.
        m_ImageViewbox.Child = image;
      }
      else
      {
        m_ImageViewbox = null;
      }
      m_ImageName = "";
      OnPropertyChanged("ImageName");
      OnPropertyChanged("Image");
    }

    ///<summary>
    ///Command containing a parameter !!
    /// </summary>
    private void Command_ActionParameter(object parameter)
    {
      // ActionInitialize always runs first, even when no action is wired and only the placeholder
      // message box appears.
      if (ActionInitialize != null)
      {
        ActionInitialize(this);
      }

      if (m_ActionParameter != null)
      {
        m_ActionParameter(this, parameter);
      }
      else
      {
        MessageBox.Show("Function <" + m_Caption + "> not implemented yet.");
      }

    }

    /// ------------------------------------------------------------------------------
    /// <summary>
    ///Action to do
    /// </summary>
    /// ------------------------------------------------------------------------------
    private void Command_Action()
    {
      // Same order as the parameter variant: initialize first, then the action or the placeholder
      // message.
      if (ActionInitialize != null)
      {
        ActionInitialize(this);
      }

      if (m_Action != null)
      {
        m_Action(this);
      }
      else
      {
        MessageBox.Show("Function <" + m_Caption + "> not implemented yet.");
      }
    }
  }
}
