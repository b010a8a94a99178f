/*
 * Collection editor for tab pages whose add button creates only AdvancedTabPage items, the single
 * type CreateNewItemTypes returns.
 */
using System;
using System.ComponentModel.Design;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl.Design
{
    internal class TabPageCollectionEditor : CollectionEditor
    {
        public TabPageCollectionEditor(Type type) : base(type) { }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(AdvancedTabPage) };
        }
    }
}
