using PWID.Enumerations;

namespace QuaneVel
{
    /// <summary>
    /// The sort order of the project view; the default comes from the version file's
    /// ProjectTreeSortOrder. It is stored in the registry under "ProjectViewSort".
    /// </summary>
    public class clsProgramParameterProjectViewSort : clsProgramParameter
    {
        public clsProgramParameterProjectViewSort(QuaneVelEnumProjectViewSort projectviewsort) : base("ProjectViewSort", projectviewsort, "ProjectViewSort", "projectViewSort")
        {
        }
    }
}
