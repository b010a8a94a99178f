/*
 * Wraps one catalogue match for display in a WPF view, reading name, vendor, version and match
 * value through to the wrapped match on every access. Only the icon is converted once and cached.
 */
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PWBaseAddin.TopologyScan;
using PWBaseAddin.TopologyScan.Classes;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix5;

namespace PWTopologyScan.Classes.ViewModel
{
    public class clsVMCatalogueMatchItem : clsVMBase
    {
        public clsVMCatalogueMatchItem(clsCatalogueMatch cataloguematch)
        {
            CatalogueMatch = cataloguematch;
        }
        public clsCatalogueMatch CatalogueMatch { get; private set; }

        public string Caption => this.CatalogueMatch.CatalogueNode.Name;

        ImageSource  m_ImageSource; 
        public virtual ImageSource DeviceIcon
        {
            get
            {
                // The icon is converted on first read; if the node has no icon, null is returned
                // and conversion is retried on later reads.
                if (m_ImageSource == null && this.CatalogueMatch.CatalogueNode.Icon != null)
                {
                    m_ImageSource = Imaging.CreateBitmapSourceFromHIcon(this.CatalogueMatch.CatalogueNode.Icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    // Freezing makes the bitmap read-only, so WPF can share it across threads.
                    m_ImageSource.Freeze();
                }
                return m_ImageSource;
            }
        }
        public int Match => this.CatalogueMatch.MatchValue;

        /// <summary>
        /// A MatchValue of 85 gives "85%".
        /// </summary>
        public string MatchStr => this.CatalogueMatch.MatchValue.ToString() + "%";

        public string Vendor => this.CatalogueMatch.CatalogueNode.Vendor;

        public string Version => this.CatalogueMatch.CatalogueNode.DeviceTypeVersionDisplayString();
    }
}
