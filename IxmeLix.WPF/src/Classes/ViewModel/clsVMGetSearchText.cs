/*
 * Holds a fixed caption and an editable search text for a search prompt. SearchText has a public
 * setter so that a binding can write the input back; neither property raises change notifications.
 */
namespace IxmeLix.WPF.Classes.ViewModel
{
    public class clsVMGetSearchText : clsVMBase
    {
        public clsVMGetSearchText(string searchcaption, string searchtext)
        {
            this.SearchCaption = searchcaption;
            this.SearchText = searchtext;
        }

        protected override bool Dispose(bool disposing)
        {
            return base.Dispose(disposing);
        }

        public string SearchCaption
        {
            get; private set;
        }

        public string SearchText
        {
            get; set;
        }
    }
}
