/*
 * Holds a protocol's id and name and bases equality on the id alone, compared case-insensitively
 * after invariant lower-casing. GetHashCode lower-cases the same way, so ids that Equals accepts
 * give the same hash, and protocols can serve as dictionary keys.
 */
using System.Globalization;


namespace PWID.Classes
{
    public class QuaneVelProtocol
    {
        protected string m_Id = "";
        protected string m_Name = "";


        public QuaneVelProtocol(string id, string name)
        {
            m_Id = id;
            m_Name = name;
        }


        public virtual string Id
        {
            get { return m_Id; }
        }

        public virtual string Name
        {
            get { return m_Name; }
        }

        public override int GetHashCode()
        {
            return m_Id != null ? m_Id.ToLower(CultureInfo.InvariantCulture).GetHashCode() : 0;
        }

        public override bool Equals(object obj)
        {
            bool result = false;
            if (obj != null)
            {
                QuaneVelProtocol val = obj as QuaneVelProtocol;
                if (val != null)
                {
                    // Two null ids count as equal, while a null id never equals a set one. For
                    // example, ids "HART" and "hart" are equal even when the names differ.
                    result = ((m_Id == null) || (val.Id == null)) ?
                        ((m_Id == null) && (val.Id == null)) : m_Id.ToLower(CultureInfo.InvariantCulture).Equals(val.Id.ToLower(CultureInfo.InvariantCulture));
                }
            }
            return result;
        }
    }
}
