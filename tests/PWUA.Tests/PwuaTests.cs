using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using PasswordUtilities;
using PWID.Enumerations;
using PWID.Intern.Interfaces;
using Xunit;

namespace PWUA.Tests
{
    /// <summary>
    /// PWUA as the kernel uses it (initialise, log in) and as the frame shows its WinForms screens
    /// (options with the change-password and administrator dialogs, the lock-out), under Xvfb.
    /// Every password is set through the code's own set-password path first. The install key is
    /// the installer's (not in the repository): no test writes one that the start accepts, so
    /// every start stays refused and a log-in goes as far as that refusal.
    /// </summary>
    public class PwuaTests : IDisposable, IClassFixture<CurrentUserCleanup>
    {
        // Where the installer leaves the install key, spelled as the code reads it (Mono's registry
        // caches each key by the path it was opened with).
        private const string InstallKeyPath = @"Software\QuaneVel\QuaneVel 6.0\";
        private const string NoInstallKey = "QuaneVel installkey not found.";
        private const string ForeignInstallKey = "User authentication settings corrupted. The activation data could not be decrypted.";

        private readonly FrameHost m_Host = new FrameHost();
        private readonly clsPWUA m_Pwua = new clsPWUA();
        private IQuaneVelUserAuthenticationInt Auth => m_Pwua;

        public PwuaTests()
        {
            if (Type.GetType("Mono.Runtime") != null)
                Assert.Equal(TestRegistry.Folder, Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"));
            Clean();
        }

        public void Dispose()
        {
            Clean();
        }

        // Each value is deleted under the path the code uses for it.
        private static void Clean()
        {
            IxmeLix5.clsRegistry.DeleteRegValue(Registry.LocalMachine, InstallKeyPath, "Users", "INSTALLKEY");
            for (int i = 0; i <= clsHash.CUSERID_ADMINISTRATOR; i++)
                IxmeLix5.clsRegistry.DeleteRegValue(Registry.LocalMachine, FrameHost.RegistryPath, "Users", "Password" + i);
            IxmeLix5.clsRegistry.DeleteRegValue(Registry.CurrentUser, FrameHost.RegistryPath, "Settings", "UserRole");
        }

        private bool Start()
        {
            return Auth.EndInitialise(Auth.BeginInitialise(m_Host.Kernel.Object, null, null));
        }

        private bool Login()
        {
            return Auth.EndLogin(Auth.BeginLogin(null, null));
        }

        /// <summary>
        /// An installation without the installer's install key: the administrator's password set
        /// through the code, then the start that reads it and stays refused.
        /// </summary>
        private void InstallWithoutKey(string adminpassword)
        {
            Start();
            clsHash.SavePassword(clsHash.CUSERID_ADMINISTRATOR, adminpassword);
            Assert.True(Start());
            Assert.Equal(NoInstallKey, InitializeError());
        }

        /// <summary>
        /// An install key that is not this machine's (it is not made with the installer's
        /// passphrase, so it cannot decrypt to this machine's salt): the check refuses it.
        /// </summary>
        private static string WriteForeignInstallKey()
        {
            string key = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("OTHER-MACHINE-ID"));
            IxmeLix5.clsRegistry.SetRegValue(Registry.LocalMachine, InstallKeyPath, "Users", "INSTALLKEY", key);
            return key;
        }

        /// <summary>
        /// The log-in after a refused start: the corrupted screen, which WinForms does not have,
        /// and no role.
        /// </summary>
        private void AssertLoginRefused()
        {
            var ex = Assert.ThrowsAny<Exception>(() => Login());
            Assert.Contains("USERAUTHENTICATIONCORRUPTED only supported in WPF mode.", ex.Message);
            Assert.Equal(new[] { "USERAUTHENTICATIONCORRUPTED" }, m_Host.ModalWindows);
            Assert.Equal(QuaneVelEnumUserRole.None, Auth.UserRole);
            Assert.Equal("", Auth.UserName);
        }

        private string InitializeError()
        {
            var ex = (Exception)typeof(clsPWUA).GetProperty("UserManagementInitializeException", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_Pwua);
            return ex?.Message;
        }

        private static void Enter(Control parent, string name, string text)
        {
            FrameHost.Find<TextBox>(parent, name).Text = text;
        }

        private static void Click(Control parent, string name)
        {
            FrameHost.Find<Button>(parent, name).PerformClick();
        }

        [Fact]
        public void Options_AdministratorSwitchesRoleOn_ThenItsLogInStopsAtTheInstallKey()
        {
            InstallWithoutKey("admin-1");

            // the options: the operator role switched on with a password, saved with the
            // administrator's password
            m_Host.Script = (form, c) => m_Host.RunSteps(form,
                (() => true, () => { FrameHost.Find<CheckBox>(c, "chkUser1").Checked = true; Click(c, "btPassword1"); }),
                (() => FrameHost.Open("frmUserChangePassword") != null, () =>
                {
                    Form f = FrameHost.Open("frmUserChangePassword");
                    Enter(f, "txtPassword0", "op-1");
                    Enter(f, "txtPassword1", "op-1");
                    Click(f, "btOk");
                }),
                (() => FrameHost.Open("frmUserChangePassword") == null, () => Click(c, "btOK")),
                (() => FrameHost.Open("frmUserAdminPassword") != null, () =>
                {
                    Form f = FrameHost.Open("frmUserAdminPassword");
                    Enter(f, "txtPassword", "admin-1");
                    Click(f, "btOk");
                }));
            m_Host.ShowModal(m_Pwua, QuaneVelEnumUserinterfaceType.Options, "");
            Assert.True(clsHash.ValidatePassword(1, "op-1"));
            Assert.False(clsHash.PasswordAvailable(0));

            // logging in with that role needs the installer's install key: the next start is
            // refused for want of it and the log-in stops there, nothing remembered
            Assert.True(Start());
            Assert.Equal(NoInstallKey, InitializeError());
            AssertLoginRefused();
            Assert.Equal("", IxmeLix5.clsRegistry.GetRegValue(Registry.CurrentUser, FrameHost.RegistryPath, "Settings", "UserRole", ""));
        }

