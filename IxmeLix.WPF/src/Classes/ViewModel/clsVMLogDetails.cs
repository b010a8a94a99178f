/*
 * Holds the source and description of a log entry, both set once in the constructor for display;
 * it raises no change notifications.
 */
namespace IxmeLix.WPF.Classes.ViewModel
{
    public class clsVMLogDetails : clsVMBase
    {
        public clsVMLogDetails(string source, string description)
        {
            this.Source = source;
            this.Description = description;
        }

        public string Source { get; private set; }

        public string Description { get; private set; }
    }
}
