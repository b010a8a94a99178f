namespace PWDCWPF.Classes
{
    /// <summary> definition of representation, used with textitems labels colors background</summary>
    public enum enumRepresentation
    {
        /// <summary> Dark :Text item is dark represenatation</summary>
        Dark = 0,
        /// <summary> Light :Text item is light represenatation</summary>
        Light = 1
    }
}
