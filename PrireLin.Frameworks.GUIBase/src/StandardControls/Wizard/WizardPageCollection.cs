using System;
using System.Collections;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
	/// <summary>
	/// Collection of the pages of a Wizard.
	/// </summary>
	public class WizardPageCollection : CollectionBase
	{
		private Wizard owner;
		private WizardPage[] clearedPages;

	internal WizardPageCollection(Wizard owner) 
	  {
		  this.owner=owner;
	  }

	public WizardPage this[int index]
	  {
		  get 
		  {
			  return (WizardPage)List[index];
		  }

		  set
		  {
			  List[index]=value;
		  }
	  }

	public int Add(WizardPage value)
	  {
	  return(List.Add(value));
	  }

	  public void AddRange(WizardPage[] pages) 
	  {
		  foreach (WizardPage page in pages)
		  {
			  Add(page);
		  }
	  }

	public int IndexOf(WizardPage value)
	  {
	  return(List.IndexOf(value));
	  }

	public void Insert(int index, WizardPage value)
	  {
		  List.Insert(index,value);
	  }

	public void Remove(WizardPage value)
	  {
		  List.Remove(value);
	  }

	public bool Contains(WizardPage value)
	  {
	  return(List.Contains(value));
	  }

	  protected override void OnInsertComplete(int index, object value)
	  {
		  base.OnInsertComplete(index, value);

		  // The owner is told after the list has changed, so the new page is already counted when
		  // it reacts.
		  owner.OnWizardPageAdded(new WizardPageEventArgs(value as WizardPage));
	  }

	  protected override void OnRemoveComplete(int index, object value)
	  {
		  base.OnRemoveComplete(index, value);

		  // Raised when a page is taken out through RemoveAt or Remove; Clear tells the owner of
		  // each page in OnClearComplete.
		  owner.OnWizardPageRemoved(new WizardPageEventArgs(value as WizardPage));
	  }

	  protected override void OnClear()
	  {
		  base.OnClear();
		  clearedPages = new WizardPage[InnerList.Count];
		  InnerList.CopyTo(clearedPages, 0);
	  }

	  protected override void OnClearComplete()
	  {
		  base.OnClearComplete();
		  WizardPage[] pages = clearedPages;
		  clearedPages = null;
		  if (pages == null)
			  return;
		  foreach (WizardPage page in pages)
		  {
			  owner.OnWizardPageRemoved(new WizardPageEventArgs(page));
		  }
	  }
	}

	internal class WizardPageCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		/// <summary>
		/// The designer edit dialog can add any of the page types listed below, not only the base
		/// page.
		/// </summary>
		public WizardPageCollectionEditor(Type type) : base(type) 
		{
		}

		/// <summary>
		/// Creates a new form to display and edit the current collection.
		/// </summary>
		/// <returns>A UI for editing the current collection.</returns>
		protected override Type[] CreateNewItemTypes() 
		{
			return new Type[] {typeof(WizardPage), typeof(DefaultWizardPage), typeof(ProgressWizardPage), typeof(InfoWizardPage)};
		}

	}
}
