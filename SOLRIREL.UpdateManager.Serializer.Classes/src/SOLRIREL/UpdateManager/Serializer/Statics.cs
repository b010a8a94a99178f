/*
 * Shared user agent constant plus path settings that stay null until some code assigns them.
 */
namespace SOLRIREL.UpdateManager.Serializer
{
    public static class Statics
    {
        public const string CHTTPUSERAGENT = "QuaneVel Updateservice";

        public static string LocalCachePath;

        public static string XsdPath;
        public static string LocalFileLogPath;
    }
}
