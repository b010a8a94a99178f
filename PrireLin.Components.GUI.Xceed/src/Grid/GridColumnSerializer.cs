/*
 * Saves a grid's column layout as a small XML string and restores it later. Saving writes one
 * column element per grid column with its field name, width, visibility, visible index and sort
 * direction. Restoring parses those elements into ColumnData entries. When their count differs
 * from the grid's column count, an entry is added for each grid column that has no saved entry,
 * placed next to its nearest neighbour on the left, and the saved indexes after it are shifted up.
 * All entries are then applied inside a BeginInit/EndInit pair.
 */
using System.Text;
using Xceed.Grid;
using System.Collections.Generic;
using System.Xml;

namespace PrireLin.Components.GUI.Xceed.Grid
{
    public sealed class GridColumnSerializer
    {
        private GridColumnSerializer() { }

        public static string GetGridColumnsLayoutXml(GridControl grid)
        {
            StringBuilder builder = new StringBuilder();
            // Elements are separated by a carriage return; the reader in SetGridColumnsLayoutXml
            // skips this whitespace.
            builder.Append("<grid>\r");

            string sort;
            // Any sort direction other than Ascending or Descending is written as None, the same
            // word the reader maps back to None.
            foreach (Column column in grid.Columns)
            {
                if (column.SortDirection == SortDirection.Ascending)
                {
                    sort = "Ascending";
                }
                else if (column.SortDirection == SortDirection.Descending)
                {
                    sort = "Descending";
                }
                else
                {
                    sort = "None";
                }

                // Visible is written by bool formatting as True or False, which bool.Parse reads
                // back.
                builder.AppendFormat("<column name='{0}' width='{1}' visible='{2}' visibleIndex='{3}' sort='{4}' />",
                    column.FieldName, column.Width, column.Visible, column.VisibleIndex, sort);

                builder.Append("\r");
            }

            builder.Append("</grid>");

            return builder.ToString();
        }

        /// <summary>
        /// Each column element must carry visible, width and visibleIndex attributes that parse; a
        /// missing or malformed one makes Parse throw before any column is changed.
        /// </summary>
        public static void SetGridColumnsLayoutXml(GridControl grid, string xmlFragment)
        {
            List<ColumnData> list = new List<ColumnData>();
            // Parsing with XmlNodeType.Element lets the string be read as a fragment, and with a
            // null resolver no external resources are resolved.
            XmlTextReader xmlReader = new XmlTextReader(xmlFragment, XmlNodeType.Element, null);
            xmlReader.XmlResolver = null;
            ColumnData data;

            while (xmlReader.Read())
            {
                // Only elements named column are read; the grid root element is passed over.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "column")
                {
                    data = new ColumnData();
                    data.Name = xmlReader.GetAttribute("name");
                    data.Visible = bool.Parse(xmlReader.GetAttribute("visible"));
                    data.Width = int.Parse(xmlReader.GetAttribute("width"));
                    data.VisibleIndex = int.Parse(xmlReader.GetAttribute("visibleIndex"));

                    // A missing or unrecognised sort value gives SortDirection.None.
                    if (xmlReader.GetAttribute("sort") == "Ascending")
                    {
                        data.SortDirection = SortDirection.Ascending;
                    }
                    else if (xmlReader.GetAttribute("sort") == "Descending")
                    {
                        data.SortDirection = SortDirection.Descending;
                    }
                    else
                    {
                        data.SortDirection = SortDirection.None;
                    }

                    list.Add(data);
                }
            }

            // Close the XmlTextReader
            xmlReader.Close();            
            // Equal counts skip the merge, so the saved entries are applied as they stand.
            if (list.Count != grid.Columns.Count)
            {
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    // The column stays non-null only when no saved entry has its field name, which
                    // marks it as new.
                    Column findedColumn = grid.Columns[i];
                    foreach (ColumnData columnData in list)
                    {
                        if (columnData.Name == grid.Columns[i].FieldName)
                        {
                            findedColumn = null;
                            break;
                        }
                    }

                    //Finded new columns that doesn't exists in the configuration
                    if (findedColumn != null)
                    {
                        // Searches by the grid's current visible indexes. For a new column at 3
                        // with others at 0, 1 and 2, the column at 2 wins with distance 1.
                        int minDistance = System.Int32.MaxValue;
                        Column nearestColumn = null;
                        //Find the nearest column on the left
                        for (int j = 0; j < grid.Columns.Count; j++)
                        {
                            if(grid.Columns[j].VisibleIndex < findedColumn.VisibleIndex)
                            {
                                int distance = findedColumn.VisibleIndex - grid.Columns[j].VisibleIndex;

                                if (distance < minDistance)
                                {
                                    minDistance = distance;
                                    nearestColumn = grid.Columns[j];
                                }
                            }
                        }

                        // there isn't any column visible on the left so set the visible index of the new column to 0
                        int insertVisibleIndex;                        
                        // With nothing on the left the new column goes first.
                        if (nearestColumn == null)
                        {
                            insertVisibleIndex = 0;
                        }
                        else
                        {
                            insertVisibleIndex = -1;
                            foreach (ColumnData columnData in list)
                            {
                                if (columnData.Name == nearestColumn.FieldName)
                                {
                                    // Insert right after the neighbour's saved position: a
                                    // neighbour saved at 5 gives 6.
                                    insertVisibleIndex = columnData.VisibleIndex + 1;
                                    break;
                                }
                            }

                            // the nearest column doesn't exist so take the next 'real' visible index
                            if (insertVisibleIndex < 0)
                            {
                                // With no saved entry for the neighbour, this takes the first list
                                // entry's index plus one, since any index is at least 0. A first
                                // entry at 4 gives 5.
                                insertVisibleIndex = 0;
                                foreach (ColumnData columnData in list)
                                {
                                    if (columnData.VisibleIndex >= insertVisibleIndex)
                                    {
                                        insertVisibleIndex = columnData.VisibleIndex + 1;
                                        break;
                                    }
                                }
                            }                            
                        }

                        //Increment in 1 all the visible indexes greatter than the insert visible index
                        foreach (ColumnData columnData in list)
                        {
                            // Shifts every entry at or past the insert point up one: inserting at
                            // 2 moves entries at 2 and 3 to 3 and 4.
                            if (columnData.VisibleIndex >= insertVisibleIndex)
                            {
                                columnData.VisibleIndex++;
                            }
                        }

                        // The new entry takes the grid's current values. Because it joins the
                        // list, later new columns can use it as their left neighbour.
                        list.Add(new ColumnData() { 
                            Name = findedColumn.FieldName,
                            VisibleIndex = insertVisibleIndex,
                            Visible = findedColumn.Visible,
                            Width = findedColumn.Width,
                            SortDirection = findedColumn.SortDirection
                        });
                    }
                }
            }

            // Changes are grouped between BeginInit and EndInit; an entry whose name lookup gives
            // null is skipped.
            grid.BeginInit();
            foreach (ColumnData columnData in list)
            {
                Column column = grid.Columns[columnData.Name];
                if (column != null)
                {
                    column.Visible = columnData.Visible;
                    column.Width = columnData.Width;
                    column.VisibleIndex = columnData.VisibleIndex;
                    column.SortDirection = columnData.SortDirection;                    
                }
            }            
            grid.EndInit();
        }

        /// <summary>
        /// A class rather than a struct, so the shift loop can increment VisibleIndex on list items
        /// inside foreach.
        /// </summary>
        private class ColumnData
        {
            public string Name;
            public bool Visible;
            public int Width;
            public int VisibleIndex;
            public SortDirection SortDirection;
        }
    }
}
