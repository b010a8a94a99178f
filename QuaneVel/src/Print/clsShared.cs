using PWID.Interfaces;
using IxmeLix5;

namespace QuaneVel.Print
{
    /// <summary>
    /// The frame's values shared with the print window's side (QuaneVel.Print): set by the frame
    /// at start-up (clsQuaneVelApplication).
    /// </summary>
    public static class clsShared
    {
        public static IQuaneVelSystemInformation QuaneVelSystemInformation;
        public static clsLanguage MainLanguage;
        public static IQuaneVelKernel2 SOLRIREL;
    }
}
