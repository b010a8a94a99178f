/*
 * Wraps one classification string, set by the constructor and read back through a virtual getter;
 * null is stored as given.
 */
namespace PWID.Classes
{
    public class QuaneVelClassification
    {
        protected string m_Classification = "";


        public QuaneVelClassification(string classification) =>
            m_Classification = classification;

        public virtual string Classification
        {
            get { return m_Classification; }
        }
    }
}
