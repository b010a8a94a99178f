/*
 * Parses a command line into named entries and checks that the combination of arguments is
 * allowed. The constructor strips the program name and splits the rest at spaces and at equals
 * signs while respecting quotes. It stores each argument under its name without the leading / or
 * -, and a bare argument becomes PROJECT. GetCmdLineEntry and AddCmdLineEntry read and replace
 * entries afterwards, and Validate works on the parsed entries: it decides which start mode
 * applies and rejects conflicting arguments by showing an error, removing the entry and throwing
 * QuaneVelExceptionUserCancel.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Interfaces;

namespace QuaneVel
{
    public class clsCmdLine: IxmeLix5.clsBase
    {
        /// <summary>
        /// Entries keyed by argument name as typed, without its prefix; the field is null after
        /// Dispose, and GetCmdLineEntry then returns null.
        /// </summary>
        private IxmeLix5.clsCollection m_CmdCol;

        /// <summary>
        /// With removeappname set, the first token is dropped: up to the closing quote when the
        /// line starts with a quote, otherwise up to the first space.
        /// </summary>
        public clsCmdLine( string cmdline, bool removeappname = true)
        {
            m_CmdCol = null;

            if (removeappname)
            {
                //Remove application name
                if (Operators.CompareString(cmdline, "", false) != 0)
                {
                    if (Operators.CompareString(cmdline.Substring(0, 1), "\"", false) == 0)
                    {
                        cmdline = cmdline.Substring(1);
                        IxmeLix5.clsStringUtil.NextString(ref cmdline, "\"");
                    }
                    else
                    {
                        IxmeLix5.clsStringUtil.NextString(ref cmdline, " ");
                    }
                }
            }

            m_CmdCol = new IxmeLix5.clsCollection();
            cmdline = cmdline.Trim();



            // Tokens are separated by spaces outside quotes, so /PROJECT="my file.pw6" stays one
            // token.
            List<string> s = IxmeLix5.clsStringUtil.SplitRespectingQuotes(cmdline, ' ');

            String ar;
            String desc;
            String strname;

            foreach (string list in s)
            {
                // Splitting at '=' and rejoining every part after the first keeps further equals
                // signs in the value: /CONFIGSTRING=a=b gives the name CONFIGSTRING and the value
                // a=b.
                List<string> a = IxmeLix5.clsStringUtil.SplitRespectingQuotes(list,'=');
                if (a.Count > 0)
                {
                    strname = a[0];
                    desc = "";
                    ar = "";
                    int cnt = a.Count - 1;
                    for (int i = 1; i <= cnt; i++)
                    {
                        if (i > 1)
                        {
                            desc = desc + "=";
                        }
                        desc += a[i];
                    }
                    // desc keeps any surrounding quotes, while ar gets the value without them;
                    // because a length of at least 2 is required, a value that is a single quote
                    // character is left as it is.
                    if (desc.Length >= 2 && desc.StartsWith("\"") && desc.EndsWith("\""))
                    {
                        ar = desc.Substring(1,desc.Length - 2);
                    }
                    else
                    {
                        ar = desc;
                    }

                    //New Command Types
                    if (Operators.CompareString(Strings.Left(strname, 1), "/", false) == 0 | Operators.CompareString(Strings.Left(strname, 1), "-", false) == 0)
                    {
                        // Either prefix is removed, so /EP and -EP give the same entry.
                        strname = strname.Substring(1);
                    }
                    else
                    {
                        //First Argument without / is the Project Name
                        if ( strname.Trim() != "")
                        {
                            // The whole token, including any = part, becomes the project value:
                            // a.pw6 gives PROJECT with the value a.pw6.
                            if ( desc != "")
                            {
                                desc = strname + "=" + desc;
                            }
                            else
                            {
                                desc = strname;
                            }
                            if (desc.Length >= 2 && desc.StartsWith("\"") && desc.EndsWith("\""))
                            {
                                ar = desc.Substring(1, desc.Length - 2);
                            }
                            else
                            {
                                ar = desc;
                            }
                            strname = "PROJECT";
                        }
                    }

                    // The entry's name is upper-cased, but the collection key is the name as it
                    // was typed.
                    m_CmdCol.Add(new clsCmdLineEntry(strname.ToUpper(), ar, desc), strname, null, null);
                }
            }
        }

        protected override bool Dispose( bool disposing)
        {
            m_CmdCol = null;
            return base.Dispose(disposing);
            
        }

        /// <summary>
        /// Replaces any entry with this name, and a failed removal, such as when no entry exists,
        /// is ignored. An empty value only removes, so it clears the argument. The value is stored
        /// as both value and description, and the name is used unchanged.
        /// </summary>
        public void AddCmdLineEntry( string name, string value)
        {
            //Remove Old Arguments
            try
            {
                m_CmdCol.Remove(name);
            }
            catch (Exception ex)
            {
                //No Error Handling
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            //Add New Argument
            if ( Operators.CompareString(value, "", false) != 0)
            {
                m_CmdCol.Add(new clsCmdLineEntry(name, value, value), name, null, null);
            }
        }

        /// <summary>
        /// Validate treats a null result as an argument that was not given.
        /// </summary>
        public clsCmdLineEntry GetCmdLineEntry( string Name)
        {
            clsCmdLineEntry ret = null;
            if (m_CmdCol != null)
            {
                ret = (clsCmdLineEntry)m_CmdCol.Item(Name);
            }

            return ret;
        }


        /// <summary>
        /// Checks the arguments in priority order EP, ADDIN, MANU, then PROJECT or TEMPLATE; the
        /// first one found sets the start mode, and arguments that conflict with it are rejected.
        /// Each rejection throws, so at most one problem is reported per call.
        /// </summary>
        public void Validate()
        {
            clsCmdLineEntry cls;
            string s;

            bool nodeproject = false;
            bool validapplication = false;

            // Batchmode only valid together with INITDB or FDIPACKAGES
            if (GetCmdLineEntry("BATCHMODE") != null)
            {
                // cnt counts BATCHMODE itself plus INITDB and FDIPACKAGES when they are present.
                // The check fails when neither partner is given (cnt 1) or when any other argument
                // exists (cnt below the total): /BATCHMODE /INITDB gives 2 of 2 and passes, while
                // adding /PROJECT gives 2 of 3 and fails. This case removes no entry.
                int cnt = 1;
                if (GetCmdLineEntry("INITDB") != null)
                {
                    cnt++;
                }
                if (GetCmdLineEntry("FDIPACKAGES") != null)
                {
                    cnt++;
                }
                if (cnt == 1 | cnt < m_CmdCol.Count)
                {
                    IxmeLix5.PWDebug.ShowError(modGlobalVariables.PWPO, string.Format("Cmdline-Argument not supported /{0} only supported with {1} or {2}!", "BATCHMODE", "INITDB", "FDIPACKAGES"));
                    throw new PWID.Exceptions.QuaneVelExceptionUserCancel();
                }
            }

            cls = GetCmdLineEntry("EP");
            if (cls != null)
            {
                // EP sets both flags, so the later mode checks are skipped and the EPAPROFILE
                // check at the end applies.
                nodeproject = true;
                validapplication = true;

                // Do not permit Arguments /Addin /ManU /Project /Template
                CheckCmdLineArgument(cls, "ADDIN");
                CheckCmdLineArgument(cls, "EXCLUSIVEADDIN");
                CheckCmdLineArgument(cls, "FORCEADDIN");
                CheckCmdLineArgument(cls, "MANU");
                CheckCmdLineArgument(cls, "PROJECT");
                CheckCmdLineArgument(cls, "TEMPLATE");
                CheckCmdLineArgument(cls, "UITYPE");
                CheckCmdLineArgument(cls, "CONFIGSTRING");
                CheckCmdLineArgument(cls, "EPAPROFILE");
                CheckCmdLineArgument(cls, "WINDOWTYPE");
            }

            if (!validapplication)
            {
                cls = GetCmdLineEntry("ADDIN");
                if (cls != null)
                {
                    validapplication = true;
                    nodeproject = true;
                    // UITYPE required
                    if (GetCmdLineEntry("UITYPE") == null)
                    {
                        IxmeLix5.PWDebug.ShowError(modGlobalVariables.PWPO, "Cmdline-Argument not supported /ADDIN without /UITYPE!");
                        m_CmdCol.Remove(cls.Name);
                        cls = null;
                        throw new PWID.Exceptions.QuaneVelExceptionUserCancel();
                    }
                }

                if (cls != null)
                {
                    // Do not permit Arguments 
                    CheckCmdLineArgument(cls, "MANU");
                    CheckCmdLineArgument(cls, "PROJECT");
                }
                else
                {
                    // Without ADDIN, the add-in selection arguments are rejected.
                    if (GetCmdLineEntry("EXCLUSIVEADDIN") != null)
                    {
                        IxmeLix5.PWDebug.ShowError(modGlobalVariables.PWPO, "Cmdline-Argument not supported /EXCLUSIVEADDIN without /ADDIN!");
                        m_CmdCol.Remove("EXCLUSIVEADDIN");
                        throw new PWID.Exceptions.QuaneVelExceptionUserCancel();
                    }

                    if (GetCmdLineEntry("FORCEADDIN") != null)
                    {
                        IxmeLix5.PWDebug.ShowError(modGlobalVariables.PWPO, "Cmdline-Argument not supported /FORCEADDIN without /ADDIN!");
                        m_CmdCol.Remove("FORCEADDIN");
                        throw new PWID.Exceptions.QuaneVelExceptionUserCancel();
                    }
                }

                // SEAMLESSMAINWINDOW needs EXCLUSIVEADDIN or FORCEADDIN, and as those are rejected
                // without ADDIN, it needs ADDIN too. The check is skipped when EP set the mode.
                if (GetCmdLineEntry("SEAMLESSMAINWINDOW") != null  && GetCmdLineEntry("EXCLUSIVEADDIN") == null && GetCmdLineEntry("FORCEADDIN") == null) 
                {
                    IxmeLix5.PWDebug.ShowError(modGlobalVariables.PWPO, "Cmdline-Argument not supported /SEAMLESSMAINWINDOW without /EXCLUSIVEADDIN!");
                    m_CmdCol.Remove("SEAMLESSMAINWINDOW");
                    throw new PWID.Exceptions.QuaneVelExceptionUserCancel();
                }
            }

            if (!validapplication)
            {
                cls = GetCmdLineEntry("MANU");
                if (cls != null)
                {
                    validapplication = true;
                    // Do not permit Arguments 
                    CheckCmdLineArgument(cls, "TEMPLATE");
                    CheckCmdLineArgument(cls, "PROJECT");
                }
            }

            if (!validapplication)
            {
                cls = GetCmdLineEntry("PROJECT");
                if (cls != null)
                {
                    validapplication = true;
                    // Extension must be *.PW6 or * PW5
                    s = IxmeLix5.clsFile.GetExtension(cls.Value).ToUpper();
                    // The extension is compared upper-cased, so a.pw6 and A.PW6 both pass;
                    // anything other than PW6 or PW5 is rejected.
                    if (Operators.CompareString(s, "PW6", false) != 0 & Operators.CompareString(s, "PW5", false) != 0)
                    {
                        IxmeLix5.PWDebug.ShowError(modGlobalVariables.PWPO, "Cmdline-Argument /" + cls.Name + ": File extension " + s + " not supported!");
                        m_CmdCol.Remove(cls.Name);
                        cls = null;
                        throw new PWID.Exceptions.QuaneVelExceptionUserCancel();
                    }
                }

                if (cls != null)
                {
                    // Do not permit Arguments 
                    CheckCmdLineArgument(cls, "TEMPLATE");
                }
                else
                {
                    // TEMPLATE is checked only when no PROJECT is given, because with a PROJECT it
                    // was already rejected above.
                    cls = GetCmdLineEntry("TEMPLATE");
                    if (cls != null)
                    {
                        // Extension must be *.TP6 or * TP5
                        s = IxmeLix5.clsFile.GetExtension(cls.Value).ToUpper();
                        if (Operators.CompareString(s, "TP6", false) != 0 && Operators.CompareString(s, "TP5", false) != 0)
                        {
                            IxmeLix5.PWDebug.ShowError(modGlobalVariables.PWPO, "Cmdline-Argument /" + cls.Name + ": File extension " + s + " not supported!");
                            m_CmdCol.Remove(cls.Name);
                            cls = null;
                            throw new PWID.Exceptions.QuaneVelExceptionUserCancel();
                        }
                    }
                }
            }

            //Validate working Arguments

            if (nodeproject)
            {
                // EPAPROFILE without TEMPLATE is rejected only for EP or ADDIN starts; in other
                // modes it is not checked here.
                if (GetCmdLineEntry("TEMPLATE") == null)
                {
                    if (GetCmdLineEntry("EPAPROFILE") != null)
                    {
                        IxmeLix5.PWDebug.ShowError(modGlobalVariables.PWPO, "Cmdline-Argument not supported /EPAPROFILE without /TEMPLATE!");
                        m_CmdCol.Remove("EPAPROFILE");
                        throw new PWID.Exceptions.QuaneVelExceptionUserCancel();
                    }
                }
            }
        }

        /// <summary>
        /// Rejects invargument when it appears together with the mode argument cls: it names both
        /// in the error, removes invargument and throws.
        /// </summary>
        private void CheckCmdLineArgument(clsCmdLineEntry cls, string invargument)
        {
            if (GetCmdLineEntry(invargument) != null)
            {
                IxmeLix5.PWDebug.ShowError(modGlobalVariables.PWPO, "Cmdline-Argument /" + invargument + " not supported when /" + cls.Name + " is used!");
                m_CmdCol.Remove(invargument);
                throw new PWID.Exceptions.QuaneVelExceptionUserCancel();
            }
        }
    }
}
