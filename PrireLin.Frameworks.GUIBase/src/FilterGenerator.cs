/*
 * Builds a file dialog filter string from FilterItem values. Items with a standard FileFormat get
 * a missing description from the resource manager, using the enum entry's label as the key, and a
 * missing extension from the entry's tag string. Custom items are used exactly as they were
 * constructed. Each item then becomes a 'description (extension)|extension' pair, and the pairs
 * are joined with '|'.
 */
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Helper;
using System.Collections.Generic;
using System.Text;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Describes one filter entry. For any format other than Custom, a null description or
    /// extension is filled in later by FileDialogFilterGenerator.Generate.
    /// </summary>
    public struct FilterItem
    {
        public FilterItem(FileFormat fileFormat) 
        {
            this.fileFormat = fileFormat;
            this.fileDescription = null;    // We will generate the default language dependent text later.
            this.fileExtension = null;
        }

        /// <summary>
        /// Keeps the given description, while the extension stays null so that Generate reads it
        /// from the FileFormat entry's tag.
        /// </summary>
        public FilterItem(FileFormat fileFormat, string customDescription)
        {
            this.fileFormat = fileFormat;
            this.fileDescription = customDescription;
            this.fileExtension = null;
        }

        /// <summary>
        /// Builds a Custom entry, which Generate leaves untouched, so both texts must be supplied
        /// here. A null argument or an empty extension triggers a contract failure.
        /// </summary>
        public FilterItem(string description, string extension)
        {
            if ((description == null) || (extension == null) || (extension.Length == 0))
                DbC.Fail(typeof(FilterItem),"Parameters 'description' and 'extension' must not be null. 'extension' must additionally have a length greater than 0.");

            this.fileFormat = FileFormat.Custom;
            this.fileDescription = description;
            this.fileExtension = extension;
        }

        public FileFormat FileFormat { get { return fileFormat; } }
        public string FileDescription { get { return fileDescription; } }
        public string FileExtension { get { return fileExtension; } }

        /// <summary>
        /// Changes the struct in place. This only reaches stored data when it is called on an array
        /// element or a variable, as Generate does.
        /// </summary>
        internal void SetFileExtension(string extension)
        {
            this.fileExtension = extension;
        }

        internal void SetFileDescription(string description)
        {
            this.fileDescription = description;
        }

        
        private FileFormat fileFormat;
        private string fileDescription;
        private string fileExtension;
    }

    public class FileDialogFilterGenerator
    {
        /// <summary>
        /// Writes the generated descriptions and extensions back into the filterItems array, so an
        /// array the caller passes in directly is changed. An empty array yields an empty string.
        /// </summary>
        public static string Generate(IResourceManager rm, params FilterItem[] filterItems)
        {
            if (filterItems.Length > 0)
            {
                // Filling in the values of the items that are wholly dependeding on the standard enumeration members.
                for (int i = 0; i < filterItems.Length; ++i)
                {
                    if (filterItems[i].FileFormat != FileFormat.Custom)
                    {
                        // Try to automatically generate the description, if none is given.
                        if (filterItems[i].FileDescription == null)
                            filterItems[i].SetFileDescription(rm.GetString(EnumAttributeExtractor.GetEnumEntryLabel(filterItems[i].FileFormat)));

                        // Try to automatically generate the extension, if none is given.
                        if (filterItems[i].FileExtension == null)
                        {
                            // The tag string is used verbatim as the extension and must be
                            // non-empty.
                            EnumEntryTagAttribute aTag = EnumAttributeExtractor.GetEnumEntryTag(filterItems[i].FileFormat);
                            if ((aTag == null) || (aTag.TagString == null) || (aTag.TagString.Length == 0))
                                DbC.Fail(typeof(FileDialogFilterGenerator), "Invalid tag assigned to FileFormat enum entry. Expected tag with file extensions.");
                            filterItems[i].SetFileExtension(aTag.TagString);
                        }
                    }
                }

                // Merging all filter items into one filter string.
                StringBuilder filterString = new StringBuilder();
                // Example: description 'Text files' with extension '*.txt' appends 'Text files
                // (*.txt)|*.txt|'. With the final pipe removed, two items A/a and B/b give 'A
                // (a)|a|B (b)|b'.
                for (int i = 0; i < filterItems.Length; ++i)
                    filterString.AppendFormat("{0} ({1})|{2}|", filterItems[i].FileDescription, filterItems[i].FileExtension, filterItems[i].FileExtension);

                // Remove the last pipe char.
                if (filterString.Length > 0)
                    filterString.Remove(filterString.Length - 1, 1);

                return filterString.ToString();
            }
            else
                return "";
        }
    }
}
