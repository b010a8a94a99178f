/*
 * Holds four display strings, a title, a cancel caption and two status lines, each starting with
 * an English default and readable or replaceable through a property. The second constructor
 * differs only in taking an optional title.
 */
namespace QuaneVel
{
    public class clsProgressWindowResources
    {
        /// <summary>
        /// Each field is set in both constructors, so a new default has to be written in both
        /// places.
        /// </summary>
        private string m_Title;
        private string m_CancelButtonText;
        private string m_State1;
        private string m_State2;

        // Constructor

        public clsProgressWindowResources()
        {
            m_Title = "QuaneVel";
            m_CancelButtonText = "Cancel";
            // State1 defaults to a short label and State2 to a longer message.
            m_State1 = "Status";
            m_State2 = "QuaneVel action active. One moment please.";
        }

        public clsProgressWindowResources(string title)
        {
            // Defaults are set first so that a null title still leaves a usable value.
            m_Title = "QuaneVel";
            m_CancelButtonText = "Cancel";
            m_State1 = "Status";
            m_State2 = "QuaneVel action active. One moment please.";
            // A null title keeps the default "QuaneVel", while an empty string replaces it.
            if (title != null)
            {
                m_Title = title;
            }
        }

        // Properties

        public string CancelButtonText
        {
            get
            {
                return m_CancelButtonText;
            }

            set
            {
                m_CancelButtonText = value;
            }
        }

        public string Title
        {
            get
            {
                return m_Title;
            }

            // Unlike the constructor, the setters store null as given.
            set
            {
                m_Title = value;
            }
        }

        public string State1
        {
            get
            {
                return m_State1;
            }

            set
            {
                m_State1 = value;
            }
        }

        public string State2
        {
            get
            {
                return m_State2;
            }

            set
            {
                m_State2 = value;
            }
        }
    }
}
