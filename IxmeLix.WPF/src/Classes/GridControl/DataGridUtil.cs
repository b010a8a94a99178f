using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace IxmeLix.WPF.Classes.GridControl
{
    /// <summary>
    /// Helpers for the data grids: the attached column name that the code finds columns by, and
    /// lookups in the grid's visual tree.
    /// </summary>
    public static class DataGridUtil
    {
        /// <summary>
        /// A DataGridColumn has no Name of its own; this attached property gives it one (in XAML:
        /// DataGridUtil.Name="colVendor").
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("Name", typeof(string), typeof(DataGridUtil), new PropertyMetadata(""));

        public static string GetName(DependencyObject obj)
        {
            return (string)obj.GetValue(NameProperty);
        }

        public static void SetName(DependencyObject obj, string value)
        {
            obj.SetValue(NameProperty, value);
        }

        /// <summary>
        /// The row under the mouse of the event, or null when the event is not over a row.
        /// </summary>
        public static DataGridRow GetSelectedRow(DataGrid grid, MouseEventArgs e)
        {
            DependencyObject element = e.OriginalSource as DependencyObject;
            if (element == null)
            {
                IInputElement hit = grid.InputHitTest(e.GetPosition(grid));
                element = hit as DependencyObject;
            }

            while (element != null && !(element is DataGridRow))
            {
                if (element == grid)
                {
                    return null;
                }
                element = GetParent(element);
            }

            return element as DataGridRow;
        }

        /// <summary>
        /// The header that shows the column, or null while it is not generated.
        /// </summary>
        public static DataGridColumnHeader GetColumnHeaderFromColumn(DataGrid grid, DataGridColumn column)
        {
            return FindHeader(grid, column);
        }

        /// <summary>
        /// The first child of the given type and name below parent in the visual tree; a null or
        /// empty name takes the first child of that type.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childname) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T result = child as T;
                if (result != null)
                {
                    FrameworkElement fe = child as FrameworkElement;
                    if (string.IsNullOrEmpty(childname) || (fe != null && fe.Name == childname))
                    {
                        return result;
                    }
                }

                result = FindChild<T>(child, childname);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// The number of generated rows that lie inside the grid's visible area and whose item
        /// passes isvisible.
        /// </summary>
        public static int GetVisibleRows(DataGrid grid, Func<object, bool> isvisible)
        {
            int count = 0;
            Rect view = new Rect(0, 0, grid.ActualWidth, grid.ActualHeight);

            foreach (object item in grid.Items)
            {
                DataGridRow row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (row == null || !row.IsVisible || (isvisible != null && !isvisible(item)))
                {
                    continue;
                }

                Rect bounds = row.TransformToAncestor(grid).TransformBounds(new Rect(0, 0, row.ActualWidth, row.ActualHeight));
                if (view.IntersectsWith(bounds))
                {
                    count++;
                }
            }

            return count;
        }

        private static DataGridColumnHeader FindHeader(DependencyObject parent, DataGridColumn column)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                DataGridColumnHeader header = child as DataGridColumnHeader;
                if (header != null && header.Column == column)
                {
                    return header;
                }

                header = FindHeader(child, column);
                if (header != null)
                {
                    return header;
                }
            }

            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(element);
            }

            return LogicalTreeHelper.GetParent(element);
        }
    }
}
