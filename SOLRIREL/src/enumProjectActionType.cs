namespace SOLRIREL
{
    /// <summary>
    /// The kind of project action that ActionProject runs: a new project, an opened project file or
    /// an opened template.
    /// </summary>
    public enum enumProjectActionType
    {
        NewProject,
        OpenProject,
        OpenTemplate
    }
}
