/*
 * Keeps the UI language setting as an index into the shared language list, stored in the registry
 * as that language's type string. On load it tries the stored text, then a machine-wide setup
 * value, then the current UI culture, then "ENG", then index 0, and selects the result. Saving
 * looks up the type string by selecting the index for a moment and then restoring the previous
 * selection. Setting Value also selects that language, and UpdateLanguage applies the selection on
 * the GUI thread.
 */
using System;

using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using IxmeLix5;


namespace QuaneVel
{
    internal class clsProgramParameterLanguage : clsProgramParameter
    {
        public clsProgramParameterLanguage() : base("LanguageWPF", -1, "Language", "language")
        {
        }

        /// <summary>
        /// Returns a language index and, as a side effect, leaves that index selected on the shared
        /// language object.
        /// </summary>
        protected override object ConvertFromRegistryFormat(string regvalue)
        {
            int id = -1;
            if (string.IsNullOrEmpty(regvalue))
            {
                // An empty stored value falls back to the SETUPLANGUAGE entry under the local
                // machine path.
                regvalue = Conversions.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath, "", "SETUPLANGUAGE", ""));
            }

            // The index is taken only when the string form of SetLanguage reports success.
            if (Operators.CompareString(regvalue, "", false) != 0 && modGlobalVariables.MainLanguage.SetLanguage(regvalue, false))
            {
                id = modGlobalVariables.MainLanguage.SelectedIndex;
            }

            if (id < 0)
            {
                // Starts from the current selection, so the fallbacks below run only if nothing is
                // selected yet (index below zero) and the culture search also fails.
                id = modGlobalVariables.MainLanguage.SelectedIndex;
                int lcid = System.Globalization.CultureInfo.CurrentUICulture.LCID;
                int index;
                int loopTo = checked(modGlobalVariables.MainLanguage.LanguageCount - 1);
                for (index = 0; index <= loopTo; ++index)
                {
                    if (lcid == modGlobalVariables.MainLanguage.GetLanguageLcid(index))
                    {
                        id = index;
                        break;
                    }
                }

                if (id < 0)
                {
                    // Keeping only the low byte compares the primary language, e.g. 0x0807 & 255 =
                    // 0x07 matches an entry whose LCID is 0x0407.
                    lcid = lcid & 255;
                    int loopTo1 = checked(modGlobalVariables.MainLanguage.LanguageCount - 1);
                    for (index = 0; index <= loopTo1; ++index)
                    {
                        if (lcid == (modGlobalVariables.MainLanguage.GetLanguageLcid(index) & 255))
                        {
                            id = index;
                            break;
                        }
                    }
                }

                if (id < 0)
                {
                    if (modGlobalVariables.MainLanguage.SetLanguage("ENG", false))
                    {
                        id = modGlobalVariables.MainLanguage.SelectedIndex;
                    }
                    else
                    {
                        id = 0;
                    }
                }
            }

            // Selecting the final index keeps the shared selection in step with the returned
            // value.
            modGlobalVariables.MainLanguage.SetLanguage(id, false);
            return id;
        }

        /// <summary>
        /// Late binding lets the runtime pick the SetLanguage overload from the runtime type of
        /// value; failure returns an empty string.
        /// </summary>
        protected override string ConvertToRegistryFormat(object value)
        {
            string result = "";
            int idBuff = modGlobalVariables.MainLanguage.SelectedIndex;

            object[] arguments = new object[] { value, false };
            bool[] copyBack = new bool[] { true, false };
            object setResult = NewLateBinding.LateGet(modGlobalVariables.MainLanguage, null, "SetLanguage", arguments, null, null, copyBack);
            if (copyBack[0])
            {
                value = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(arguments[0]);
            }

            if (Conversions.ToBoolean(setResult))
            {
                result = modGlobalVariables.MainLanguage.SelectedType;
            }

            // Restoring the saved index keeps this conversion from changing the visible selection.
            modGlobalVariables.MainLanguage.SetLanguage(idBuff, false);
            return result;
        }

        public override object Value
        {
            get
            {
                return base.Value;
            }

            // Selects the language before storing it, so the shared language object always follows
            // Value.
            set
            {
                object[] arguments = new object[] { value, false };
                bool[] copyBack = new bool[] { true, false };
                NewLateBinding.LateCall(modGlobalVariables.MainLanguage, null, "SetLanguage", arguments, null, null, copyBack, true);
                if (copyBack[0])
                {
                    value = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(arguments[0]);
                }

                base.Value = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value);
            }
        }

        public override string ValueFromString
        {
            set
            {
                // A string that matches no type leaves id at the current Value, so unknown text
                // changes nothing.
                int id = Conversions.ToInteger(Value);

                for (int index = 0, loopTo = checked(modGlobalVariables.MainLanguage.LanguageCount - 1); index <= loopTo; ++index)
                {
                    // Case-sensitive match of the given text against each language's type string.
                    if (Operators.CompareString(value, modGlobalVariables.MainLanguage.get_Type(index), false) == 0)
                    {
                        id = index;
                        break;
                    }
                }

                // Value is assigned only when it changes, which avoids a repeated SetLanguage
                // call.
                if (Operators.ConditionalCompareObjectNotEqual(Value, id, false))
                {
                    Value = id;
                }
            }

            get
            {
                return modGlobalVariables.MainLanguage.get_Type((int)Value);
            }
        }

        /// <summary>
        /// The default is whatever language is selected now, not a fixed index.
        /// </summary>
        internal override void ResetToDefault()
        {
            Value = modGlobalVariables.MainLanguage.SelectedIndex;
        }

        public override string ToString()
        {
            return modGlobalVariables.MainLanguage.get_Type(Conversions.ToLong(Value));
        }

        public void UpdateLanguage()
        {
            // BeginInvoke queues the call on the GUI thread and returns before it has run.
            if (modGlobalVariables.PWPO.GUIThreadInvoker.InvokeRequired)
            {
                modGlobalVariables.PWPO.GUIThreadInvoker.BeginInvoke(new Action(UpdateLanguage));
            }
            else
            {
                modGlobalVariables.MainLanguage.Update();
                DiagnosisInfo.SetLanguage(modGlobalVariables.MainLanguage);
                // Only the UI culture of the GUI thread is set, from the selected LCID.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(modGlobalVariables.MainLanguage.SelectedLCID);
            }
        }
    }
}
