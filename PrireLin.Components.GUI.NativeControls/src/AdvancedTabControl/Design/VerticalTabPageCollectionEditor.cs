using System;
using System.ComponentModel.Design;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl.Design
{
    internal class VerticalTabPageCollectionEditor : CollectionEditor
    {
        public VerticalTabPageCollectionEditor(Type type) : base(type) { }

        /// <summary>
        /// The collection editor offers only AdvancedVerticalTabPage when adding a new item.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(AdvancedVerticalTabPage) };
        }
    }
}
