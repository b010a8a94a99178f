/*
 * Shows the parameter window of the selected device project node inside hostContent, choosing the
 * window by UI type and UI info. SetDataContext checks whether the node has an edit UI, connects
 * the device and then shows the standard UI. ShowUi rebuilds only when type or info differ from
 * the current ones; it first closes the current window through CloseControl and shows
 * lblNoDefaultUI instead of a window when the standard UI is asked for but none exists. A
 * successful unload raised by the window clears the view and the current type, so the next ShowUi
 * call builds it again. m_PWCtrl is swapped under m_LockObject.
 */
using PWBaseAddin;
using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes;
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.States;
using PWDCWPF.Interfaces;
using PWID;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using System.Collections.Generic;
using System.Windows;

namespace PWDCWPF.Controls.States
{
  /// <summary>
  /// Interaktionslogik für ctrlStateWpfDeviceParameter.xaml
  /// </summary>
  public partial class ctrlStateWpfDeviceParameter : ctrlStateWpf, IDtmUI
  {
    #region Members

    object m_LockObject = new object();
    IQuaneVelWindow m_PWCtrl;
    /// <summary>
    /// Type and info of the UI currently shown; null means nothing is shown, so any following
    /// ShowUi call rebuilds.
    /// </summary>
    QuaneVelEnumUserinterfaceType? m_CurUiType = null;
    string m_CurUiTypeInfo = null;
    /// <summary>
    /// Filled in SetDataContext; decides whether a Standard request loads a window or shows
    /// lblNoDefaultUI.
    /// </summary>
    bool m_HasEditUi = false;
    #endregion
    #region Constructors

    public ctrlStateWpfDeviceParameter()
      : base()
    {
      this.InitializeComponent();

      this.AddTranslateControl(this.lblNoDefaultUI);
      this.AddTranslateControl(this.lblUIClosed);
    }

    #endregion
    #region Private methods

    /// <summary>
    /// Takes the window out of m_PWCtrl under the lock and runs the model's close action; on
    /// failure the window is put back, on success SelectedFunction is cleared if asked. With no
    /// window open it returns true.
    /// </summary>
    private bool CloseControl(bool updateselectedfunction)
    {
      bool result = false;
      IQuaneVelWindow pwctrl = null;

      lock(m_LockObject)
      {
        pwctrl = m_PWCtrl;
        m_PWCtrl = null;
      }

      if (pwctrl != null)
      {
        List<clsBaseAction> actions = new List<clsBaseAction>();

        actions.Add(new clsActionCloseUI(StateMachine.Addin, pwctrl, false));

        // The unload handler is detached before the close action is started.
        pwctrl.UnloadEvent -= PWCtrl_UnloadEvent;

        result = this.Model.StartAction(this.Addin.GetText(enumTextItem.UnloadWindow), actions);

        if (result == false)
        {
          lock(m_LockObject)
          {
            m_PWCtrl = pwctrl;
          }
        }
        else
        {
          // ShowUi passes false here because it goes on to load a replacement window right away.
          if (updateselectedfunction)
          {
            this.State.SelectedFunction = null;
          }
        }
      }
      else
      {
        result = true;
      }

      return result;
    }
    #endregion
    #region Public methods

    public override void FullfillPreconditions()
    {
      base.FullfillPreconditions();

      StateMachine.Model.ConnectDevice();
    }

    /// <summary>
    /// Reconnects the device and asks for the standard UI; if Standard with empty info is already
    /// current, ShowUi leaves the view unchanged.
    /// </summary>
    public override void ReactivateUI()
    {
      this.FullfillPreconditions();
      this.ShowDefaultUi();
    }

    protected override void SetDataContext()
    {
      m_HasEditUi = clsModel.HasEditUi(StateMachine.Addin, this.Model.SelectedDeviceProjectNode);
      this.FullfillPreconditions();
      ShowDefaultUi();
    }

