/*
 * Shows the error list of a clsStateError state in a DataGrid. Clicking the image named btDelete
 * inside a row removes that row's error item through the state. Row headers show 1-based numbers
 * when rows load and are renumbered over the visible rows whenever the items change.
 */
using System;
using System.Collections.Generic;

using PWBaseAddin;
using PWDCWPF.Classes.States;
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfError.xaml
    /// </summary>
    public partial class ctrlStateWpfError : ctrlStateWpf
    {        
        
        public ctrlStateWpfError() : base()
        {
            this.InitializeComponent();
        }

        protected override void SetDataContext()
        {
            base.SetDataContext();

            this.DataContext = this.State;

            // Renumbering is hooked to the item container generator so that adding or removing
            // errors triggers it.
            this.gridError.ItemContainerGenerator.ItemsChanged += new ItemsChangedEventHandler(gridError_ItemContainerGenerator_ItemsChanged);
        }

        private void gridError_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // ContainerFromElement maps the clicked element to its row; clicks outside any row
                // give null and are ignored.
                DataGridRow row = ItemsControl.ContainerFromElement((DataGrid)sender, e.OriginalSource as DependencyObject) as DataGridRow;
                if (row != null)
                {
                    // Only a click directly on an Image named btDelete deletes; exceptions during
                    // removal are swallowed.
                    if (e.OriginalSource is Image)
                    {
                        if (((Image)e.OriginalSource).Name == "btDelete")
                        {
                            (this.State as clsStateError).RemoveError(row.Item as clsErrorItem);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void gridError_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        /// <summary>
        /// Neu Nummeriern der sichtbaren Rows
        /// </summary>
        private void gridError_ItemContainerGenerator_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            // Example: four rows with the second collapsed get headers 1, 2 and 3 on the visible
            // ones; the collapsed row keeps its old header.
            int Index = 0;
            foreach (DataGridRow childItem in FindVisualChildren<DataGridRow>(this.gridError))
            {
                if (childItem.Visibility == Visibility.Visible)
                {
                    Index++;
                    childItem.Header = Index;
                }
            }
        }

        /// <summary>
        /// Searches the whole visual subtree below the given object. An empty list is
        /// returned for null or when no child matches.
        /// </summary>
        private static List<T> FindVisualChildren<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            // Depth-first walk: each child is added before its own descendants, and matches nested
            // inside a match are included as well.
            var result = new List<T>();
            if (dependencyObject != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
                {
                    var child = VisualTreeHelper.GetChild(dependencyObject, i);
                    if (child is T)
                    {
                        result.Add((T)child);
                    }
                    result.AddRange(FindVisualChildren<T>(child));
                }
            }
            return result;
        }

    }
}
