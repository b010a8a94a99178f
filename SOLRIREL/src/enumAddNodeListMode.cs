namespace SOLRIREL
{
    /// <summary>
    /// Which nodes a project list action takes from the given ids: each node alone, or each node
    /// followed by all of its children (parents before children).
    /// </summary>
    internal enum enumAddNodeListMode
    {
        Node,
        Children
    }
}
