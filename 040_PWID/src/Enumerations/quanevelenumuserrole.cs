namespace PWID.Enumerations
{
    /// <summary>
    /// User roles, ordered from no rights to administrator.
    /// </summary>
    public enum QuaneVelEnumUserRole
    {
        ID_USER_NOTHING,
        ID_USER_OBSERVER,
        ID_USER_OPERATOR,
        ID_USER_MAINTENANCE,
        ID_USER_PLANNINGENGINEER,
        ID_USER_ADMINISTRATOR
    }
}
