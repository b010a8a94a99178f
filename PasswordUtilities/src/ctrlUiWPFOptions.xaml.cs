using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PWID.Enumerations;
using IxmeLix.WPF.Controls;
using IxmeLix.WPF.Windows;

namespace PasswordUtilities
{

/// <summary>Interaction logic for ctrlUIWPFOptions.xaml</summary>
public partial class UserAdminOptionsControl : IxmeLix.WPF.Controls.ctrlPWBaseWPFControl
{

    #region Fields and Constructor
    // this control will be created with every window call, but only one time initialized.

    // timer is used as an event receiver for security check (show password window without locked main form)
    System.Windows.Threading.DispatcherTimer m_Timer;
    readonly clsVMOptions m_Viewmodel;

    /// <summary>Initializes a new instance of UserAdminOptionsControl.</summary>
    public UserAdminOptionsControl()
    {
        m_Timer = null;
        m_Viewmodel = null;
        InitializeComponent();

        // add controls for auto translation
        this.AddTranslateControl(gridData);
        this.AddTranslateControl(btOK);

        // set language
        this.SetLanguage(modGlobalVariables.MainWPFLanguage);

        // database binding
        m_Viewmodel = new clsVMOptions(this);
        // Set after the view model is built so that grid bindings resolve against it.
        DataContext = m_Viewmodel;
    }

    #endregion

    #region Methods

    // ask for password
    protected override bool OnControlInitialise()
    {
        // Set caption here not in constructor because property Wnd is not set then
        Wnd.BeginSetCaption(IxmeLix5.clsGuid.GetGuid(false), modGlobalVariables.MainLanguage.GetString(Name, Name, "User administration"), null, null);

        // initialize the timer
        m_Timer = new System.Windows.Threading.DispatcherTimer();
        // Short delay so the tick fires after OnControlInitialise has returned rather than inside
        // it.
        m_Timer.Interval = TimeSpan.FromMilliseconds(10);
        m_Timer.Tick += Timer_Tick;
        m_Timer.Start();

        // The password check has not run yet at this point; it happens on the first timer tick.
        return base.OnControlInitialise();
    }

    // set form language
    protected override void OnLanguage()
    {
        base.OnLanguage();

        // set language
        this.SetLanguage(modGlobalVariables.MainWPFLanguage);
    }

    // timer to show password window without locked main window.
    // otherwise the workdesk locks exept this form was translated.
    void Timer_Tick(object sender, EventArgs e)
    {
        // Stopped first so the password prompt runs once only; the 10 ms interval just defers it
        // until after initialisation has returned and the main window is free.
        m_Timer.Stop();

        var securityLevelNeeded = 4;
        var valueFalse = false;

        // Validating with empty strings at level 4 succeeding means no password is needed yet, so
        // the user is offered to set one instead of entering it.
        if (clsHash.ValidatePassword(securityLevelNeeded, "", ""))
        {
            // because we change the password, the current password is not needed.
            var vmUserRole = new clsVMUserRole(PWID.Enumerations.QuaneVelEnumUserRole.PWUser, this);
            // ChangePassword is called with true so that the current password is not asked for; a
            // false result closes the panel like a wrong password.
            valueFalse = !vmUserRole.ChangePassword(true);
        }
        else
        {
            // The dialog is parented to this control's window; a false result means the password
            // was wrong or the dialog was cancelled.
            valueFalse = !wndUserAdminPassword.FactoryShowDialog(IxmeLix.WPF.Classes.General.clsFormsParentWrapper.GetParentWindow(this));
        }

        // wrong password
        if(valueFalse)
        {
            // Access is refused, so the panel unloads before the grid gets focus or any role can
            // be toggled.
            CloseUi();
            return;
        }

        // set focus to gridData
        Keyboard.Focus(gridData);
    }
    #endregion

    #region Events

    private void btOK_Click(object sender, RoutedEventArgs e)
    {
        // make sure that RemoveLastControl() is not invoked during "Save" operation
        CloseUi();
    }

    /// <summary>control is requested to close by CloseUI()
    /// raise close event.</summary>
    public void CloseUi()
    {
        // make sure that RemoveLastControl() is not invoked during "Save" operation (OK, Enter...)
        Wnd.BeginUnload(IxmeLix5.clsGuid.GetGuid(false), null, null);
    }

    // toggle row
    // see UI.RC\Grid\Grid.cs.DataGridControl_PreviewMouseDown
    private void gridData_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // We want to process only the left button
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            if (sender is DataGrid)
            {
                DataGrid grid = (DataGrid)sender;

                // Don't know why we need this following procedure to get the selected row
                // https://stackoverflow.com/questions/637308/datagrid-cell-double-click-event-handler-in-wpf
                DataGridRow row;
                row = IxmeLix.WPF.Classes.GridControl.DataGridUtil.GetSelectedRow(grid, e);
                if ((row != null))
                {
                    // A plain click only selects the row; the active state is toggled only while
                    // either Ctrl key is held.
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) | Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        // Rows whose data is not a clsVMUserRole are ignored.
                        var vmUserRole = row.DataContext as clsVMUserRole;
                        if(vmUserRole != null)
                        {
                            vmUserRole.IsActive = !vmUserRole.IsActive;
                        }
                    }
                }
            }
        }
    }

    // toggle row
    // see UI.RC\Grid\Grid.cs.DataGridControl_PreviewMouseDown
    private void gridData_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        var key = e.Key;

        if (key == Key.Space)
        {
            // Space acts on the view model's selected role, not the row under the mouse; nothing
            // happens when no role is selected.
            var vmUserRole = m_Viewmodel.SelectedUserRole;
            if (vmUserRole != null)
            {
                vmUserRole.IsActive = !vmUserRole.IsActive;
            }
        }
    }
    #endregion

}
}
