/*
 * Action result arguments that also carry an object reference; it is typed only as object, so
 * readers must cast it.
 */
namespace PWID.EventArgs
{
    public class QuaneVelEventActionObjectArgs : QuaneVelEventActionBaseArgs
    {
        protected object m_Object;


        /// <summary>
        /// Leaves Object null along with the base defaults.
        /// </summary>
        public QuaneVelEventActionObjectArgs() : base() { }

        public QuaneVelEventActionObjectArgs(string invokeid, bool success, System.Exception exception, object objectref) :
            base(invokeid, success, exception)
        {
            this.m_Object = objectref;
        }

        public object Object
        {
            get { return this.m_Object; }
        }
    }
}
