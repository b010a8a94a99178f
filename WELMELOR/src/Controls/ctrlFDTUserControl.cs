using System;
using System.Windows.Forms;
using IxmeLix5;
using OEMFDTContainer.Runtime.Callbacks;
using PWID.Enumerations;
using PWID.Interfaces;
using WELMELOR.Classes;
using Fdt.Dtm.Ui;

namespace WELMELOR.Controls
{
    /// <summary>
    /// The frame window's control that shows a DTM user interface (IEnvironmentGui.OpenWindow /
    /// OpenDialog): it hosts the content of the DTM's window callback and tells the DTM when it is
    /// unloaded. A modal dialog gets its window by SetModalWnd. When the DTM's user interface offers
    /// standard or its own actions, the action area below it shows their buttons.
    /// </summary>
    public class ctrlFDTUserControl : ctrlPWBase, IEnvironmentDialog
    {
        private IEnvironmentWindowCallback m_Callback;
        private IQuaneVelWindow m_ModalWnd;
        private readonly bool m_Sizable;
        private readonly string m_FunctionId;

        internal ctrlFDTUserControl(clsProjectNode projectnode, IEnvironmentWindowCallback callback, bool sizable, string functionid)
            : base(projectnode, QuaneVelEnumUserinterfaceType.PW_FRM_DEVICEDEFINED, "FUNCTIONID=" + functionid)
        {
            m_Callback = callback;
            m_Sizable = sizable;
            m_FunctionId = functionid;
            Control content = callback?.Content;
            if (content != null)
            {
                // The content's own size, before docking fits it to this control.
                SetStandardSize(content.Size);
                content.Dock = DockStyle.Fill;
                Controls.Add(content);
            }
            IStandardActions standardactions = (content as IStandardActions) ?? (callback as IStandardActions);
            IApplicationSpecificActions customactions = (content as IApplicationSpecificActions) ?? (callback as IApplicationSpecificActions);
            if (standardactions != null || customactions != null)
            {
                ctrlActionArea actionarea = new ctrlActionArea(projectnode.PWDO.PWPOUiKernel.GUIThreadInvoker);
                actionarea.Dock = DockStyle.Bottom;
                Controls.Add(actionarea);
                actionarea.Initialize(projectnode.PWDO.PWMainLanguage, standardactions, customactions);
            }
        }

        internal string FunctionId
        {
            get { return m_FunctionId; }
        }

        internal bool Sizable
        {
            get { return m_Sizable; }
        }

        internal IQuaneVelWindow ModalWnd
        {
            get { return m_ModalWnd; }
        }

        internal void SetModalWnd(IQuaneVelWindow wnd)
        {
            m_ModalWnd = wnd;
        }

        protected override bool OnUnload()
        {
            IEnvironmentWindowCallback callback = m_Callback;
            m_Callback = null;
            callback?.WindowClosed();
            return base.OnUnload();
        }
    }
}
