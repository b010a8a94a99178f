namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// A translated text of PWDO: its language key, the default (German) text and the text of
    /// the selected language, which SetLanguage fills.
    /// </summary>
    internal class clsLabel
    {
        internal clsLabel(string key, string defaultlabel)
        {
            this.Key = key;
            this.DefaultLabel = defaultlabel;
            this.Label = defaultlabel;
        }

        internal string Key { get; private set; }

        internal string DefaultLabel { get; private set; }

        internal string Label { get; set; }
    }
}