        [Fact]
        public void Options_ChangePassword_MismatchIsRefused_NewPasswordReplacesOld()
        {
            InstallWithoutKey("admin-3");
            bool stayedOpen = false;
            m_Host.Script = (form, c) => m_Host.RunSteps(form,
                (() => true, () => Click(c, "btPassword4")),
                (() => FrameHost.Open("frmUserChangePassword") != null, () =>
                {
                    Form f = FrameHost.Open("frmUserChangePassword");
                    Enter(f, "txtPassword0", "admin-3b");
                    Enter(f, "txtPassword1", "admin-3c");
                    Click(f, "btOk");
                    stayedOpen = FrameHost.Open("frmUserChangePassword") != null;
                    Enter(f, "txtPassword1", "admin-3b");
                    Click(f, "btOk");
                }),
                (() => FrameHost.Open("frmUserChangePassword") == null, () => Click(c, "btOK")),
                (() => FrameHost.Open("frmUserAdminPassword") != null, () =>
                {
                    // the change is confirmed with the password in force
                    Form f = FrameHost.Open("frmUserAdminPassword");
                    Enter(f, "txtPassword", "admin-3");
                    Click(f, "btOk");
                }));
            m_Host.ShowModal(m_Pwua, QuaneVelEnumUserinterfaceType.Options, "");
            Assert.True(stayedOpen);
            Assert.Equal(new[] { "Passwort und Passwort Bestätigung stimmen nicht überein!" }, m_Host.Messages);
            Assert.True(clsHash.ValidatePassword(clsHash.CUSERID_ADMINISTRATOR, "admin-3b"));
            Assert.False(clsHash.ValidatePassword(clsHash.CUSERID_ADMINISTRATOR, "admin-3"));
        }

        [Fact]
        public void Options_WrongAdministratorPassword_LocksTheInputAndSavesNothing()
        {
            InstallWithoutKey("admin-4");
            var blocked = new Stopwatch();
            bool optionsStayed = false;
            m_Host.Script = (form, c) => m_Host.RunSteps(form,
                (() => true, () => { FrameHost.Find<CheckBox>(c, "chkUser2").Checked = true; Click(c, "btOK"); }),
                (() => FrameHost.Open("frmUserAdminPassword") != null, () =>
                {
                    Form f = FrameHost.Open("frmUserAdminPassword");
                    Enter(f, "txtPassword", "admin-X");
                    Click(f, "btOk");
                }),
                (() => FrameHost.Open("frmPasswordInputBlocked") != null, () => blocked.Start()),
                (() => FrameHost.Open("frmPasswordInputBlocked") == null, () =>
                {
                    blocked.Stop();
                    Click(FrameHost.Open("frmUserAdminPassword"), "btCancel");
                }),
                (() => FrameHost.Open("frmUserAdminPassword") == null, () =>
                {
                    optionsStayed = form.Visible;
                    Click(c, "btCancel");
                }));
            m_Host.ShowModal(m_Pwua, QuaneVelEnumUserinterfaceType.Options, "");
            // the code's lock-out lasts three seconds, then the password dialog takes input again
            Assert.InRange(blocked.Elapsed.TotalSeconds, 2.0, 10.0);
            Assert.True(optionsStayed);
            Assert.False(clsHash.PasswordAvailable(2));
            Assert.True(clsHash.ValidatePassword(clsHash.CUSERID_ADMINISTRATOR, "admin-4"));
        }

        [Fact]
        public void Start_ChecksTheStoredUserData_AndTheLogInIsRefused()
        {
            // no password stored at all
            Start();
            Assert.StartsWith("QuaneVel konnte keine Benutzerinformationen finden.", InitializeError());

            // passwords, but no install key
            clsHash.SavePassword(clsHash.CUSERID_ADMINISTRATOR, "admin-5");
            Start();
            Assert.Equal(NoInstallKey, InitializeError());

            // the install key of another machine, with more than the administrator's password
            clsHash.SavePassword(0, "obs-5");
            string key = WriteForeignInstallKey();
            Start();
            Assert.Equal(ForeignInstallKey, InitializeError());

            // an administrator alone whose empty password was set on this machine is not re-keyed
            // by that key either: the start stays refused and the key stays as it was
            clsHash.DeletePassword(0);
            clsHash.SavePassword(clsHash.CUSERID_ADMINISTRATOR, "");
            Start();
            Assert.Equal(ForeignInstallKey, InitializeError());
            Assert.Equal(key, IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, InstallKeyPath, "Users", "INSTALLKEY", ""));

            // the log-in then shows the corrupted screen (even to an administrator without password)
            AssertLoginRefused();
        }
    }
}
