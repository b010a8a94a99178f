/*
 * Parses a command line string into named flag/value pairs held in one list. The constructor drops
 * the program name, then cuts tokens off the front with NextString, which consumes text from a
 * string passed by reference. Tokens starting with '-' or '/' become flags, whose value follows
 * '=' or is the next token, with double quotes joined and stripped. GetCmdLineEntry looks flags up
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaneVel.Classes
{
    public class clsCmdLine
    {
        private List<clsCmdLineEntry> m_List;

        public clsCmdLine() : this(Environment.CommandLine) { }

        public clsCmdLine(string cmdline)
        {
            string token;
            string value = "";
            //remove name of prgram
            if (cmdline.Substring(0, 1) == "\"")
            {
                // A quoted program path may contain spaces, so the leading quote is dropped and
                // everything up to the closing quote is discarded.
                cmdline = cmdline.Substring(1);
                NextString(ref cmdline, "\"");
            }
            else
            {
                NextString(ref cmdline, " ");
            }

            m_List = new List<clsCmdLineEntry>();

            cmdline = cmdline.Trim();
            while (cmdline != "")
            {
                cmdline = cmdline.Trim();
                token = NextString(ref cmdline, " ");
                // Tokens not starting with '-' or '/' are skipped, so a loose word such as 'foo'
                // in 'foo /X 1' is ignored.
                if (token.Substring(0, 1) == "-" || token.Substring(0, 1) == "/")
                {
                    token = token.Substring(1);
                    if (token != "")
                    {
                        // '/APP=x.exe' becomes token 'APP=x.exe'; splitting at the first '='
                        // yields name 'APP' and value 'x.exe'.
                        if (token.Contains("="))
                        {
                            value = token;
                            token = NextString(ref value, "=");
                        }
                        else
                        {
                            value = NextString(ref cmdline, " ");
                            if (value != "")
                            {
                                // A following flag is not a value: it is pushed back onto the
                                // line, so '/A /B 2' gives A an empty value and B '2'.
                                if (value.Substring(0, 1) == "-" || value.Substring(0, 1) == "/")
                                {
                                    cmdline = value + " " + cmdline;
                                    value = "";
                                }
                            }
                        }
                        if (value != "" && value != "" && value.Substring(0, 1) == "\"")
                        {
                            // A value opened by a quote but not closed in this token is joined
                            // with the text up to the next quote: -APP "C:\My App\a.exe" first
                            // yields '"C:\My', then '"C:\My App\a.exe"', and the two outer
                            // characters are cut off.
                            if (value.Length > 1 && value.Substring(value.Length - 1, 1) != "\"")
                            {
                                value = value + " " + NextString(ref cmdline, "\"") + "\"";
                            }
                            value = value.Substring(1);
                            if (value.Length > 0)
                            {
                                value = value.Substring(0, value.Length - 1);
                            }

                        }
                        // A repeated flag replaces the earlier one, so the last occurrence wins.
                        AddEntry(new clsCmdLineEntry(token, value));
                    }
                }
            }
        }

        private string NextString(ref string txt, string sign)
        {
            return NextString(ref txt, sign, false);
        }

        /// <summary>
        /// Splits txt at the first occurrence of sign, or the last when reverse is set, returning
        /// the trimmed part before it and leaving the trimmed rest in txt. If sign is absent, the
        /// whole text is returned and txt becomes empty, which ends the constructor's loop.
        /// </summary>
        private string NextString(ref string txt, string sign, bool reverse)
        {
            int i;
            string rc = "";

            if (reverse)
            {
                i = txt.LastIndexOf(sign);
                if (i >= 0)
                {
                    rc = txt.Substring(i + sign.Length);
                    txt = txt.Substring(0, i);
                }
                else
                {
                    rc = txt;
                    txt = "";
                }
            }
            else
            {
                i = txt.IndexOf(sign);
                if (i >= 0)
                {
                    rc = txt.Substring(0, i);
                    txt = txt.Substring(i + sign.Length);
                }
                else
                {
                    rc = txt;
                    txt = "";
                }
            }
            txt = txt.Trim();
            return rc.Trim();
        }

        public clsCmdLineEntry GetCmdLineEntry(string name)
        {
            clsCmdLineEntry item = null;
            foreach (clsCmdLineEntry tmpItem in m_List)
            {
                if (tmpItem.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    item = tmpItem;
                    break;
                }
            }
            return item;
        }

        public void AddEntry(clsCmdLineEntry entry)
        {
            clsCmdLineEntry oldEntry = GetCmdLineEntry(entry.Name);
            if (oldEntry != null)
            {
                m_List.Remove(oldEntry);
            }
            m_List.Add(entry);
        }

        public void AddEntry(string name, string value)
        {
            AddEntry(new clsCmdLineEntry(name, value));
        }

        public int Count
        {
            get { return m_List.Count; }
        }
    }
}
