/*
 * Translates the captions of a form's controls through a clsLanguage object. The constructor first
 * walks the control tree and stores each control's design-time text and tooltip, list column
 * header and combo item in a clsCollection keyed by control name. Update then walks the tree again
 * and replaces each text with the language string for that key, falling back to the stored
 * default. The defaults are captured once, before the first Update, so later Updates translate
 * from the original texts and not from already translated ones.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using IxmeLix5.ButtonLibrary;

namespace IxmeLix5
{
    public class clsControlLanguageHelper : clsBase
    {
        public clsControlLanguageHelper(clsLanguage lng, Control frm, ToolTip tooltip = null)
        {
            m_Col = new clsCollection();
            m_Parent = frm;
            m_Language = lng;
            m_Name = frm.Name;
            m_Tooltip = tooltip;
            SetDefaultValues();
            Update();
        }

        /// <summary>
        /// Holds the default texts, keyed by control name, by name plus "_ColumnHeader" and column
        /// index, or by name plus item index. clsCollection upper-cases keys, so names that differ
        /// only in case share one entry and the first one saved is kept.
        /// </summary>
        private clsCollection m_Col;
        private Control m_Parent;
        private ToolTip m_Tooltip;
        private string m_Name;
        private clsLanguage m_Language;

        private void SetDefaultValues()
        {
            SaveControlDefault(m_Parent, true);
        }

        private void UpdateControls(Control parent, bool force = false)
        {
            SetControl(parent);
            // Children are visited only for the listed container types or when force is set, and
            // they are called without force. From Update, this reaches the form's direct children
            // and whatever is nested in those containers.
            if (force | parent is Panel | parent is GroupBox | parent is TabControl | parent is SplitContainer | parent is ButtonBar)
            {
                // TabPages are walked explicitly so that each page's own Text is translated before
                // its children.
                if (parent is TabControl)
                {
                    var tabctrl = (TabControl)parent;
                    var loopTo = tabctrl.TabPages.Count - 1;
                    for (int i = 0; i <= loopTo; i++)
                    {
                        var pg = tabctrl.TabPages[i];
                        SetControl(pg);
                        foreach (Control loopCtrl in pg.Controls)
                        {
                            var ctrl = loopCtrl;
                            UpdateControls(ctrl);
                        }
                    }
                }
                else
                {
                    foreach (Control loopCtrl in parent.Controls)
                    {
                        var ctrl = loopCtrl;
                        UpdateControls(ctrl);
                    }
                }
            }
        }

        private void SetControl(Control ctrl)
        {
            if (ctrl.Tag is string && Operators.ConditionalCompareObjectEqual(ctrl.Tag, "NOLANG", false))
                return;

            // Forms nested inside the parent form are skipped; the parent form itself falls into
            // the next branch, so its caption is translated.
            if (ctrl is Form & ctrl != m_Parent)
            {
            }
            else if (ctrl is CheckBox | ctrl is RadioButton | ctrl is GroupBox | ctrl is Label | ctrl is LinkLabel | ctrl is Button | ctrl is IxmeLix5.ButtonLibrary.CommandButton | ctrl is TabPage | ctrl is Form)
            {
                string name = ctrl.Name;
                string sourcestr = Conversions.ToString(m_Col.Item(name, ""));
                string targetstr;
                if (Operators.CompareString(m_Language.File, "", false) == 0)
                {
                    targetstr = sourcestr;
                }
                else
                {
                    targetstr = GetString(name, sourcestr);
                }
                // The stored form is "text|tooltip", as built in SaveControlDefault. The returned
                // part becomes the caption, and what NextString leaves in targetstr becomes the
                // tooltip.
                string displaystr = clsStringUtil.NextString(ref targetstr, "|");
                ctrl.Text = displaystr;
                if (m_Tooltip != null)
                    m_Tooltip.SetToolTip(ctrl, targetstr);
            }
            else if (ctrl is ListView)
            {
                foreach (ColumnHeader columnHeader in ((ListView)ctrl).Columns)
                {
                    // Uses the same key scheme as SaveControlDefault, for example
                    // "lvFiles_ColumnHeader0" for the first column.
                    string name = ctrl.Name + "_ColumnHeader" + Strings.Trim(Conversion.Str(columnHeader.Index));
                    string sourcestr = Conversions.ToString(m_Col.Item(name, ""));
                    if (Operators.CompareString(m_Language.File, "", false) == 0)
                    {
                        columnHeader.Text = sourcestr;
                    }
                    else
                    {
                        columnHeader.Text = GetString(name, sourcestr);
                    }
                }
            }
            else if (ctrl is ComboBox)
            {
                var combobox = (ComboBox)ctrl;
                var loopTo = combobox.Items.Count - 1;
                for (int i = 0; i <= loopTo; i++)
                {
                    // Each item is replaced by its translated string under the key name plus
                    // position, for example "cmbMode2". Unlike the other branches, this one always
                    // asks GetString.
                    string name = combobox.Name + i.ToString();
                    string sourcestr = Conversions.ToString(m_Col.Item(name, ""));
                    combobox.Items[i] = GetString(name, sourcestr);
                }
            }
        }

        private void SaveControlDefault(Control parent, bool force = false)
        {
            // force bypasses the NOLANG check. The constructor passes true, and it is handed down
            // to nested controls, though TabPages themselves are called without it.
            if (force || !(parent.Tag is string) || Operators.CompareString(parent.Tag.ToString(), "NOLANG", false) != 0)
            {
                if (parent is CheckBox | parent is RadioButton | parent is GroupBox | parent is Label | parent is LinkLabel | parent is Button | parent is TabPage | parent is Form)
                {
                    string defaultText = parent.Text;
                    if (m_Tooltip != null)
                    {
                        string ttip = m_Tooltip.GetToolTip(parent);
                        if (Operators.CompareString(ttip, "", false) != 0)
                        {
                            // A non-empty tooltip is appended after "|", for example "Save|Stores
                            // the file", which SetControl splits again.
                            defaultText = defaultText + "|" + ttip;
                        }
                    }
                    m_Col.Add(defaultText, parent.Name, null, null);
                }
                else if (parent is ListView)
                {
                    foreach (ColumnHeader columnHeader in ((ListView)parent).Columns)
                        m_Col.Add(columnHeader.Text, parent.Name + "_ColumnHeader" + Strings.Trim(Conversion.Str(columnHeader.Index)), null, null);
                }
                else if (parent is ComboBox)
                {
                    var combobox = (ComboBox)parent;
                    var loopTo = combobox.Items.Count - 1;
                    for (int i = 0; i <= loopTo; i++)
                        m_Col.Add(combobox.Items[i], combobox.Name + i.ToString(), null, null);
                }
            }
            if (force | parent is Panel | parent is GroupBox | parent is TabControl | parent is SplitContainer | parent is ButtonBar)
            {
                if (parent is TabControl)
                {
                    var tabctrl = (TabControl)parent;
                    var loopTo = tabctrl.TabPages.Count - 1;
                    for (int i = 0; i <= loopTo; i++)
                    {
                        var pg = tabctrl.TabPages[i];
                        SaveControlDefault(pg);
                        foreach (Control loopCtrl in pg.Controls)
                        {
                            var ctrl = loopCtrl;
                            SaveControlDefault(ctrl, force);
                        }
                    }
                    return;
                }
                foreach (Control loopCtrl in parent.Controls)
                {
                    var ctrl = loopCtrl;
                    SaveControlDefault(ctrl, force);
                }
            }
        }

        public string GetString(string name, string defvalue)
        {
            if (m_Language != null)
                return (m_Language.GetString(m_Name, name, defvalue));
            else
                return (defvalue);
        }

        /// <summary>
        /// Hides the inherited Update. It does nothing once IsDisposed reports true, and it can be
        /// called again to reapply translations to the same controls.
        /// </summary>
        public new void Update()
        {
            if (!IsDisposed)
                UpdateControls(m_Parent, true);
        }

        /// <summary>
        /// Drops the references held by the helper; Update checks IsDisposed before it uses them.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            m_Col = null;
            m_Parent = null;
            m_Language = null;
            m_Tooltip = null;
            return base.Dispose(disposing);
        }
    }
}
