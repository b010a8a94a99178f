/*
 * Provides a WinForms login panel where the user picks a role from a drop-down and types that
 * role's password. OnInitialized must run before an OK click, because it stores the cast Source in
 * m_Source and fills cmbUser. Each listed entry carries its role index 0–4 as item data, and only
 * roles for which clsHash reports a password are listed. The last successfully used index is kept
 * in the current user's registry under Settings/UserRole and is preselected next time. btOk_Click
 * checks the password for the selected index, then updates m_Source and the registry, or shows the
 * blocked-input dialog.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using PWID.Enumerations;
using IxmeLix5;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PasswordUtilities
{
    public class ctrlUserLogin : ctrlPWBase
    {
        /// <summary>
        /// Built in the constructor, refreshed by SetLanguage and released in Dispose.
        /// </summary>
        private clsControlLanguageHelper m_Language;
        private clsPWUA m_Source;
        /// <summary>
        /// Indexed by role index; SetLanguage fills slots 0–4 only, so slot 5 stays null.
        /// </summary>
        private string[] m_UserRoleStr = new string[6];

        [CompilerGenerated]
        [AccessedThroughProperty("cmbUser")]
        private ComboBox _cmbUser;

        [CompilerGenerated]
        [AccessedThroughProperty("btCancel")]
        private Button _btCancel;

        [CompilerGenerated]
        [AccessedThroughProperty("txtPassword")]
        private TextBox _txtPassword;

        [CompilerGenerated]
        [AccessedThroughProperty("btOk")]
        private Button _btOk;

        [CompilerGenerated]
        [AccessedThroughProperty("Image1")]
        private PictureBox _Image1;

        [CompilerGenerated]
        [AccessedThroughProperty("lblPassword")]
        private Label _lblPassword;

        [CompilerGenerated]
        [AccessedThroughProperty("lblUser")]
        private Label _lblUser;

        public ctrlUserLogin()
        {
            InitializeComponent();
            // Created after InitializeComponent, so the child controls already exist when the
            // helper receives this control.
            this.m_Language = new clsControlLanguageHelper(modGlobalVariables.MainLanguage, this, null);
        }

        #region "Windows Form Designer generated code "
        //Form overrides dispose to clean up the component list.

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components is object)
                {
                    components.Dispose();
                }
                m_Language = null;
            }

            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components;

        public virtual ComboBox cmbUser
        {
            get
            {
                return _cmbUser;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _cmbUser = value;
            }
        }

        public virtual Button btCancel
        {
            get
            {
                return _btCancel;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Moving the handler from the old button to the new one means the single
                // assignment in InitializeComponent is what wires btCancel_Click.
                EventHandler obj = btCancel_Click;
                if (_btCancel is object)
                {
                    _btCancel.Click -= obj;
                }

                _btCancel = value;
                if (_btCancel is object)
                {
                    _btCancel.Click += obj;
                }
            }
        }

        public virtual TextBox txtPassword
        {
            get
            {
                return _txtPassword;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _txtPassword = value;
            }
        }

        public virtual Button btOk
        {
            get
            {
                return _btOk;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same rewiring as btCancel, so assigning btOk attaches btOk_Click.
                EventHandler obj = btOk_Click;
                if (_btOk is object)
                {
                    _btOk.Click -= obj;
                }

                _btOk = value;
                if (_btOk is object)
                {
                    _btOk.Click += obj;
                }
            }
        }

        public virtual PictureBox Image1
        {
            get
            {
                return _Image1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Image1 = value;
            }
        }

        public virtual Label lblPassword
        {
            get
            {
                return _lblPassword;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblPassword = value;
            }
        }

        public virtual Label lblUser
        {
            get
            {
                return _lblUser;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblUser = value;
            }
        }
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlUserLogin));
            this.cmbUser = new ComboBox();
            this.btCancel = new Button();
            this.txtPassword = new TextBox();
            this.btOk = new Button();
            this.Image1 = new PictureBox();
            this.lblPassword = new Label();
            this.lblUser = new Label();
            ((System.ComponentModel.ISupportInitialize)this.Image1).BeginInit();
            this.SuspendLayout();
            // 
            // cmbUser
            // 
            this.cmbUser.BackColor = SystemColors.Window;
            this.cmbUser.Cursor = Cursors.Default;
            this.cmbUser.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbUser.ForeColor = SystemColors.WindowText;
            this.cmbUser.Location = new Point(148, 8);
            this.cmbUser.Name = "cmbUser";
            this.cmbUser.RightToLeft = RightToLeft.No;
            this.cmbUser.Size = new Size(153, 21);
            this.cmbUser.TabIndex = 6;
            this.cmbUser.Tag = "NOLANG";
            // 
            // btCancel
            // 
            this.btCancel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            this.btCancel.BackColor = SystemColors.Control;
            this.btCancel.Cursor = Cursors.Default;
            this.btCancel.FlatStyle = FlatStyle.System;
            this.btCancel.ForeColor = SystemColors.ControlText;
            this.btCancel.Location = new Point(224, 68);
            this.btCancel.Name = "btCancel";
            this.btCancel.RightToLeft = RightToLeft.No;
            this.btCancel.Size = new Size(80, 22);
            this.btCancel.TabIndex = 9;
            this.btCancel.Text = "&Abbruch";
            this.btCancel.UseVisualStyleBackColor = false;
            // 
            // txtPassword
            // 
            this.txtPassword.AcceptsReturn = true;
            this.txtPassword.BackColor = SystemColors.Window;
            this.txtPassword.Cursor = Cursors.IBeam;
            this.txtPassword.ForeColor = SystemColors.WindowText;
            this.txtPassword.Location = new Point(148, 32);
            this.txtPassword.MaxLength = 100;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.RightToLeft = RightToLeft.No;
            this.txtPassword.Size = new Size(153, 20);
            this.txtPassword.TabIndex = 7;
            // 
            // btOk
            // 
            this.btOk.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            this.btOk.BackColor = SystemColors.Control;
            this.btOk.Cursor = Cursors.Default;
            this.btOk.FlatStyle = FlatStyle.System;
            this.btOk.ForeColor = SystemColors.ControlText;
            this.btOk.Location = new Point(128, 68);
            this.btOk.Name = "btOk";
            this.btOk.RightToLeft = RightToLeft.No;
            this.btOk.Size = new Size(80, 22);
            this.btOk.TabIndex = 8;
            this.btOk.Text = "&OK";
            this.btOk.UseVisualStyleBackColor = false;
            // 
            // Image1
            // 
            this.Image1.Cursor = Cursors.Default;
            this.Image1.Image = (Image)resources.GetObject("Image1.Image");
            this.Image1.Location = new Point(16, 16);
            this.Image1.Name = "Image1";
            this.Image1.Size = new Size(32, 32);
            this.Image1.TabIndex = 11;
            this.Image1.TabStop = false;
            // 
            // lblPassword
            // 
            this.lblPassword.BackColor = SystemColors.Control;
            this.lblPassword.Cursor = Cursors.Default;
            this.lblPassword.ForeColor = SystemColors.ControlText;
            this.lblPassword.Location = new Point(56, 32);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.RightToLeft = RightToLeft.No;
            this.lblPassword.Size = new Size(92, 21);
            this.lblPassword.TabIndex = 12;
            this.lblPassword.Text = "Passwort";
            this.lblPassword.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblUser
            // 
            this.lblUser.BackColor = SystemColors.Control;
            this.lblUser.Cursor = Cursors.Default;
            this.lblUser.ForeColor = SystemColors.ControlText;
            this.lblUser.Location = new Point(56, 8);
            this.lblUser.Name = "lblUser";
            this.lblUser.RightToLeft = RightToLeft.No;
            this.lblUser.Size = new Size(92, 21);
            this.lblUser.TabIndex = 10;
            this.lblUser.Text = "Benutzer";
            this.lblUser.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ctrlUserLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cmbUser);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.Image1);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUser);
            ((System.Windows.Forms.Control)this).Name = "ctrlUserLogin";
            this.Size = new Size(312, 100);
            ((System.ComponentModel.ISupportInitialize)this.Image1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void SetLanguage()
        {
            // The runtime type name is the lookup section for every string here and also the key
            // for the window caption.
            string strClass = Conversions.ToString(Versioned.TypeName(this));
            // The array order sets the role index used by the combo, clsHash and the registry: 0
            // Observer up to 4 Administrator.
            m_UserRoleStr[0] = modGlobalVariables.MainLanguage.GetString(strClass, "Observer", "Beobachter");
            m_UserRoleStr[1] = modGlobalVariables.MainLanguage.GetString(strClass, "Operator", "Bediener");
            m_UserRoleStr[2] = modGlobalVariables.MainLanguage.GetString(strClass, "Maintenance", "Wartungs-Personal");
            m_UserRoleStr[3] = modGlobalVariables.MainLanguage.GetString(strClass, "Planning", "Planungs Ingenieur");
            m_UserRoleStr[4] = modGlobalVariables.MainLanguage.GetString(strClass, "Administrator", "Administrator");
            m_Language.Update();
            // The caption goes to the hosting window through Wnd, with a fresh GUID from clsGuid.
            Wnd.BeginSetCaption(clsGuid.GetGuid(false), modGlobalVariables.MainLanguage.GetString(strClass, strClass, "QuaneVel Login"), null, null);
        }

        protected override bool OnInitialized()
        {
            bool rc = false;
            try
            {
                PWDebug.TraceIn();
                rc = base.OnInitialized();
                if (rc)
                {
                    m_Source = (clsPWUA)base.Source;
                    SetLanguage();
                    // "4" is passed as the default value, matching the Administrator index.
                    string val = Conversions.ToString(clsRegistry.GetRegValue(Registry.CurrentUser, modGlobalVariables.QuaneVel.LocalMachineRegistryPath, "Settings", "UserRole", "4"));
                    // Conversion.Val reads the leading number and yields 0 for non-numeric text,
                    // so "2" gives 2 and "abc" gives 0; the result is rounded to a whole index.
                    long n = Convert.ToInt64(Math.Round(Conversion.Val(val.ToString())));
                    for (int i = 0; i <= 4; i++)
                    {
                        // Roles without a stored password are left out of the list, so the combo
                        // can hold fewer than five entries.
                        if (clsHash.PasswordAvailable(i))
                        {
                            ComboBox cmbBox = cmbUser;
                            string text = m_UserRoleStr[i];
                            long value = i;
                            modComboBox.AddComboItem(ref cmbBox, ref text, ref value);
                            // AddComboItem takes value by ref, and whatever it leaves there is
                            // written back into the loop counter i.
                            i = Conversions.ToInteger(value);
                            cmbUser = cmbBox;
                        }
                    }
                    ComboBox cmbBox1 = cmbUser;
                    long value2 = 0L;
                    bool blnIfNotFound = true;
                    // Selects the entry whose item data equals the stored index n.
                    modComboBox.SetComboItemData(ref cmbBox1, ref n, ref value2, ref blnIfNotFound);
                    cmbUser = cmbBox1;
                }
                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                // rc keeps its earlier value, so it stays true if base.OnInitialized succeeded and
                // a later step threw.
                PWDebug.ShowException(exc);
            }
            return rc;
        }

        protected override void OnLanguage()
        {
            try
            {
                PWDebug.TraceIn();
                base.OnLanguage();
                // The global language is switched to this control's Language before SetLanguage
                // reloads the strings from it.
                modGlobalVariables.MainLanguage.SetLanguageLcid(Language, false);
                SetLanguage();
                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                PWDebug.ShowException(exc);
            }
        }

        protected override bool OnUnload()
        {
            bool rc = false;

            try
            {
                PWDebug.TraceIn();
                // m_Source is released only when the base class agrees to unload.
                rc = base.OnUnload();
                if (rc)
                {
                    m_Source = null;
                }
                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                PWDebug.ShowException(exc);
            }
            return rc;
        }
        private void btOk_Click(object sender, EventArgs e)
        {
            ComboBox cmbBox = cmbUser;
            // The item data is the role index that OnInitialized attached, 0–4.
            long val = modComboBox.GetComboItemData(ref cmbBox);
            cmbUser = cmbBox;
            if (clsHash.ValidatePassword((int)val, txtPassword.Text, ""))
            {
                // close login dialog
                m_Source.SetUserRole = (QuaneVelEnumUserRole)checked(((int)val + 1));
                // Str(4) returns " 4" with a sign space, and Trim turns it into "4", the form that
                // OnInitialized reads back.
                clsRegistry.SetRegValue(Registry.CurrentUser, modGlobalVariables.QuaneVel.LocalMachineRegistryPath, "Settings", "UserRole", Strings.Trim(Conversion.Str(val)));
                Wnd.BeginUnload(clsGuid.GetGuid(false), null, null);
            }
            else
            {
                txtPassword.Focus();
                // The password box is focused before the modal dialog opens, so typing resumes
                // there once the dialog closes.
                frmPasswordInputBlocked.FactoryShowDialog(this);
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Wnd.BeginUnload(clsGuid.GetGuid(false), null, null);
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                PWDebug.TraceIn();
                // If ParentForm is null this throws; the exception is reported and base.OnLoad
                // still runs because it sits outside the try.
                ParentForm.AcceptButton = btOk;
                ParentForm.CancelButton = btCancel;
                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                PWDebug.ShowException(exc);
            }

            base.OnLoad(e);
        }
    }
}
