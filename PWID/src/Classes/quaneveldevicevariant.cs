/*
 * Holds a device variant's name, info text and order code. Each is set once by the constructor and
 * exposed read-only through virtual getters that subclasses may override.
 */
namespace PWID.Classes
{
    public class QuaneVelDeviceVariant
    {
        protected string m_Name = "";
        protected string m_Info = "";
        protected string m_OrderCode = "";


        public QuaneVelDeviceVariant(string name, string info, string ordercode)
        {
            m_Name = name;
            m_Info = info;
            m_OrderCode = ordercode;
        }

        public virtual string Name
        {
            get { return m_Name; }
        }

        public virtual string Info
        {
            get { return m_Info; }
        }

        public virtual string OrderCode
        {
            get { return m_OrderCode; }
        }
    }
}
