namespace PWID.Enumerations
{
    /// <summary>
    /// The user roles under a second name. Each member is the <see cref="QuaneVelEnumUserRole"/>
    /// value of that role, so it compares directly with a UserRole property.
    /// </summary>
    public static class QuaneVelEnumUserRoles
    {
        public const QuaneVelEnumUserRole Observer = QuaneVelEnumUserRole.ID_USER_OBSERVER;
        public const QuaneVelEnumUserRole Operator = QuaneVelEnumUserRole.ID_USER_OPERATOR;
        public const QuaneVelEnumUserRole Maintenance = QuaneVelEnumUserRole.ID_USER_MAINTENANCE;
        public const QuaneVelEnumUserRole PlanningEngineer = QuaneVelEnumUserRole.ID_USER_PLANNINGENGINEER;
        public const QuaneVelEnumUserRole Administrator = QuaneVelEnumUserRole.ID_USER_ADMINISTRATOR;
    }
}
