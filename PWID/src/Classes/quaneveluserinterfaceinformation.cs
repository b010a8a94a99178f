/*
 * Describes how a user interface is to be shown: an assembly class name, a window display type,
 * and an optional UI type with its info text. The four constructors fill different subsets and
 * leave the rest at their defaults. The values are read-only afterwards.
 */
using PWID.Enumerations;


namespace PWID.Classes
{
    public class QuaneVelUserInterfaceInformation
    {
        protected QuaneVelEnumWindowDisplayTyp m_WindowDisplayType;
        /// <summary>
        /// Nullable, and stays null unless the four-argument constructor supplies a type, so
        /// callers can tell "no type" from the enum's zero value.
        /// </summary>
        protected QuaneVelEnumUserinterfaceType? m_UiTyp;
        protected string m_UiTypInfo;
        protected string m_AssemblyClassname = "";


        /// <summary>
        /// Only this constructor sets ID_APPLICATION; the others that omit the display type leave
        /// it at the enum's zero value.
        /// </summary>
        public QuaneVelUserInterfaceInformation()
        {
            m_WindowDisplayType = QuaneVelEnumWindowDisplayTyp.ID_APPLICATION;
        }

        public QuaneVelUserInterfaceInformation(string assemblyclassname)
        {
            m_AssemblyClassname = assemblyclassname;
        }

        public QuaneVelUserInterfaceInformation(string assemblyclassname, QuaneVelEnumWindowDisplayTyp windowdisplaytype, QuaneVelEnumUserinterfaceType? uityp, string uitypinfo)
        {
            m_AssemblyClassname = assemblyclassname;
            m_WindowDisplayType = windowdisplaytype;
            m_UiTyp = uityp;
            m_UiTypInfo = uitypinfo;
        }

        public QuaneVelUserInterfaceInformation(string assemblyclassname, QuaneVelEnumWindowDisplayTyp windowdisplaytype)
        {
            m_AssemblyClassname = assemblyclassname;
            m_WindowDisplayType = windowdisplaytype;
        }

        public virtual string AssemblyClassname
        {
            get { return m_AssemblyClassname; }
        }

        public virtual QuaneVelEnumWindowDisplayTyp WindowDisplayType
        {
            get { return m_WindowDisplayType; }
        }

        public virtual QuaneVelEnumUserinterfaceType? UiTyp
        {
            get { return m_UiTyp; }
        }

        public virtual string UiTypInfo => this.m_UiTypInfo;
    }
}
