/*
 * Holds a dataset format's id, description and full-support flag. The constructor sets them once,
 * and virtual getters read them back. Nothing checks the values, so null strings pass through
 * unchanged.
 */
namespace PWID.Classes
{
    public class QuaneVelDatasetFormat
    {
        protected bool m_FullySupported;
        protected string m_Id = "";
        protected string m_Description = "";


        public QuaneVelDatasetFormat(string id, string description, bool fullysupported)
        {
            m_Id = id;
            m_Description = description;
            m_FullySupported = fullysupported;
        }

        public virtual string Id
        {
            get { return m_Id; }
        }

        public virtual string Description
        {
            get { return m_Description; }
        }

        public virtual bool FullySupported
        {
            get { return m_FullySupported; }
        }
    }
}