    public override bool Terminate()
    {
      base.Terminate();

      return CloseControl(true);
    }
    #endregion
    #region Privat methods

    /// <summary>
    /// Only successful unloads are handled: the window reference is dropped, the closed label is
    /// shown and the current type and info are cleared so a later ShowUi rebuilds.
    /// </summary>
    private void PWCtrl_UnloadEvent(object sender, QuaneVelEventActionBaseArgs e)
    {
      if (e.Success)
      {
        IQuaneVelWindow pwctrl = null;

        lock(m_LockObject)
        {
          pwctrl = m_PWCtrl;
          m_PWCtrl = null;
        }
        if (pwctrl != null)
        {
          pwctrl.UnloadEvent -= PWCtrl_UnloadEvent;
        }

        this.lblUIClosed.Visibility = Visibility.Visible;
          this.hostContent.Visibility = Visibility.Collapsed;
          this.State.SelectedFunction = null;
          m_CurUiType = null;
          m_CurUiTypeInfo = null;
          StateMachine.MainUi.ShowStateList();
       
      }
    }
    #endregion
    #region Interface IDtmUI.
    bool IDtmUI.CloseControl()
    {
      return CloseControl(true);
    }

    public bool ShowDefaultUi()
    {
      return ShowUi(QuaneVelEnumUserinterfaceType.Standard, "");
    }

    public bool ShowUi(QuaneVelEnumUserinterfaceType uitype, string uiinfo)
    {
      bool result = true;

      // Example: calling ShowDefaultUi twice in a row sets up the view once; the second call finds
      // Standard and "" already current and returns true at once.
      if (m_CurUiType != uitype || m_CurUiTypeInfo != uiinfo)
      {
        StateMachine.MainUi.ControlInitializationActive = true;
        try
        {
          bool stop = false;

          this.lblUIClosed.Visibility = Visibility.Collapsed;
          this.hostContent.Visibility = Visibility.Collapsed;
          if (m_PWCtrl != null)
          {
            // If the old window cannot be closed, it stays visible and false is returned without
            // loading anything new.
            if (CloseControl(false) == false)
            {
              this.hostContent.Visibility = Visibility.Visible;
              result = false;
              stop = true;
            }
            else
            {
              this.hostContent.Content = null;
            }
          }
          if (stop == false)
          {
            m_CurUiType = uitype;
            m_CurUiTypeInfo = uiinfo;
            // For Standard without an edit UI the type is still recorded, so repeated default
            // requests keep showing lblNoDefaultUI without trying again.
            if (uitype == QuaneVelEnumUserinterfaceType.Standard)
            {
              if (m_HasEditUi == false)
              {
                State.SelectedFunction = null;
                this.lblNoDefaultUI.Visibility = Visibility.Visible;
                StateMachine.MainUi.ShowStateList();
                stop = true;
              }
              else
              {
                State.SetSelectedFunctionForDefaultFunction(Model.SelectedDeviceProjectNode);
              }
            }
            else
            {
              this.lblNoDefaultUI.Visibility = Visibility.Hidden;
            }
          }
          if (stop == false)
          {
            // If no window control is returned, hostContent stays collapsed while the result is
            // still true.
            m_PWCtrl = clsQuaneVelHelpers.GetWindowControl(StateMachine.Addin, this.Model.SelectedDeviceProjectNode, uitype, uiinfo, true);
            if (m_PWCtrl != null)
            {
              this.hostContent.Content = m_PWCtrl;
              m_PWCtrl.UnloadEvent += PWCtrl_UnloadEvent;
              this.hostContent.Visibility = Visibility.Visible;
            }
          }
        }
        catch
        {
          // After an exception the current type and info are cleared so that the same request can
          // be retried.
          m_CurUiType = null;
          m_CurUiTypeInfo = null;
          result = false;
        }
        StateMachine.MainUi.ControlInitializationActive = false;
      }
      return result;
    }
    #endregion
  }
}
