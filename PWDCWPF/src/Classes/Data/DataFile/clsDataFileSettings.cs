/*
 * Represents a settings data file. Every instance hands the base class one shared static table of
 * supported item types, built once by the static constructor with a single string item type. The
 * file name is its hash key, and the file always reports itself valid.
 */
using PWDCWPF.Classes.Data.DataItem;
using System;
using System.Collections.Generic;

namespace PWDCWPF.Classes.Data.DataFile
{
    //=========================================================================
    public class clsDataFileSettings : clsDataFileBase
    {
        private static Dictionary<string, Type> m_SupportedTypeList;
        static clsDataFileSettings()
        {
            m_SupportedTypeList = new Dictionary<string, Type>();
            m_SupportedTypeList.Add("", typeof(clsDataItemString));
        }
        #region constructors

        public clsDataFileSettings()
            : base(m_SupportedTypeList)
        {
        }

        #endregion

        #region interface
        public static Dictionary<string, Type> SupportedTypeList => m_SupportedTypeList;

        public override string Hashkey => Filename;

        public override bool IsValid => true;
        #endregion

    }
}
