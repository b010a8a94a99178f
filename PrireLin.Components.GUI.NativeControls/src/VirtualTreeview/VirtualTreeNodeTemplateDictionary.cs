using System;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview
{
	/// <summary>
	/// Specialized dictionary class holding virtual tree node templates by their id.
	/// </summary>
	public class VirtualTreeNodeTemplateDictionary : DictionaryBase
	{
		#region Properties

		/// <summary>
		/// Indexer to get or set items within this dictionary.
		/// </summary>
		public virtual VirtualTreeNodeTemplate this[string id]
		{
			get
			{
				// A missing id gives null, not an exception.
				return (VirtualTreeNodeTemplate)this.Dictionary[id];
			}
			set
			{
				this.Dictionary[id] = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Add a new item to the end of the dictionary
		/// </summary>
		public virtual void Add(VirtualTreeNodeTemplate template)
		{
			// Keyed by template.Id, so a null template throws, and adding a second template with
			// the same Id throws as well.
			this.Dictionary.Add(template.Id, template);
		}

		/// <summary>
		/// Remove an item from the dictionary
		/// </summary>
		public virtual void Remove(string id)
		{
			this.Dictionary.Remove(id);
		}

		/// <summary>
		/// Check if key is contained in dictionary
		/// </summary>
		public virtual bool Contains(string id)
		{
			return this.Dictionary.Contains(id);
		}

		#endregion

		#region Construction and disposal

		internal VirtualTreeNodeTemplateDictionary()
		{
		}

		#endregion
	}
}
