namespace QuaneVel
{
    static partial class modPWID
    {
        public static void Check()
        {
            // Throws if clsPWBaseCls does not implement IQuaneVelDescriptor. The Id is discarded.
            _ = ((PWID.Interfaces.IQuaneVelDescriptor)new IxmeLix5.clsPWBaseCls()).Id;
        }
    }

}
