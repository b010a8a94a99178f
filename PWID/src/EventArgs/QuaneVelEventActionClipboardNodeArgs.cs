/*
 * Pairs one clipboard node with the invoke id, success flag and exception handed to
 * QuaneVelEventActionBaseArgs; the constructor stores the node and the class offers only a getter.
 */
using PWID.Interfaces;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data for an action on a single clipboard node.
    /// </summary>
    public class QuaneVelEventActionClipboardNodeArgs : QuaneVelEventActionBaseArgs
    {
        protected IQuaneVelClipboardNode m_ClipboardNode;


        public QuaneVelEventActionClipboardNodeArgs(string invokeid, bool success, System.Exception exception, IQuaneVelClipboardNode clipboardnode) : base(invokeid, success, exception)
        {
            // Stored as given; a null node is not rejected.
            m_ClipboardNode = clipboardnode;
        }

        public IQuaneVelClipboardNode ClipboardNode
        {
            get { return m_ClipboardNode; }
        }
    }
}
