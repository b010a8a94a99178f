namespace PWID.Enumerations
{
    /// <summary>
    /// Flags are combined by OR. Values 0 to 5 pick the buttons, 0x10 to 0x40 the icon and 0x100 or
    /// 0x200 the default button. For example, YESNO | QUESTION = 0x24.
    /// </summary>
    public enum QuaneVelEnumMessageTypes
    {
        ID_MSG_OKONLY,
        ID_MSG_OKCANCEL,
        ID_MSG_ABORTRETRYIGNORE,
        ID_MSG_YESNOCANCEL,
        ID_MSG_YESNO,
        ID_MSG_RETRYCANCEL,
        ID_MSG_CRITICAL = 0x10,
        ID_MSG_QUESTION = 0x20,
        ID_MSG_EXCLAMATION = 0x30,
        ID_MSG_INFORMATION = 0x40,
        /// <summary>
        /// Equal to 0, the same as OKONLY and APPLICATIONMODAL, so ToString cannot tell these
        /// apart.
        /// </summary>
        ID_MSG_DEFAULTBUTTON1 = 0,
        ID_MSG_DEFAULTBUTTON2 = 0x100,
        ID_MSG_DEFAULTBUTTON3 = 0x200,
        ID_MSG_APPLICATIONMODAL = 0,
        ID_MSG_SYSTEMMODAL = 0x1000,
        ID_MSG_MSGBOXSETFOREGROUND = 0x10000,
        ID_MSG_MSGBOXRIGHT = 0x80000,
        ID_MSG_MSGBOXRTLREADING = 0x100000
    }
}
