/*
 * Presents a catalogue node as a list entry with a caption and a WPF icon, optionally paired with
 * a scan match result. Built from a node alone, MatchValue stays 100 and CatalogueMatch stays
 * null. Built from a match, the match's value is copied and shown in the caption.
 */
using PWDCWPF.Classes.Extensions;
using PWID.Interfaces;
using System.Drawing;
using System.Windows.Media;
using PWBaseAddin.TopologyScan.Classes;

namespace PWDCWPF.Classes.Data
{
    public class clsCatalogueMatchItem
    {
        public readonly IQuaneVelCatalogueNode CatalogueNode;
        public readonly clsCatalogueMatch CatalogueMatch;
        public readonly int MatchValue = 100;
        public readonly enumSupportLevel SupportLevel = enumSupportLevel.Untested;
        public clsCatalogueMatchItem(IQuaneVelCatalogueNode catnod)
        {
            CatalogueNode = catnod;
        }
        public clsCatalogueMatchItem(clsCatalogueMatch catmatch)
            : this(catmatch.CatalogueNode)
        {
            CatalogueMatch = catmatch;
            MatchValue = catmatch.MatchValue;
        }

        public string Caption
        {
            get
            {
                // Example: name "Sensor", vendor "V" and match value 85 give "Sensor (V/85%)";
                // without a match the result is "Sensor (V)".
                string name = CatalogueNode.Name + " (" + CatalogueNode.Vendor;
                if(CatalogueMatch != null)
                {
                    name += "/" + MatchValue.ToString() + "%";
                }
                name += ")";
                return name;
            }
        }

        public ImageSource DeviceIcon
        {
            get
            {
                ImageSource imgsrc = null;
                Icon icon = CatalogueNode.Icon;
                if (icon != null)
                {
                    imgsrc = icon.ToImageSource();
                }
                return imgsrc;
            }
        }
    }
}
