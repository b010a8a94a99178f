namespace PWFdt12BaseDtm.Classes.Fdt12
{
    /// <summary>
    /// The forms of IDtmParameter with protocol id and system tag, as the frame's device object calls them: the
    /// DTM keeps one parameter set, so they hand on to GetParameters/SetParameters.
    /// </summary>
    public abstract partial class PWDtmBase
    {
        public virtual string GetParameters(string parameterPath, string protocolId, string systemTag)
        {
            return GetParameters(parameterPath);
        }

        public virtual bool SetParameters(string parameterPath, string systemTag, string xmlDocument)
        {
            return SetParameters(parameterPath, xmlDocument);
        }
    }
}
