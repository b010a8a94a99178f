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

        // Roles that only the device object's FDT container mapping names; PWUA never hands them
        // out (its roles are the password slots plus one). They get values of their own below the
        // declared roles, so that no ">=" check lets them pass.
        SPECIALIST = ID_USER_NOTHING - 1,
        TEST = ID_USER_NOTHING - 2,
        INSTALLER = ID_USER_NOTHING - 3,
        QUANEVELKERNEL = ID_USER_NOTHING - 4
    }
}
