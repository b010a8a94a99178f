namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// A control's path may be relative; FullDataPath combines it with RootPathProvider, and its
    /// validity is tracked on its own.
    /// </summary>
    public interface IDataPathProvider
    {
        event DataPathChangedEventHandler FullDataPathChanged;

        DataPath DataPath { get; set; }

        bool DataPathValid { get; set; }

        DataPath FullDataPath { get; }

        bool FullDataPathValid { get; }

        IDataPathProvider RootPathProvider { get; set; }
    }
}
