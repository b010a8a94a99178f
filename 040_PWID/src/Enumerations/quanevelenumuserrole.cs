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
        ID_USER_ADMINISTRATOR,

        // The same values under the names the callers use. PWUser is the role whose password
        // sits in slot 4 (role value minus one), which is the administrator's.
        None = ID_USER_NOTHING,
        Observer = ID_USER_OBSERVER,
        Operator = ID_USER_OPERATOR,
        OPERATOR = ID_USER_OPERATOR,
        Maintenance = ID_USER_MAINTENANCE,
        MAINTENANCE = ID_USER_MAINTENANCE,
        Planning = ID_USER_PLANNINGENGINEER,
        Administrator = ID_USER_ADMINISTRATOR,
        PWUser = ID_USER_ADMINISTRATOR,
        // The kernel lets Service and above save a changed project on unload, and Expert and
        // above rescan the device catalogue: the maintenance and planning roles.
        Service = ID_USER_MAINTENANCE,
        Expert = ID_USER_PLANNINGENGINEER,

        // Roles whose place among the declared ones the code does not show; they get values of
        // their own after the declared roles.
        SPECIALIST = ID_USER_ADMINISTRATOR + 1,
        TEST,
        INSTALLER,
        QUANEVELKERNEL
    }
}
