/*
 * Creates new GUIDs as upper-case text, with or without curly braces, and strips such braces
 * again.
 */
using System;
using Microsoft.VisualBasic;

namespace IxmeLix5
{
    public class clsGuid
    {
        /// <summary>
        /// The default output is 38 characters: the 36-character hyphenated form wrapped in braces.
        /// removebraces gives the bare 36 characters.
        /// </summary>
        public static string GetGuid(bool removebraces = false)
        {
            string guid;
            if (! removebraces)
            {
                guid = "{" + Strings.UCase(Guid.NewGuid().ToString()) + "}";
            }
            else
            {
                guid = Strings.UCase(Guid.NewGuid().ToString());
            }
            return guid;
        }

        /// <summary>
        /// Drops one leading '{' and one trailing '}' independently, so "{ABC" becomes "ABC". An
        /// empty id is returned unchanged.
        /// </summary>
        public static string RemoveBraces(string id)
        {
            string guid = id;
            if (Strings.StrComp(guid, "") != 0)
            {
                if (Strings.StrComp(Strings.Left(guid, 1), "{") == 0)
                {
                    guid = Strings.Mid(guid, 2);
                }
                if (Strings.StrComp(Strings.Right(guid, 1), "}") == 0)
                {
                    guid = Strings.Left(guid, guid.Length - 1);
                }
            }
            return guid;
        }
    }
}
