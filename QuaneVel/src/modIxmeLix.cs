namespace QuaneVel
{
    static partial class modIxmeLix
    {
        public static void Check()
        {
            // The string is discarded. The call succeeds only if IxmeLix5 can be loaded.
            string text = new IxmeLix5.clsTimeMeasure().ToString();
        }
    }
}
