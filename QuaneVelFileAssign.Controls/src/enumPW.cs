namespace QuaneVelFileAssign.Controls
{
    /// <summary>
    /// QuaneVel Application selection
    /// </summary>
    public enum enumPWApp
    {
        /// <summary>
        /// Values run 0 to 2 in version order, so a cast from a stored or selected index maps
        /// straight to a version; inserting a member in the middle would shift every later value.
        /// </summary>
        PW4 = 0,
        PW5 = 1,
        /// <summary>
        /// The newest version comes last, with the next free value.
        /// </summary>
        PW6 = 2
    }

    /// <summary>
    /// Extension for PC and Devive files.
    /// </summary>
    public enum enumPWExtension
    {
        /// <summary>
        /// QuaneVel 4.x project (Extension .pw4)
        /// </summary>
        PW4 = 0,
        /// <summary>
        /// QuaneVel 4.x template (Extension .tpw)
        /// </summary>
        TPW = 1,
        /// <summary>
        /// QuaneVel 5.x project (Extension .pw5)
        /// </summary>
        PW5 = 2,
        /// <summary>
        /// QuaneVel 5.x template (Extension .tp5)
        /// </summary>
        TP5 = 3,
        /// <summary>
        /// QuaneVel 6.x project (Extension .pw6)
        /// </summary>
        PW6 = 4,
        /// <summary>
        /// QuaneVel 6.x template (Extension .tp6)
        /// </summary>
        TP6 = 5
    } // Extensions   
} // NS
