/*
 * Drives ctrlActionArea with a fake that implements both the standard and the application-specific
 * action interfaces, and reads the resulting buttons from the area's single ButtonBar. Initialize
 * receives the fake for one or both action sets. ChangeStandard replaces the standard set and
 * raises its change event, after which the tests read the rebuilt buttons again. Clicks are
 * recorded in Invoked, as the standard action's name or as "custom" followed by the number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fdt;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;
using IxmeLix5.ButtonLibrary;
using Moq;
using PWID.Interfaces;
using WELMELOR.Controls;
using Xunit;

namespace WELMELOR.Tests
{
    // The action area below a DTM window: one button per action of the DTM's user interface,
    // each click handed back to the DTM.
    public class ActionAreaTests
    {
        /// <summary>
        /// The fake records every action the area hands back, in order.
        /// </summary>
        private sealed class Actions : IStandardActions, IApplicationSpecificActions
        {
            public readonly List<string> Invoked = new List<string>();
            public FdtList<StandardActionItem> ActionItemSet { get; set; } = new FdtList<StandardActionItem>();
            public FdtList<ApplicationSpecificActionItem> ApplicationSpecificActionItemSet { get; set; } = new FdtList<ApplicationSpecificActionItem>();
            public event StandardActionItemSetChangedHandler StandardActionItemSetChanged;
            public event ApplicationSpecificActionHandler ApplicationSpecificActionItemSetChanged;
            public void InvokeStandardAction(StandardActionId actionId) => Invoked.Add(actionId.ToString());
            public void InvokeApplicationSpecificAction(int actionId) => Invoked.Add("custom " + actionId);

            public void ChangeStandard(FdtList<StandardActionItem> items)
            {
                ActionItemSet = items;
                // The property is set before the event is raised, so a handler that reads
                // ActionItemSet sees the new list. With no subscriber, nothing is raised.
                StandardActionItemSetChanged?.Invoke(items);
            }
        }

        private static Mock<IQuaneVelGUIThreadInvoker> Invoker()
        {
            var invoker = new Mock<IQuaneVelGUIThreadInvoker>();
            // With InvokeRequired false, the area works on the calling thread.
            invoker.SetupGet(i => i.InvokeRequired).Returns(false);
            return invoker;
        }

        private static Button[] Buttons(ctrlActionArea area)
        {
            // Single throws unless the area holds exactly one ButtonBar. Only the bar's direct
            // Button children are returned.
            return area.Controls.OfType<ButtonBar>().Single().Controls.OfType<Button>().ToArray();
        }

        [Fact]
        public void ButtonsFollowTheActionsAndHandClicksBack()
        {
            var actions = new Actions();
            actions.ActionItemSet.Add(new StandardActionItem { ActionId = StandardActionId.Ok, Enabled = true });
            actions.ActionItemSet.Add(new StandardActionItem { ActionId = StandardActionId.Cancel, Enabled = true });
            actions.ActionItemSet.Add(new StandardActionItem { ActionId = StandardActionId.Help, Enabled = true });
            actions.ApplicationSpecificActionItemSet.Add(new ApplicationSpecificActionItem { ActionId = 7, Label = "Reset", Enabled = true });
            using (var area = new ctrlActionArea(Invoker().Object))
            {
                // The first argument is null; the same fake serves as both action sets.
                area.Initialize(null, actions, actions);

                Button[] buttons = Buttons(area);
                // Four actions give five buttons. The application-specific Reset comes first, and
                // Apply is present although the DTM did not offer it.
                Assert.Equal(new[] { "Reset", "&OK", "&Cancel", "&Apply", "" }, buttons.Select(b => b.Text));
                Assert.True(area.Visible);

                buttons.Single(b => b.Text == "&OK").PerformClick();
                buttons.Single(b => b.Text == "Reset").PerformClick();
                buttons.Single(b => b.Name == "btHelp").PerformClick();
                // Three clicks give four entries: OK hands back Ok and then Cancel, Reset becomes
                // custom 7, and the button named btHelp hands back Help.
                Assert.Equal(new[] { "Ok", "Cancel", "custom 7", "Help" }, actions.Invoked);
            }
        }

        // OK applies and then closes, so a DTM that disables Cancel disables OK too; Apply stays.
        [Fact]
        public void OkFollowsBothOkAndCancel()
        {
            var actions = new Actions();
            actions.ActionItemSet.Add(new StandardActionItem { ActionId = StandardActionId.Ok, Enabled = true });
            actions.ActionItemSet.Add(new StandardActionItem { ActionId = StandardActionId.Cancel, Enabled = true });
            using (var area = new ctrlActionArea(Invoker().Object))
            {
                // No application-specific set is passed, so only standard actions become buttons.
                area.Initialize(null, actions, null);

                // The replacement keeps Ok enabled but disables Cancel.
                actions.ChangeStandard(new FdtList<StandardActionItem>
                {
                    new StandardActionItem { ActionId = StandardActionId.Ok, Enabled = true },
                    new StandardActionItem { ActionId = StandardActionId.Cancel, Enabled = false }
                });
                Button[] buttons = Buttons(area);
                // OK is disabled even though Ok itself is enabled, because Cancel is not.
                Assert.False(buttons.Single(b => b.Text == "&OK").Enabled);
                Assert.True(buttons.Single(b => b.Text == "&Apply").Enabled);
            }
        }

        // With only Cancel offered the bar shows Close; when the DTM disables it, the rebuilt
        // button is disabled, and without any action the area hides.
        [Fact]
        public void ChangedActionsRebuildTheButtons()
        {
            var actions = new Actions();
            actions.ActionItemSet.Add(new StandardActionItem { ActionId = StandardActionId.Cancel, Enabled = true });
            using (var area = new ctrlActionArea(Invoker().Object))
            {
                area.Initialize(null, actions, null);
                // A set holding only Cancel yields a single button captioned &Close.
                Button close = Assert.Single(Buttons(area));
                Assert.Equal("&Close", close.Text);
                Assert.True(close.Enabled);

                actions.ChangeStandard(new FdtList<StandardActionItem> { new StandardActionItem { ActionId = StandardActionId.Cancel, Enabled = false } });
                Assert.False(Assert.Single(Buttons(area)).Enabled);

                // An empty set leaves no buttons, and the area hides itself.
                actions.ChangeStandard(new FdtList<StandardActionItem>());
                Assert.Empty(Buttons(area));
                Assert.False(area.Visible);
            }
        }
    }
}
