namespace PWID.Enumerations
{
    /// <summary>
    /// Kind of a status or trace line. Info has the number of the information trace type
    /// (IxmeLix5.PWDebug.PROT_INFO).
    /// </summary>
    public enum QuaneVelEnumStatusTypes
    {
        Info = 0,
    }
}
