namespace PWID.Enumerations
{
    /// <summary>
    /// Grouping for document entries.
    /// </summary>
    public enum QuaneVelEnumDocumentClassification
    {
        ID_HELP,
        ID_TECHNICALDOCUMENTATION,
        ID_ORDERINGINFORMATION,
        ID_MISCELLANEOUS,

        // A document whose classification the source does not give.
        undefined
    }
}
