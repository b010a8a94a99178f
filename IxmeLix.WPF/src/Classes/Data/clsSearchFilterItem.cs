/*
 * Holds one entry of a filter selection list: a display text fixed at construction and a checked
 * state that notifies bound views when it changes.
 */
namespace IxmeLix.WPF.Classes.Data
{
  /// ------------------------------------------------------------------------------
  /// <summary>
  /// NOT CATALOGUE specific
  /// </summary>
  /// ------------------------------------------------------------------------------

  public class clsSearchFilterItem : ViewModel.clsVMBase
  {
    private bool m_IsChecked = false;

    public clsSearchFilterItem(string text, bool isselected)
    {
      this.Text = text;
      IsChecked = isselected;
    }

    public string Text { get; private set;  }
    public bool IsChecked
    {
      get { return m_IsChecked; }
      set
      {
        // Equal values are skipped, so checking an already checked entry sends no change
        // notification.
        if (m_IsChecked != value)
        {
          m_IsChecked = value;
          OnPropertyChanged("IsChecked");
        }
      }
    }
      
  }



}
