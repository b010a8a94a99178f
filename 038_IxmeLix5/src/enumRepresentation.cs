namespace IxmeLix5
{
    /// <summary>
    /// Dark is 0 and therefore the default of an unset field.
    /// </summary>
    public enum enumRepresentation
    {
        Dark = 0,
        Light = 1
    }
}
