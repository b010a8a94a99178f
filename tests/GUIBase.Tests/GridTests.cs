/*
 * Two grid tests run on GridGui, a screen whose grid has one column bound to "Tag", shown and
 * activated through TestGuiHost with the tag "Pump 1". The first gives a new row a visibility
 * controller whose additional paths include a null entry, then checks that both subscriptions
 * answer and the row stays visible. The second removes a row and checks that its cell ignores a
 * later change of the column's data path. Both tests pump the message loop, because the data and
 * subscription services answer through it.
 */
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Grid;
using Xunit;

namespace GUIBase.Tests
{
    /// <summary>A DTM screen with a grid whose one column is bound to "Tag", managed by the GUI manager.</summary>
    public class GridGui : BaseForm
    {
        public readonly CodiaGrid Grid = new CodiaGrid { Dock = DockStyle.Fill };
        public readonly CodiaColumn TagColumn = new CodiaColumn("Tag", typeof(string)) { DataPath = new DataPath("Tag"), DataPathValid = true };

        public GridGui()
        {
            Grid.AddColumns(TagColumn);
            panelContent.Controls.Add(Grid);
            guiManager.SetManagedByGuiFramework(Grid, true);
        }
    }

    public class GridTests
    {
        [Fact]
        public void RowWithAnEmptyAdditionalPathIsShownWhenItsPathsHoldValues()
        {
            using (GuiHost<GridGui> host = TestGuiHost.Open<GridGui>("Pump 1"))
            {
                CodiaRow row = host.Gui.Grid.AddNewRow();
                row.EndEdit();
                int updates = 0;
                GridElementVisibilityController controller = new GridElementVisibilityController(row, false, false)
                {
                    DataPath = new DataPath("Tag"),
                    DataPathValid = true,
                    ConjunctionType = ConjunctionType.And,
                    AdditionalDataPaths = new DataPath[] { null, new DataPath("Tag") }
                };
                // Counts each CompareSubscriptionData event; the loop below waits until two of
                // them have arrived.
                controller.CompareSubscriptionData += delegate { updates++; };
                row.RowController = controller;

                // the tag's two subscriptions answer through the message loop
                for (int i = 0; i < 20 && updates < 2; i++)
                    GuiHost<GridGui>.Pump();
                // The loop pumps at most 20 times, each about 300 ms (60 DoEvents calls with 5 ms
                // sleeps), and stops early once both answers are in.
                Assert.Equal(2, updates);
                Assert.True(row.Visible);
            }
        }

        [Fact]
        public void CellOfARemovedRowNoLongerFollowsItsColumn()
        {
            using (GuiHost<GridGui> host = TestGuiHost.Open<GridGui>("Pump 1"))
            {
                CodiaRow row = host.Gui.Grid.AddNewRow();
                row.EndEdit();
                CodiaCell cell = row[host.Gui.TagColumn];
                // The row is removed before the handler is attached, so only changes made after
                // removal can set the flag.
                row.Remove();

                bool followed = false;
                cell.FullDataPathChanged += delegate { followed = true; };
                // A new column path would change the full path of every cell still in the grid;
                // the removed row's cell must not raise FullDataPathChanged.
                host.Gui.TagColumn.DataPath = new DataPath("Name");
                Assert.False(followed);
            }
        }
    }
}
