namespace IxmeLix5
{
    /// <summary>
    /// Dark is 0 and therefore the default of an unset field.
    /// </summary>
    public enum enumRepresentation
    {
        Dark = 0,
        Light = 1,

        // The names the frame's color mode option uses; not clearly Dark or Light, so values of
        // their own.
        Standard = 2,
        HighContrast = 3
    }
}
