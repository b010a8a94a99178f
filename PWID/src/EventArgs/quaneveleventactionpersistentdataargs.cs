/*
 * Action result arguments that carry persistent data as a string, stored as given, next to the
 * invoke id, success flag and exception.
 */
namespace PWID.EventArgs
{
    public class QuaneVelEventActionPersistentDataArgs : QuaneVelEventActionBaseArgs
    {
        protected string m_PersistentData = "";


        public QuaneVelEventActionPersistentDataArgs(string invokeid,
            bool success,
            System.Exception exception,
            string persistentdata) : base(invokeid, success, exception)
        {
            this.m_PersistentData = persistentdata;
        }

        public string PersistentData
        {
            get { return this.m_PersistentData; }
        }
    }
}
