namespace PWID.Enumerations
{
    /// <summary>
    /// Security thresholds on the user role scale, compared with a role as integers.
    /// </summary>
    public enum QuaneVelEnumRoleSecurity
    {
        /// <summary>
        /// The highest role that may only look at data (the observer).
        /// </summary>
        Snoop = (int)QuaneVelEnumUserRole.ID_USER_OBSERVER,
    }
}
