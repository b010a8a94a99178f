/*
 * Supplies fixed identification details for the PWID descriptor and information interfaces: a
 * constant class id, the DEVICE object type, a version string and a name. The name is either
 * passed to the constructor or taken from the assembly that called the parameterless constructor.
 * The icons are null and the description is empty.
 */
using System;
using PWID.Interfaces;
using PWID.Enumerations;
using System.Reflection;
using System.Drawing;
using Microsoft.VisualBasic;

namespace IxmeLix5
{
    public class clsDebug : PWID.Interfaces.IQuaneVelDescriptor , PWID.Interfaces.IQuaneVelInfomation
    {
        #region Constructors

        public clsDebug(string name)
        { 
            m_Name = name;
        }

        public clsDebug()
        {
            // GetCallingAssembly yields the assembly of the method that called this constructor,
            // whose FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...".
            // The piece NextString returns for the "," separator is kept as the name.
            Assembly asm = Assembly.GetCallingAssembly();
            m_Name = asm.FullName;
            m_Name = clsStringUtil.NextString(ref m_Name, ",");
        }
        #endregion

        #region CONSTENTS
        /// <summary>
        /// Fixed identifier that Id returns for every instance.
        /// </summary>
        private const string CCLASSID_DEBUG = "{014E0071-2B69-4970-AB2E-34726133179A}";
        #endregion

        #region Private Felder
        private string m_Name;
        #endregion

        #region IQuaneVelDescriptor Implementierug
        public string Id
        {
            get
            {
                return (CCLASSID_DEBUG);
            }
        }
        /// <summary>
        /// Reports the DEVICE object type from QuaneVelEnumObjectTyp.
        /// </summary>
        public QuaneVelEnumObjectTyp get_ObjectTyp()
        {
            return (QuaneVelEnumObjectTyp.DEVICE);
        }
        public string Version
        {
            get
            {
                // Reports the fixed text "PWID" as the version, not an assembly version.
                return ("PWID");
            }
        }
        #endregion

        #region IQuaneVelInfomation Implementierug
        public string get_Company()
        {
            return "Example Vendor Association";
        }

        public Icon get_CompanyIcon()
        {
            return null;
        }

        public string get_Description()
        {
            return "";
        }

        public Icon get_Icon()
        {
            return null;
        }

        public string get_Name()
        {
            return m_Name;
        }

        // The interfaces declare properties; these hand them to the get_ methods above.
        QuaneVelEnumObjectTyp IQuaneVelDescriptor.ObjectTyp { get { return get_ObjectTyp(); } }
        string IQuaneVelInfomation.Company { get { return get_Company(); } }
        Icon IQuaneVelInfomation.CompanyIcon { get { return get_CompanyIcon(); } }
        string IQuaneVelInfomation.Description { get { return get_Description(); } }
        Icon IQuaneVelInfomation.Icon { get { return get_Icon(); } }
        string IQuaneVelInfomation.Name { get { return get_Name(); } }
        #endregion
    }
}
