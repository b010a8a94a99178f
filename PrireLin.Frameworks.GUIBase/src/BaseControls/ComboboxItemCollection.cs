/*
 * Holds ComboboxItem objects in a typed list built on CollectionBase, where each member casts or
 * forwards to the base list. Single-item calls go through List, so the CollectionBase OnInsert,
 * OnSet and OnRemove hooks run. Both AddRange overloads write to InnerList directly and skip those
 * hooks.
 */
using System;
using System.Collections;


namespace PrireLin.Frameworks.GUIBase.BaseControls
{
	using System.Resources;

	using PrireLin.Components.GUI.NativeControls;
	using PrireLin.Components.GUI.NativeControls.BaseControls;
	using PrireLin.Frameworks.GUIBase.BaseControls.Support;
	using PrireLin.Frameworks.GUIBase.AggregationClasses;
	using BrinoLin.Infrastructure.Localization;
	using BrinoLin.Infrastructure.DesignByContract;
	using PrireLin.DataTypes;
	using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;
	using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

	public class ComboboxItemCollection : System.Collections.CollectionBase {
		#region Public Properties

        /// <summary>
        /// Always false, so callers may add, remove and replace items.
        /// </summary>
        public virtual bool IsFixed 
        {
			get { return false; } 
		}

		
		public virtual bool IsReadOnly 
		{
			get { return false; } 
		}

		/// <summary>
		/// The getter casts the stored object, so a non-ComboboxItem placed through the untyped
		/// IList surface throws InvalidCastException here.
		/// </summary>
		public virtual ComboboxItem this[int index] 
		{
			get { return (ComboboxItem)List[index]; }
			set { List[index] = value;}
		}


		public virtual int IndexOf(ComboboxItem item) 
		{
			return List.IndexOf(item);
		}

		
		public virtual int Add(ComboboxItem item) 
		{
			return List.Add(item);
		}

		
		public virtual void Remove(ComboboxItem item) 
		{
			List.Remove(item);
		}


		public virtual void CopyTo(Array array, int index) 
		{
			List.CopyTo(array, index);
		}
        
		
		/// <summary>
		/// ArrayList.AddRange enumerates the given collection and appends its items in order after
		/// the existing ones.
		/// </summary>
		public virtual void AddRange(ComboboxItemCollection collection) 
		{
			InnerList.AddRange(collection);
		}
	
		public virtual void AddRange(ComboboxItem[] collection) 
		{
			InnerList.AddRange(collection);
		}


		public virtual bool Contains(ComboboxItem item) 
		{
			return List.Contains(item);
		}


		public virtual void Insert(int index, ComboboxItem item) 
		{
			List.Insert(index, item); 
		}
		#endregion

	}
}
