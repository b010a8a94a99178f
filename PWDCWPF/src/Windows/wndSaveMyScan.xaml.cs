/*
 * A modal dialog that asks for a description and a save mode before a scan is stored in the state
 * machine's MyScan list. FactoryShowDialog builds the window, injects the state machine, limits
 * the mode options, shows it modally and copies the typed text and chosen radio button back to the
 * caller. The OK handler compares the description case-insensitively with existing captions. On a
 * match it opens a Yes/No/Cancel message through the main UI and leaves closing to the callbacks;
 * otherwise it closes at once with a positive result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Classes.General;
using PWDCWPF.Classes;
using PWDCWPF.Classes.Data;
using DataFile = PWDCWPF.Classes.Data.DataFile;
using IxmeLix.WPF.Interfaces;

namespace PWDCWPF.Windows
{
  /// <summary>
  /// Interaktionslogik für wndSaveMyScan.xaml
  /// </summary>
  public partial class wndSaveMyScan : IxmeLix.WPF.Windows.wndBaseWpf
  {
    #region Members

    /// <summary>
    /// Set by FactoryShowDialog right after construction; btOK_Click reads its Model and MainUi, so
    /// a window built only through the constructor has null here.
    /// </summary>
    private clsStateMachine m_StateMachine = null;

    #endregion

    #region FactoryShowDialog

    /// <summary>
    /// Erzeuge ine Instanz von WndSaveMyScan, aktiviere diese modal und gibt Description und Speichermodus aus dem Bildschirm zurück.
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static bool FactoryShowDialog(Window parent, clsStateMachine statemachine, out string description, ref DataFile.enumTemplateSaveMode savemode)
    {
      bool rc = false;
      // The out parameter gets a value even on cancel, while the ref savemode is left unchanged
      // when the dialog is not confirmed.
      description = "";
      wndSaveMyScan wnd = new wndSaveMyScan(statemachine.Addin.MainLanguage);
      wnd.Owner = parent;
      wnd.m_StateMachine = statemachine;

      // Wenn kein Kommunikationsmodul funktionierte (Block 0 nicht erreichbar), sind die optionen "Kommunikation" und "Geräte" nicht möglich.
      if (!statemachine.Model.CommunicationItem.Scanable || savemode == DataFile.enumTemplateSaveMode.CommunicationAndDevice)
      {
        // If the communication item is not scanable, or the caller already passed
        // CommunicationAndDevice, communication-only is disabled and the device option is
        // preselected, so the combined mode is kept.
        wnd.rdSaveCommunicationOnly.IsEnabled = false;
        wnd.rdSaveDevice.IsChecked = true;
      }

      // ShowDialog returns bool?, and only an explicit true counts; a cancel or a title-bar close
      // returns false.
      if (wnd.ShowDialog() == true)
      {
        description = wnd.txtDescription.Text;

        // IsChecked is bool?, so anything other than a checked device option maps to
        // Communication.
        if (wnd.rdSaveDevice.IsChecked == true)
        {
          savemode = DataFile.enumTemplateSaveMode.CommunicationAndDevice;
        }
        else
        {
          savemode = DataFile.enumTemplateSaveMode.Communication;
        }

        rc = true;
      }

      return rc;
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Registers the window and each captioned control for translation before applying the
    /// language; FactoryShowDialog passes the addin's MainLanguage.
    /// </summary>
    public wndSaveMyScan(Language language)
    {
      this.InitializeComponent();
      this.AddTranslateControl(this);
      this.AddTranslateControl(this.lblDescription);
      this.AddTranslateControl(this.rdSaveCommunicationOnly);
      this.AddTranslateControl(this.rdSaveDevice);
      this.AddTranslateControl(this.btOk);
      this.AddTranslateControl(this.btCancel);
      this.SetLanguage(language);
    }

    #endregion

    #region Overrides

    protected override void OnSourceInitialized(EventArgs e)
    {
      // Runs once the window handle exists, which these helpers need in order to strip the icon
      // and the minimize and maximize buttons.
      clsWindowHelper.RemoveIcon(this);
      clsWindowHelper.RemoveMinimizeButton(this);
      clsWindowHelper.RemoveMaximizeButton(this);
    }

    #endregion

    #region Events

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      this.txtDescription.Focus();
    }

    /// <summary>
    /// Button Ok gedrückt
    /// </summary>
    private void btOK_Click(object sender, RoutedEventArgs e)
    {
      bool fileexists = false;

      // check wether file is in List
      string description = this.txtDescription.Text;

      // Only the first caption match is handled, compared with the invariant culture ignoring
      // case, so "Scan1" matches an existing "scan1".
      foreach (DataFile.clsDataFileBase item in this.m_StateMachine.Model.MyScanList)
      {
        if (string.Compare(item.Caption, description, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
        {
          // file already exists
          
          // callback if overwrite
          Action overwriteCallback = new Action(() =>
          {
            List<DataFile.clsDataFileTemplate> templates = new List<DataFile.clsDataFileTemplate>();
            // The matched entry is cast to clsDataFileTemplate and deleted before the dialog
            // reports success.
            templates.Add((DataFile.clsDataFileTemplate)item);
            m_StateMachine.Model.MyScanDelete(templates);

            // A true DialogResult makes FactoryShowDialog return true with the typed description.
            DialogResult = true;
            Close();
            return;
          });

          // callback if cancel
          Action cancelCallback = new Action(() =>
          {
            // Closing without setting DialogResult makes FactoryShowDialog return false.
            Close();
            return;
          });

          // callback closed (like cancel)
          Action closedCallback = new Action(() =>
          {
            // none
            return;
          });


          // The handler returns without closing, so the window stays open until a callback runs;
          // the empty closed callback lets the user type another description.
          this.m_StateMachine.MainUi.MessageBox(this.m_StateMachine.Addin.GetText(enumTextItem.TemplateAlreadyExists), enumMsgBoxButtons.YesNoCancel, overwriteCallback, cancelCallback, closedCallback);
          fileexists = true;
          break;
        }
      }

      // No caption matched, so the dialog closes as confirmed.
      if (fileexists == false)
      {
        DialogResult = true;
        Close();
      }
    }
    #endregion
  }
}
