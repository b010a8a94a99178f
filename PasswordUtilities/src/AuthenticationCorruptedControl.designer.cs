using Microsoft.VisualBasic;
using IxmeLix.Language;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace PasswordUtilities
{
    [DesignerGenerated()]
    public partial class AuthenticationCorruptedControl : ctrlPWBaseWPFControl
    {

        public AuthenticationCorruptedControl()
        {
            m_Viewmodel = null;
            InitializeComponent();
            AddTranslateControl(lblInfo1);
            AddTranslateControl(lblInfo2);
            AddTranslateControl(btRepair);
            AddTranslateControl(btCancel);
            SetLanguage(modGlobalVariables.MainWPFLanguage);
        }

        private clsVMUserAuthenticationCorrupted m_Viewmodel;

        protected override bool OnControlInitialise()
        {
            m_Viewmodel = new clsVMUserAuthenticationCorrupted(this.SourceObject as clsPWUA);
            DataContext = m_Viewmodel;
            Wnd.BeginSetCaption(IxmeLix5.clsGuid.GetGuid(false), modGlobalVariables.MainLanguage.GetString(Name, Name, "QuaneVel User Authentication corrupted"),null, null );
            return base.OnControlInitialise();
        }
        protected override void OnLanguage()
        {
            base.OnLanguage();
            SetLanguage(modGlobalVariables.MainWPFLanguage);
        }
        // Cancel closes the screen; the repair raises it too once the restart is under way.
        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            Wnd.BeginUnload(IxmeLix5.clsGuid.GetGuid(false), null, null);
        }

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                    var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                    string quanevelExecutableFile = currentProcess.MainModule.FileName;
                    string quanevelInstallationPath = System.IO.Path.GetDirectoryName(quanevelExecutableFile);

                    string resetTool = System.IO.Path.Combine(quanevelInstallationPath, "QuaneVelResetUserSettings.exe");
                    if (System.IO.File.Exists(resetTool) == false)
                    {
                        throw new PWID.Exceptions.QuaneVelExceptionUserMessage(String.Format("File {0} not found.", resetTool));
                    }

                    string restartTool = System.IO.Path.Combine(quanevelInstallationPath, "PWRestart.exe");
                    if (System.IO.File.Exists(restartTool) == false)
                    {
                        throw new PWID.Exceptions.QuaneVelExceptionUserMessage(String.Format("File {0} not found.", restartTool));
                    }

                    var psiAdmin = new System.Diagnostics.ProcessStartInfo();
                    psiAdmin.FileName = resetTool;
                    psiAdmin.Verb = "runas";
                    psiAdmin.UseShellExecute = true;
                    psiAdmin.CreateNoWindow = true;
                    using (var pAdmin = System.Diagnostics.Process.Start(psiAdmin))
                    {
                        if (pAdmin != null)
                        {
                            pAdmin.WaitForExit();
                        }
                        
                    }
                    var psiRestart = new System.Diagnostics.ProcessStartInfo();
                    psiRestart.FileName = restartTool;
                    psiRestart.Arguments = String.Format(" -APP=\"{0}\" -PROCESSID={1}", quanevelExecutableFile, currentProcess.Id);
                    psiRestart.UseShellExecute = false;
                    psiRestart.CreateNoWindow = true;
                    System.Diagnostics.Process.Start(psiRestart);

                    this.btCancel.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            catch (PWID.Exceptions.QuaneVelExceptionUserMessage ex)
            {
                ProjectData.SetProjectError(ex);
                var exUser = ex;
                modMessage.ShowMessage(exUser.Message, PWID.Enumerations.QuaneVelEnumMessageTypes.Information, "", null, null);
                ProjectData.ClearProjectError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var exGeneral = ex;
                modMessage.ShowMessage(String.Format("Reset user settings error: {0}", exGeneral.Message), PWID.Enumerations.QuaneVelEnumMessageTypes.Information, "", null, null);
                ProjectData.ClearProjectError();
            }
        }
    }
}
