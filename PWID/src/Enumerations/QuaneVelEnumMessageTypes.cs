/*
 * Holds message box style values: buttons, icon, default button, modality and layout, combined
 * with OR. The numbers match the Win32 MessageBox style values. The second half repeats the same
 * numbers under the many names callers use. Because aliases share values, Enum.ToString returns
 * only one name per value, and a switch cannot have separate cases for two aliases.
 */
namespace PWID.Enumerations
{
    /// <summary>
    /// Flags are combined by OR. Values 0 to 5 pick the buttons, 0x10 to 0x40 the icon and 0x100 or
    /// 0x200 the default button. For example, YESNO | QUESTION = 0x24.
    /// </summary>
    public enum QuaneVelEnumMessageTypes
    {
        /// <summary>
        /// These count up implicitly from 0 to 5, and button sets are numbers rather than single
        /// bits, so test them with (value &amp; 0xF) == x, not HasFlag. For example, YESNOCANCEL
        /// (3) HasFlag OKCANCEL (1) is true.
        /// </summary>
        ID_MSG_OKONLY,
        ID_MSG_OKCANCEL,
        ID_MSG_ABORTRETRYIGNORE,
        ID_MSG_YESNOCANCEL,
        ID_MSG_YESNO,
        ID_MSG_RETRYCANCEL,
        /// <summary>
        /// Icons also share one nibble: EXCLAMATION 0x30 equals CRITICAL | QUESTION, so compare
        /// (value &amp; 0xF0) instead of testing bits.
        /// </summary>
        ID_MSG_CRITICAL = 0x10,
        ID_MSG_QUESTION = 0x20,
        ID_MSG_EXCLAMATION = 0x30,
        ID_MSG_INFORMATION = 0x40,
        /// <summary>
        /// Equal to 0, the same as OKONLY and APPLICATIONMODAL, so ToString cannot tell these
        /// apart.
        /// </summary>
        ID_MSG_DEFAULTBUTTON1 = 0,
        /// <summary>
        /// Default button values sit in the third nibble; DEFAULTBUTTON3 0x200 does not include
        /// 0x100.
        /// </summary>
        ID_MSG_DEFAULTBUTTON2 = 0x100,
        ID_MSG_DEFAULTBUTTON3 = 0x200,
        ID_MSG_APPLICATIONMODAL = 0,
        /// <summary>
        /// Modality, foreground and layout values are single bits, so these can be tested with
        /// HasFlag.
        /// </summary>
        ID_MSG_SYSTEMMODAL = 0x1000,
        ID_MSG_MSGBOXSETFOREGROUND = 0x10000,
        ID_MSG_MSGBOXRIGHT = 0x80000,
        ID_MSG_MSGBOXRTLREADING = 0x100000,

        // The same values under the names the callers use.
        OK = ID_MSG_OKONLY,
        Ok = ID_MSG_OKONLY,
        OkOnly = ID_MSG_OKONLY,
        enumOk = ID_MSG_OKONLY,
        QuaneVelMBOK = ID_MSG_OKONLY,
        OKCancel = ID_MSG_OKCANCEL,
        OkCancel = ID_MSG_OKCANCEL,
        AbortRetryIgnore = ID_MSG_ABORTRETRYIGNORE,
        YesNoCancel = ID_MSG_YESNOCANCEL,
        enumYesNoCancel = ID_MSG_YESNOCANCEL,
        YesNo = ID_MSG_YESNO,
        VBYesNo = ID_MSG_YESNO,
        enumYesNo = ID_MSG_YESNO,
        RetryCancel = ID_MSG_RETRYCANCEL,
        IconStop = ID_MSG_CRITICAL,
        Error = ID_MSG_CRITICAL,
        enumError = ID_MSG_CRITICAL,
        eErrorMessage = ID_MSG_CRITICAL,
        mtCriticalError = ID_MSG_CRITICAL,
        ERROR_OCCURED = ID_MSG_CRITICAL,
        TERROR = ID_MSG_CRITICAL,
        FormatError = ID_MSG_CRITICAL,
        QuaneVelMsgGeneralException = ID_MSG_CRITICAL,
        IconQuestion = ID_MSG_QUESTION,
        Question = ID_MSG_QUESTION,
        VBQuestion = ID_MSG_QUESTION,
        enumQuestion = ID_MSG_QUESTION,
        IconExclamation = ID_MSG_EXCLAMATION,
        Warning = ID_MSG_EXCLAMATION,
        Information = ID_MSG_INFORMATION,
        Info = ID_MSG_INFORMATION,
        VBInformation = ID_MSG_INFORMATION,
        ICON_INFORMATION = ID_MSG_INFORMATION,
        Hint = ID_MSG_INFORMATION,
        DefaultButton1 = ID_MSG_DEFAULTBUTTON1,
        DefButton2 = ID_MSG_DEFAULTBUTTON2,
        DefaultButton2 = ID_MSG_DEFAULTBUTTON2,
        enumDefaultButton2 = ID_MSG_DEFAULTBUTTON2,
        DefButton3 = ID_MSG_DEFAULTBUTTON3,
        DefaultButton3 = ID_MSG_DEFAULTBUTTON3,
        SystemModal = ID_MSG_SYSTEMMODAL,
        SetForeground = ID_MSG_MSGBOXSETFOREGROUND,
        RightAlign = ID_MSG_MSGBOXRIGHT,
        RtlReading = ID_MSG_MSGBOXRTLREADING,
        /// <summary>
        /// Equals 0x40, because OKONLY is 0.
        /// </summary>
        PW_MSGBOX_OK_INFORMATION = ID_MSG_OKONLY | ID_MSG_INFORMATION,
        PW_MSGBOX_YES_NO_QUESTION = ID_MSG_YESNO | ID_MSG_QUESTION,
        /// <summary>
        /// Equals PW_MSGBOX_YES_NO_QUESTION, 0x24, because DEFAULTBUTTON1 adds 0.
        /// </summary>
        Yesno_Question_Yes = ID_MSG_YESNO | ID_MSG_QUESTION | ID_MSG_DEFAULTBUTTON1
    }
}
