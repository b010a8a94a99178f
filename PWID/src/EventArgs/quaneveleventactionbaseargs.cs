/*
 * Common result arguments for actions: an invoke id, a success flag and an exception, all fixed at
 * construction. Nothing ties Success to Exception, so a caller may pass both.
 */
using System;


namespace PWID.EventArgs
{
    public class QuaneVelEventActionBaseArgs : QuaneVelEventBaseArgs
    {
        protected bool m_Success;
        protected Exception m_Exception;
        protected string m_InvokeId = "";


        /// <summary>
        /// Leaves the invoke id empty, Success false and Exception null.
        /// </summary>
        public QuaneVelEventActionBaseArgs() : base() { }

        public QuaneVelEventActionBaseArgs(string invokeid, bool success, Exception exception)
        {
            m_InvokeId = invokeid;
            m_Success = success;
            m_Exception = exception;
        }

        public string InvokeId
        {
            get { return m_InvokeId; }
        }

        public bool Success
        {
            get { return m_Success; }
        }

        public Exception Exception
        {
            get { return m_Exception; }
        }
    }
}
