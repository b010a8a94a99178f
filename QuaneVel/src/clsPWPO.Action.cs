/*
 * Adds project nodes from the clipboard or the catalogue through the kernel's asynchronous calls,
 * with all three actions sharing RunNodeAction. Each action passes itself as a delegate, together
 * with its arguments in an object array, so RunNodeAction can call it again on the GUI thread. The
 * begin lambda reads that same array by position. Failures end in the log and an empty result.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Interfaces;
using IxmeLix5;

namespace QuaneVel
{
    /// <summary>
    /// The project-node actions of IQuaneVelUIKernelAction that add nodes: like NewProject, each
    /// marshals onto the GUI thread and runs the kernel's Begin/End pair inside the frame's progress
    /// dialog. Each returns the id of the node that the kernel created, or an empty string.
    /// </summary>
    public partial class clsPWPO
    {
        string IQuaneVelUIKernelAction.ClipboardAddProjectNode(string invokeid, IQuaneVelProjectNode projectnode)
        {
            // args[0] is the invoke id and args[1] the clipboard node, in the order of the object
            // array built here.
            return RunNodeAction(invokeid, new Func<string, IQuaneVelProjectNode, string>(((IQuaneVelUIKernelAction)this).ClipboardAddProjectNode), new object[] { invokeid, projectnode },
                (args, callback, state) => modGlobalVariables.SOLRIREL.Clipboard.BeginAddProjectNode(Conversions.ToString(args[0]), (IQuaneVelProjectNode)args[1], callback, state),
                x => modGlobalVariables.SOLRIREL.Clipboard.EndAddProjectNode(x));
        }

        string IQuaneVelUIKernelAction.ProjectAddCatalogueNode(string invokeid, IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode)
        {
            // A null parent adds the node at the project's root.
            return RunNodeAction(invokeid, new Func<string, IQuaneVelProjectNode, IQuaneVelCatalogueNode, string>(((IQuaneVelUIKernelAction)this).ProjectAddCatalogueNode), new object[] { invokeid, parent, cataloguenode },
                (args, callback, state) => modGlobalVariables.SOLRIREL.Project.BeginAddProjectNodeFromCatalogue(Conversions.ToString(args[0]), args[1] == null ? "" : ((IQuaneVelDescriptor)args[1]).Id, ((IQuaneVelDescriptor)args[2]).Id, callback, state),
                x => modGlobalVariables.SOLRIREL.Project.EndAddProjectNodeFromCatalogue(x));
        }

        string IQuaneVelUIKernelAction.ProjectAddClipboardNode(string invokeid, IQuaneVelProjectNode parent, IQuaneVelClipboardNode clipboardnode)
        {
            // Works like ProjectAddCatalogueNode: the clipboard node's Id is passed, and a null
            // parent becomes an empty parent id.
            return RunNodeAction(invokeid, new Func<string, IQuaneVelProjectNode, IQuaneVelClipboardNode, string>(((IQuaneVelUIKernelAction)this).ProjectAddClipboardNode), new object[] { invokeid, parent, clipboardnode },
                (args, callback, state) => modGlobalVariables.SOLRIREL.Project.BeginAddProjectNodeFromClipboard(Conversions.ToString(args[0]), args[1] == null ? "" : ((IQuaneVelDescriptor)args[1]).Id, ((IQuaneVelDescriptor)args[2]).Id, callback, state),
                x => modGlobalVariables.SOLRIREL.Project.EndAddProjectNodeFromClipboard(x));
        }

        private string RunNodeAction(string invokeid, Delegate self, object[] args, Func<object[], AsyncCallback, object, IAsyncResult> beginfunc, Func<IAsyncResult, string> endfunc)
        {
            string result = "";
            try
            {
                PWDebug.TraceIn();
                // Off the GUI thread the method re-invokes itself there, and the progress dialog
                // then runs inside that nested call.
                if (GUIThreadInvoker.InvokeRequired)
                {
                    result = Conversions.ToString(GUIThreadInvoker.Invoke(self, args));
                }
                else
                {
                    // The lambda adapts endfunc to the object-returning delegate that
                    // ShowProgressDialog takes; result is still the empty string when it is
                    // passed.
                    object resObj = RuntimeHelpers.GetObjectValue(m_FrameConnector.ShowProgressDialog(null, beginfunc, x => endfunc(x), null, result, args));
                    // Anything other than a string, null included, leaves the empty result.
                    if (resObj is string)
                    {
                        result = (string)resObj;
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                // The exception is recorded in the Visual Basic Err object, logged and cleared, so
                // the caller only sees the empty string.
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                ProjectData.ClearProjectError();
            }

            return result;
        }
    }
}
