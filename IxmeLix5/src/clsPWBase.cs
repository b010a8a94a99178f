/*
 * Abstract base for objects that describe themselves through the descriptor and information
 * interfaces. The interface members are implemented explicitly. Id, object type and name forward
 * to protected virtual properties that derived classes can override, while the other information
 * values are fixed.
 */
using System;
using System.Drawing;
using System.Reflection;
using Microsoft.VisualBasic;
using PWID.Enumerations;
using PWID.Interfaces;

namespace IxmeLix5
{
    public abstract class clsPWBase : clsBase, IQuaneVelDescriptor, IQuaneVelInfomation
    {
        /// <summary>
        /// Set by the constructor, or created lazily on first read.
        /// </summary>
        private string m_Id;

        public clsPWBase() : base()
        {
        }

        public clsPWBase(string id) : base()
        {
            m_Id = id;
        }

        string IQuaneVelDescriptor.Id
        {
            get
            {
                return IQuaneVelDescriptor_id;
            }
        }

        /// <summary>
        /// Id of IQuaneVelDescriptor; derived classes override it to report a fixed id.
        /// </summary>
        protected virtual string IQuaneVelDescriptor_id
        {
            // An id left null or empty is replaced once by a new upper-case GUID in braces and
            // then kept, so repeated reads return the same value.
            get
            {
                if (Strings.StrComp(m_Id, "") == 0)
                    m_Id = clsGuid.GetGuid(false);
                return m_Id;
            }
        }

        string IQuaneVelDescriptor.Version
        {
            get
            {
                // GetCallingAssembly names the assembly whose code called this getter. The version
                // reported can therefore be the caller's rather than that of the assembly defining
                // the class.
                return Assembly.GetCallingAssembly().GetName().Version.ToString();
            }
        }

        QuaneVelEnumObjectTyp IQuaneVelDescriptor.ObjectTyp
        {
            get
            {
                return IQuaneVelDescriptor_ObjectTyp;
            }
        }

        /// <summary>
        /// Derived classes override this to report a specific type. The base reports the unknown
        /// type.
        /// </summary>
        protected virtual QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
        {
            get
            {
                return QuaneVelEnumObjectTyp.QUANEVEL_OBJECT_UNKNOWN;
            }
        }

        string IQuaneVelInfomation.Company
        {
            get
            {
                return "Northwind Association";
            }
        }

        /// <summary>
        /// No icons are provided, so callers receive null.
        /// </summary>
        Icon IQuaneVelInfomation.CompanyIcon
        {
            get
            {
                return null;
            }
        }

        string IQuaneVelInfomation.Description
        {
            get
            {
                return "QuaneVel General object";
            }
        }

        Icon IQuaneVelInfomation.Icon
        {
            get
            {
                return null;
            }
        }

        string IQuaneVelInfomation.Name
        {
            get
            {
                return IQuaneVelInfomation_Name;
            }
        }

        protected virtual string IQuaneVelInfomation_Name
        {
            get
            {
                return "QuaneVel";
            }
        }


    }
}
