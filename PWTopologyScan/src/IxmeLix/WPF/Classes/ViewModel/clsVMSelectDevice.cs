/*
 * Wraps each catalogue match given to the constructor in a clsVMCatalogueMatchItem, keeping input
 * order, and exposes the wrappers as ItemList for a selection view. The view sets SelectedItem,
 * and SelectedCatalogueMatch maps that choice back to the underlying match.
 */
using System.Collections.Generic;
using PWBaseAddin.TopologyScan.Classes;
using PWTopologyScan.Classes.ViewModel;
namespace IxmeLix.WPF.Classes.ViewModel;

public class clsVMSelectDevice : clsVMBase
{
    private List<clsVMCatalogueMatchItem> m_ItemList = new List<clsVMCatalogueMatchItem>();

    public clsVMSelectDevice(List<clsCatalogueMatch> matchlist)
    {
        foreach (var match in matchlist)
        {
            m_ItemList.Add(new clsVMCatalogueMatchItem(match));
        }
    }
    protected override bool Dispose(bool disposing)
    {
        return base.Dispose(disposing);
    }
    public List<clsVMCatalogueMatchItem> ItemList
    {
        get { return m_ItemList; }
    }

    public clsVMCatalogueMatchItem SelectedItem { get; set; }

    /// <summary>
    /// Null while nothing is selected; otherwise it is the match wrapped by the selected item.
    /// </summary>
    public clsCatalogueMatch SelectedCatalogueMatch
    {
        get
        {
            var result = (clsCatalogueMatch)null;
            if (SelectedItem != null)
            {
                result = SelectedItem.CatalogueMatch;
            }
            return result;
        }
    }
}
