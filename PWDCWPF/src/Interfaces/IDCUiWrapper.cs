/*
 * Public contract for a host that shows device UIs, per-state views, message boxes, progress,
 * help, a wait window and a state list, and closes controls for a given state. It also exposes its
 * parent Window, a settable control-initialization flag, and an InvokeRequired and BeginInvoke
 * pair for checking and queuing delegate calls.
 */
using PWDCWPF.Classes.States;
using PWID.Enumerations;
using IxmeLix.WPF.Interfaces;
using System;
using System.Windows;

namespace PWDCWPF.Interfaces
{
    public interface IDCUiWrapper
    {
        bool InvokeRequired { get; }

        IAsyncResult BeginInvoke(Delegate method, params object[] args);

        bool ShowDtmUi(QuaneVelEnumUserinterfaceType uitype, string uiinfo);

        bool ShowDefaultDtmUi();

        bool CloseControl(clsState state);

        void ShowStateUI(clsState state, bool force = false);

        void MessageBox(string text, enumMsgBoxButtons buttons, params Action[] actionlist);

        void SetProgress(float progress);

        void ShowHelp();

        void ShowWaitWindow(string title);

        void HideWaitWindow();

        void ShowStateList();

        bool ControlInitializationActive { get; set; }

        Window Parent { get; }
    }
}
