/*
 * Saves and restores window placement under the current user's "Windows" registry section, keyed
 * by the form's type name unless a name is given. Positions are written as "WxH+X+Y" text, and
 * maximized and minimized states get special handling. The WindowSavePosition variants append a
 * snap-state number after a semicolon, which the restore routine splits off. BuildUniqueName joins
 * an id, a user-interface type and optional extra info into one key string.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using PWID.Enumerations;
using IxmeLix5;

namespace QuaneVel
{
    internal static class modWindow
    {
        /// <summary>
        /// Example: an 800 by 600 form at (10, 20) gives "800x600+10+20"; negative coordinates keep
        /// their sign, as in "800x600+-5+20".
        /// </summary>
        public static string GetScreenPosition(Form f)
        {
            string windowPos = f.Size.Width.ToString() + "x" + f.Size.Height.ToString() + "+" + f.Location.X.ToString() + "+" + f.Location.Y.ToString();
            return windowPos;
        }

        public static void WindowSaveScreenPosition(Form f, string restorescreenposition)
        {
            string windowPos;
            // A minimized form stores the caller's restore string in place of its current bounds,
            // and a maximized one stores that string with ";;MAXIMIZED" appended. Any other state
            // stores the live bounds.
            switch (f.WindowState)
            {
                case FormWindowState.Minimized:
                    windowPos = restorescreenposition;
                    break;
                case FormWindowState.Maximized:
                    windowPos = restorescreenposition + ";;MAXIMIZED";
                    break;
                default:
                    windowPos = GetScreenPosition(f);
                    break;
            }
            clsRegistry.SaveSettingExt(modGlobalVariables.QuaneVelSystemInformation.CurrentUserRegistryPath, "Windows", Information.TypeName(f), windowPos);
        }

        public static void WindowSavePosition(Form f, [Optional, DefaultParameterValue(0)] ref int snapstate, string name = "")
        {
            string windowPos;
            if (f.WindowState == FormWindowState.Maximized)
            {
                windowPos = "MAXIMIZEDx";
            }
            else if (f.WindowState == FormWindowState.Minimized)
            {
                windowPos = "";
            }
            else
            {
                // The checked casts throw OverflowException for any value outside the 16-bit range
                // of -32768 to 32767.
                short width = checked((short)f.Width);
                short height = checked((short)f.Height);
                short left = checked((short)f.Left);
                short top = checked((short)f.Top);
                windowPos = Strings.Format(width, "0") + "x" + Strings.Format(height, "0") + "+" + Strings.Format(left, "0") + "+" + Strings.Format(top, "0");
            }
            // A minimized form writes an empty value with no snap suffix. Conversion.Str puts a
            // leading space before non-negative numbers, hence the Trim: 800x600 at (10, 20) with
            // snapstate 0 saves "800x600+10+20;0".
            if (!string.IsNullOrEmpty(windowPos))
            {
                windowPos = windowPos + ";" + Strings.Trim(Conversion.Str(snapstate));
            }
            if (string.IsNullOrEmpty(name))
            {
                name = Information.TypeName(f);
            }
            clsRegistry.SaveSettingExt(modGlobalVariables.QuaneVelSystemInformation.CurrentUserRegistryPath, "Windows", name, windowPos);
        }

        /// <summary>
        /// Same as the overload above, but formats the given location and size instead of the
        /// form's own bounds, while still checking the form's window state.
        /// </summary>
        public static void WindowSavePosition(Form f, ref Point location, ref Size size, [Optional, DefaultParameterValue(0)] ref int snapstate, string name = "")
        {
            string windowPos;
            if (f.WindowState == FormWindowState.Maximized)
            {
                windowPos = "MAXIMIZEDx";
            }
            else if (f.WindowState == FormWindowState.Minimized)
            {
                windowPos = "";
            }
            else
            {
                short width = checked((short)size.Width);
                short height = checked((short)size.Height);
                short left = checked((short)location.X);
                short top = checked((short)location.Y);
                windowPos = Strings.Format(width, "0") + "x" + Strings.Format(height, "0") + "+" + Strings.Format(left, "0") + "+" + Strings.Format(top, "0");
            }
            if (!string.IsNullOrEmpty(windowPos))
            {
                windowPos = windowPos + ";" + Strings.Trim(Conversion.Str(snapstate));
            }
            if (string.IsNullOrEmpty(name))
            {
                name = Information.TypeName(f);
            }
            clsRegistry.SaveSettingExt(modGlobalVariables.QuaneVelSystemInformation.CurrentUserRegistryPath, "Windows", name, windowPos);
        }

        /// <summary>
        /// Reads back what WindowSavePosition stored ("WxH+X+Y;snap" or "MAXIMIZEDx;snap", else
        /// defaultposition): moves the form there, sizes it when restoresize is set and reports a
        /// stored maximized state through maximized. Nothing stored leaves the form as it is.
        /// </summary>
        public static void WindowRestorePosition(Form f, bool restoresize, ref bool maximized, string name = "", string defaultposition = "")
        {
            if (string.IsNullOrEmpty(name))
            {
                name = Information.TypeName(f);
            }
            string windowPos = clsRegistry.GetSettingExt(modGlobalVariables.QuaneVelSystemInformation.CurrentUserRegistryPath, "Windows", name, defaultposition);
            string bounds = clsStringUtil.NextString(ref windowPos, ";");
            maximized = bounds.StartsWith("MAXIMIZED");
            // "800x600+10+20" splits into 800, 600, 10 and 20; "MAXIMIZEDx" splits into two parts,
            // and empty or malformed text gives a count other than four, so the form is not moved.
            string[] parts = bounds.Split('x', '+');
            if (!maximized && parts.Length == 4)
            {
                // Manual start position makes the form use the Location set here when shown,
                // instead of its default placement.
                f.StartPosition = FormStartPosition.Manual;
                f.Location = new Point((int)Conversion.Val(parts[2]), (int)Conversion.Val(parts[3]));
                if (restoresize)
                {
                    f.Size = new Size((int)Conversion.Val(parts[0]), (int)Conversion.Val(parts[1]));
                }
            }
        }

        public static string BuildUniqueName(string id, QuaneVelEnumUserinterfaceType typ, object typinfo)
        {
            string functionReturnValue;

            // No separator is put between parts, and a null typinfo adds nothing, so the result is
            // id followed by typ's enum name.
            functionReturnValue = id + typ.ToString();
            if (typinfo != null)
            {
                functionReturnValue = functionReturnValue + typinfo.ToString();
            }
            return functionReturnValue;
        }
    }
}
