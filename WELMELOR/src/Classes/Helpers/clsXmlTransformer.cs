namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// XML transformations of PWDO's DTM data; created on first use by clsPWDO.XmlTransformer.
    /// </summary>
    internal class clsXmlTransformer
    {
        private readonly clsPWDO m_PWDO;

        internal clsXmlTransformer(clsPWDO pwdo)
        {
            m_PWDO = pwdo;
        }
    }
}
