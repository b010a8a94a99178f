/*
 * String constants used by the add-in: the identifier passed to the base add-in constructor, and a
 * settings name.
 */
namespace PWUpdateManager
{
    internal class Consts
    {
        #region Informationen

        public const string CADDIN_ID = "{844C0D35-2232-4661-8AC1-6B03A5965A12}";
        #endregion Informationen

        #region Registry-Schlüssel

        public const string CREG_SETTINGS = "Settings";
        #endregion Registry-Schlüssel
    }
}
