namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Maps a data path onto another path before it is used.
    /// </summary>
    public interface IDataPathIndirection
    {
        DataPath DetermineDataPath(DataPath dataPath);
    }
}
