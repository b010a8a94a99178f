namespace IxmeLix.Language.Classes
{
    /// <summary>
    /// One language of a Language: its display name and the file extension that names it.
    /// </summary>
    public class LanguageDescription
    {
        public LanguageDescription(string name, string fileextension)
        {
            Name = name;
            FileExtension = fileextension;
        }

        public string Name { get; private set; }

        public string FileExtension { get; private set; }
    }
}
