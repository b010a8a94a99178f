using System;
using PWID.Classes;

namespace WELMELOR.Classes
{
    /// <summary>
    /// Type for FunctionMenuItem. 
    /// This type can make Back compatibility for fdt1.on a menu item.
    /// </summary>
    public class clsFunctionMenuItem : QuaneVelMenuItem
    {
        /// <summary>
        /// Function menu ID.
        /// The ID may null.
        /// </summary>
        public readonly int? FunctionId;

        /// <summary>
        /// Main constructor.
        /// </summary>
        /// <param name="hasui">hasui</param>
        /// <param name="caption">caption</param>
        /// <param name="check">check</param>
        /// <param name="enabled">enabled</param>
        /// <param name="icon">icon</param>
        /// <param name="parent">parent</param>
        /// <param name="uityp">uityp</param>
        /// <param name="uitypinfo">uitypinfo</param>
        /// <param name="functionid">functionid.it may null</param>
        internal clsFunctionMenuItem(bool hasui, string caption, bool check, bool enabled, System.Drawing.Icon icon, QuaneVelMenuItem parent, PWID.Enumerations.QuaneVelEnumUserinterfaceType uityp, string uitypinfo, int? functionid)
            : base(hasui, caption, check, enabled, icon, parent, uityp, uitypinfo)
        {
            // Null when the item has no function number, so check HasValue before reading the
            // value.
            FunctionId = functionid;
        }

    }//public class clsFunctionMenuItem : QuaneVelMenuItem
}//namespace WELMELOR.Classes
