/*
 * Shows a bar of buttons for two action providers: application-specific actions on the left, then
 * the standard Ok, Cancel, Apply, Close and Help buttons. Initialize swaps the providers and moves
 * event subscriptions to them, then calls UpdateOrCreateButtons. That method compares the
 * providers' current action ids with the ids recorded at the last CreateButtons; if they differ it
 * rebuilds every button, otherwise it only refreshes the Enabled states. Provider change events
 * lead to the same method, and entry points called off the GUI thread re-invoke themselves through
 * the invoker. A click is mapped back to a provider call through the button's Tag: an Int32 action
 * id for custom buttons, or a StandardButtonType for standard ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;
using Fdt;
using IxmeLix5;
using IxmeLix5.ButtonLibrary;
using PWID.Interfaces;

namespace WELMELOR.Controls
{
	public partial class ctrlActionArea : UserControl
	{
		#region Constants
		/// <summary>
		/// Layout sizes in pixels, used both to precompute the bar width and to place each control;
		/// 22 + 8 also equals the 30 reserved for the square help button.
		/// </summary>
		private const Int32 CBUTTONHEIGHT = 22;
		private const Int32 CBUTTONWIDTH = 100;
		private const Int32 CBUTTONDISTANCE = 8;
		private const Int32 CBUTTONSEPARATIONSPACEWIDTH = 30;
		#endregion

		#region Fields
		/// <summary>
		/// Either provider may be null; while one is held, this control is subscribed to its change
		/// event, and Dispose unsubscribes and drops both.
		/// </summary>
		private IStandardActions m_StandardActions;
		private IApplicationSpecificActions m_CustomActions;
		/// <summary>
		/// Used to marshal Initialize and the provider change events onto the GUI thread.
		/// </summary>
		private IQuaneVelGUIThreadInvoker m_GUIThreadInvoker;

		/// <summary>
		/// Defaults until SetLanguage replaces them; the ampersand marks the WinForms mnemonic key.
		/// </summary>
		private String m_OkStr = "&OK";
		private String m_CancelStr = "&Cancel";
		private String m_ApplyStr = "&Apply";
		private String m_CloseStr = "&Close";

		/// <summary>
		/// Set while a standard action is being invoked, so a re-entrant click arriving before the
		/// invocation returns is ignored.
		/// </summary>
		private Boolean m_ActionActive;

		/// <summary>
		/// Action ids as of the last CreateButtons; UpdateOrCreateButtons compares the providers
		/// against these to decide between rebuilding and a state refresh. Both start empty, so the
		/// first Initialize that has actions builds the buttons.
		/// </summary>
		private List<Int32> m_ActiveCustomActionList;
		private List<Fdt.Dtm.Functions.StandardActionId> m_ActiveStandardActionList;
		#endregion

		#region Constructors
		public ctrlActionArea(IQuaneVelGUIThreadInvoker guithreadinvoker)
		{
			this.InitializeComponent();
			this.m_GUIThreadInvoker = guithreadinvoker;
			this.m_ActiveCustomActionList = new List<Int32>();
			this.m_ActiveStandardActionList = new List<StandardActionId>();
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Initialize the action area with lists of standard and custom actions
		/// </summary>
		/// <param name="language">Currently used language</param>
		/// <param name="standardActions">List of standard actions, or null if none are supported</param>
		/// <param name="customActions">List of application specific actions, or null if none are supported</param>
		public void Initialize(clsLanguage language, IStandardActions standardActions, IApplicationSpecificActions customActions)
		{
			// If the call is made from a non GUI thread, re-invoke on GUI thread
			if(this.m_GUIThreadInvoker.InvokeRequired)
			{
				// Returns right after re-invoking, so the remaining steps only run on the GUI
				// thread.
				this.m_GUIThreadInvoker.Invoke((Action)((() => { this.Initialize(language, standardActions, customActions); })));
				return;
			}

			// A null language keeps the current button texts.
			if(language != null)
			{
				this.SetLanguage(language);
			}

			// Unsubscribing before the fields are replaced detaches the handlers from the old
			// providers; it also prevents double subscription when the same providers are passed
			// again.
			this.UnregisterEvents();
			this.m_StandardActions = standardActions;
			this.m_CustomActions = customActions;
			this.RegisterEvents();
			this.UpdateOrCreateButtons();
		}

		/// <summary>
		/// Updates the texts of button
		/// </summary>
		/// <param name="language">Currently used language</param>
		public void SetLanguage(clsLanguage language)
		{
			// Each text is looked up by this control's Name and a button key, and the third
			// argument is used when no translation exists.
			String name = this.Name;
			this.m_OkStr = language.GetString(name, "btOk", "&OK");
			this.m_CancelStr = language.GetString(name, "btCancel", "&Abbruch");
			this.m_ApplyStr = language.GetString(name, "btApply", "&Übernehmen");
			this.m_CloseStr = language.GetString(name, "btClose", "&Close");

			// Only buttons tagged with a StandardButtonType are relabelled, so custom buttons keep
			// their provider labels and Help, which has no case here, keeps its image only.
			foreach(Control childControl in this.buttonBar.Controls)
			{
				if(childControl.Tag is StandardButtonType)
				{
					switch((StandardButtonType)childControl.Tag)
					{
						case StandardButtonType.Ok:
							childControl.Text = this.m_OkStr;
							break;
						case StandardButtonType.Apply:
							childControl.Text = this.m_ApplyStr;
							break;
						case StandardButtonType.Cancel:
							childControl.Text = this.m_CancelStr;
							break;
						case StandardButtonType.Close:
							childControl.Text = this.m_CloseStr;
							break;
					}
				}
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Multiset comparison, so order is ignored but duplicates count. It counts the items of
		/// list1, decrements for each item of list2, returns false at the first item of list2 not
		/// in list1, then requires every count to be zero. Example: {1,2,2} vs {2,1,2} gives 1:0
		/// and 2:0, so true; {1,2} vs {1,1} gives 1:-1 and 2:1, so false.
		/// </summary>
		private static Boolean ScrambledEquals<T>(IEnumerable<T> list1, IEnumerable<T> list2)
		{
			Dictionary<T, Int32> dictionary = new Dictionary<T, Int32>();

			foreach(T item in list1)
			{
				if(dictionary.ContainsKey(item))
				{
					dictionary[item]++;
				}
				else
				{
					dictionary.Add(item, 1);
				}
			}

			foreach(T item in list2)
			{
				if(dictionary.ContainsKey(item))
				{
					dictionary[item]--;
				}
				else
				{
					return false;
				}
			}

			return dictionary.Values.All(c => c == 0);
		}

		/// <summary>
		/// Check if action items match list of visible buttons
		/// If list are matching, the action item configuration is updated on the controls
		/// otherwise the controls are recreated.
		/// </summary>
		private void UpdateOrCreateButtons()
		{
			// Declared outside the check because the same list is reused below to refresh the
			// custom button states.
			FdtList<ApplicationSpecificActionItem> applicationSpecificActions = null;
			Boolean recreate = false;

			// Check if there have been changed to the custom actions
			if(this.m_ActiveCustomActionList != null)
			{
				if (this.m_CustomActions != null)
				{
					applicationSpecificActions = this.m_CustomActions.ApplicationSpecificActionItemSet;
				}

				// Check if there any actions
				if (applicationSpecificActions == null || applicationSpecificActions.Count == 0)
				{
					// With no custom actions now, a rebuild is needed only if custom buttons were
					// created last time.
					recreate = this.m_ActiveCustomActionList.Count > 0;
				}
				// Check if there have been added/removed items
				else 
				{
					List<Int32> actionIdList = new List<Int32>();
					foreach (ApplicationSpecificActionItem actionItem in applicationSpecificActions)
					{
						actionIdList.Add(actionItem.ActionId);
					}

					// Because order is ignored, a provider that only reorders its actions does not
					// cause a rebuild, and the buttons keep their old order.
					recreate = !ScrambledEquals<Int32>(this.m_ActiveCustomActionList, actionIdList);
				}
			}

			// Check if there have been changed to the standard actions
			if (recreate == false && this.m_ActiveStandardActionList != null)
			{
				// Runs only if the custom check found no change; an empty standard list is treated
				// like null.
				FdtList<StandardActionItem> standardActions = null;
				if (this.m_StandardActions != null)
				{
					standardActions = this.m_StandardActions.ActionItemSet;
					// Check if there any actions
					if (standardActions != null && standardActions.Count == 0)
					{
						standardActions = null;
					}
				}

				// Check if there any actions
				if (standardActions == null)
				{
					recreate = this.m_ActiveStandardActionList.Count > 0;
				}
				// Check if there have been added/removed items
				else 
				{
					List<StandardActionId> actionIdList = new List<StandardActionId>();
					foreach (StandardActionItem actionItem in standardActions)
					{
						actionIdList.Add(actionItem.ActionId);
					}

					recreate = !ScrambledEquals<StandardActionId>(this.m_ActiveStandardActionList, actionIdList);
				}
			}

			// A rebuild sets every Enabled state from the providers itself, so the refresh passes
			// below are skipped.
			if (recreate)
			{
				this.CreateButtons();
				return;
			}

			// Update the custom actions button states
			if (applicationSpecificActions != null && this.buttonBar != null)
			{
				// For each custom action, the first button whose Int32 tag matches its id takes
				// the action's Enabled state.
				foreach (ApplicationSpecificActionItem actionItem in applicationSpecificActions)
				{
					for (Int32 controlNr = 0; controlNr < this.buttonBar.Controls.Count; ++controlNr)
					{
						if (this.buttonBar.Controls[controlNr] is Button)
						{
							Button actionButton = (Button) this.buttonBar.Controls[controlNr];
							if (actionButton.Tag is Int32 && (Int32) actionButton.Tag == actionItem.ActionId)
							{
								actionButton.Enabled = actionItem.Enabled;
								break;
							}
						}
					}
				}
			}

			// Update the standard actions button states
			{
				// Reads the standard list again, since the check above may have been skipped.
				FdtList<StandardActionItem> standardActions = null;
				if(this.m_StandardActions != null)
				{
					standardActions = this.m_StandardActions.ActionItemSet;
					// Check if there any actions
					if (standardActions != null && standardActions.Count == 0)
					{
						standardActions = null;
					}
				}
				if (standardActions != null && this.buttonBar != null)
				{
					foreach (StandardActionItem actionItem in standardActions)
					{
						List<StandardButtonType> buttonTypeList = new List<StandardButtonType>();

						// Cancel drives both the Close and Cancel buttons and Ok drives both Apply
						// and Ok, matching how CreateButtons picks them; other ids match no
						// button.
						switch(actionItem.ActionId)
						{
							case StandardActionId.Help:
								buttonTypeList.Add(StandardButtonType.Help);
								break;
							case StandardActionId.Cancel:
								buttonTypeList.Add(StandardButtonType.Close);
								buttonTypeList.Add(StandardButtonType.Cancel);
								break;
							case StandardActionId.Ok:
								buttonTypeList.Add(StandardButtonType.Apply);
								buttonTypeList.Add(StandardButtonType.Ok);
								break;
						}

						for (Int32 controlNr = 0; controlNr < this.buttonBar.Controls.Count; ++controlNr)
						{
							if (this.buttonBar.Controls[controlNr] is Button)
							{
								Button actionButton = (Button) this.buttonBar.Controls[controlNr];
								if (actionButton.Tag is StandardButtonType && buttonTypeList.Contains((StandardButtonType) actionButton.Tag))
								{
									 // The Ok button performs both Ok and Cancel when clicked, so
									 // it is enabled only if every Ok and Cancel item is enabled.
									 // Example: Ok enabled and Cancel disabled leaves Apply
									 // enabled and both Ok and Cancel disabled.
									 actionButton.Enabled = (StandardButtonType) actionButton.Tag == StandardButtonType.Ok
										? standardActions.Cast<StandardActionItem>().Where(a => a.ActionId == StandardActionId.Ok || a.ActionId == StandardActionId.Cancel).All(a => a.Enabled)
										: actionItem.Enabled;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the bar from scratch: it first totals the needed width, then removes and
		/// disposes the old children and places new buttons left to right, starting 8 px from the
		/// left.
		/// </summary>
		private void CreateButtons()
		{
			Int32 controlWidth = 0;
			Int32 left = 0;
			Int32 standardButtonCount = 0;
			Boolean showHelpButton = false;
			Boolean showCancelButton = false;
			Boolean showApplyButton = false;
			Boolean showCloseButton = false;
			Boolean showOkButton = false;
			StandardActionItem okStandardAction = null;
			StandardActionItem cancelStandardAction = null;
			Int32 tabIndex = 1;
			FdtList<ApplicationSpecificActionItem> applicationSpecificActions = null;

			// Standard ids are recorded during the scan below, and custom ids only as their
			// buttons are placed.
			this.m_ActiveCustomActionList.Clear();
			this.m_ActiveStandardActionList.Clear();

			// Get buttonwidth
			if (this.m_CustomActions != null)
			{
				applicationSpecificActions = this.m_CustomActions.ApplicationSpecificActionItemSet;
			}

			if (applicationSpecificActions != null)
			{
				foreach (ApplicationSpecificActionItem actionItem in applicationSpecificActions)
				{
					// Each custom button takes 108 px, plus one 30 px separator if there is at
					// least one; two actions give 2 * 108 + 30 = 246.
					controlWidth += CBUTTONWIDTH + CBUTTONDISTANCE;
				}
				if (controlWidth > 0)
				{
					controlWidth += CBUTTONSEPARATIONSPACEWIDTH;
				}
			}

			FdtList<StandardActionItem> standardActions = null;
			if(this.m_StandardActions != null)
			{
				standardActions = this.m_StandardActions.ActionItemSet;
				// Check if there any actions
				if (standardActions != null && standardActions.Count == 0)
				{
					standardActions = null;
				}
			}
			if (standardActions != null)
			{
				foreach (StandardActionItem actionItem in standardActions)
				{
					this.m_ActiveStandardActionList.Add(actionItem.ActionId);

					// Cancel alone yields a Close button and Ok alone an Apply button; when both
					// are present, Close is replaced by Ok and Cancel, and Apply stays.
					switch(actionItem.ActionId)
					{
						case StandardActionId.Help:
							showHelpButton = true;
							break;
						case StandardActionId.Cancel:
							standardButtonCount++;
							showCloseButton = true;
							cancelStandardAction = actionItem;
							break;
						case StandardActionId.Ok:
							standardButtonCount++;
							showApplyButton = true;
							okStandardAction = actionItem;
							break;
					}
				}

				//  Show a maximum of 4 buttons
				controlWidth += (standardButtonCount * (CBUTTONWIDTH + CBUTTONDISTANCE));
				if (showCloseButton && showApplyButton)
				{
					showCloseButton = false;
					showOkButton = true;
					showCancelButton = true;
					controlWidth += (CBUTTONWIDTH + CBUTTONDISTANCE);
				}

				if (showHelpButton)
				{
					controlWidth += CBUTTONSEPARATIONSPACEWIDTH;
				}
			}

			if (this.buttonBar != null)
			{
				this.SuspendLayout();
				this.buttonBar.SuspendLayout();

				// Remove buttons from buttonbar
				while (this.buttonBar.Controls.Count > 0)
				{
					// Each child is removed before being disposed, so the loop always takes index
					// 0 until the bar is empty.
					Control toremove = this.buttonBar.Controls[0];
					this.buttonBar.Controls.Remove(toremove);
					toremove.Dispose();
					toremove = null;
				}

				this.buttonBar.Controls.Clear();
				// Passes the width computed above to the bar before any buttons are added.
				this.buttonBar.SetDefaultWidth(controlWidth);

				// create application specific commandbuttons:
				left = CBUTTONDISTANCE;
				if (applicationSpecificActions != null)
				{
					foreach (ApplicationSpecificActionItem actionItem in applicationSpecificActions)
					{
						Button actionButton = this.CreateButton(left, false, tabIndex++);
						this.m_ActiveCustomActionList.Add(actionItem.ActionId);
						left += (CBUTTONWIDTH+ CBUTTONDISTANCE);

						this.SetButton(actionButton, actionItem.Label, actionItem.Enabled, actionItem.ActionId);

						this.buttonBar.Controls.Add(actionButton);
					}

					// The separator follows the last custom button and is registered with
					// SetFixedControl.
					Control separator = this.CreateSeparator(left);
					this.buttonBar.Controls.Add(separator);
					this.buttonBar.SetFixedControl(separator, true);
					left += CBUTTONSEPARATIONSPACEWIDTH;
				}

				// Create standard command buttons:
				if (showOkButton)
				{
					Button standardButton = this.CreateButton(left, true, tabIndex++);
					left += (CBUTTONWIDTH + CBUTTONDISTANCE);
					// okStandardAction and cancelStandardAction are both set here, because
					// showOkButton is only true when both items exist; Ok needs both enabled for
					// the same reason as in UpdateOrCreateButtons.
					this.SetButton(standardButton, this.m_OkStr, okStandardAction.Enabled && cancelStandardAction.Enabled, StandardButtonType.Ok);
					this.buttonBar.Controls.Add(standardButton);
				}
				if (showCancelButton)
				{
					Button standardButton = this.CreateButton(left, true, tabIndex++);
					left += (CBUTTONWIDTH + CBUTTONDISTANCE);
					this.SetButton(standardButton, this.m_CancelStr, cancelStandardAction.Enabled, StandardButtonType.Cancel);
					this.buttonBar.Controls.Add(standardButton);
				}
				if (showApplyButton)
				{
					Button standardButton = this.CreateButton(left, true, tabIndex++);
					left += (CBUTTONWIDTH + CBUTTONDISTANCE);
					this.SetButton(standardButton, this.m_ApplyStr, okStandardAction.Enabled, StandardButtonType.Apply);
					this.buttonBar.Controls.Add(standardButton);
				}
				if (showCloseButton)
				{
					Button standardButton = this.CreateButton(left, true, tabIndex++);
					left += (CBUTTONWIDTH + CBUTTONDISTANCE);
					this.SetButton(standardButton, this.m_CloseStr, cancelStandardAction.Enabled, StandardButtonType.Close);
					this.buttonBar.Controls.Add(standardButton);
				}

				// Create help button
				if (showHelpButton)
				{
					// The help button adds itself to the bar and positions itself against the
					// right edge, so the returned reference is not needed.
					this.CreateHelpButton(left, tabIndex++);
				}

				this.buttonBar.ResumeLayout(true);
				this.ResumeLayout(true);
				// The whole control hides when no action produced a button.
				this.Visible = this.buttonBar.Controls.Count > 0;
			}
		}

		/// <summary>
		/// The tag's type decides how clicks and later state refreshes treat the button.
		/// </summary>
		private void SetButton(Control button, String text, Boolean enabled, Object tag)
		{
			button.Text = text;
			button.Enabled = enabled;
			button.Tag = tag;
		}

		/// <summary>
		/// Register events
		/// </summary>
		private void RegisterEvents()
		{
			if(this.m_StandardActions != null)
			{
				this.m_StandardActions.StandardActionItemSetChanged += new StandardActionItemSetChangedHandler(this.StandardActions_StandardActionItemSetChanged);
			}

			if(this.m_CustomActions != null)
			{
				this.m_CustomActions.ApplicationSpecificActionItemSetChanged += new ApplicationSpecificActionHandler(this.CustomActions_ApplicationSpecificActionItemSetChanged);
			}
		}

		/// <summary>
		/// Unregister events
		/// </summary>
		private void UnregisterEvents()
		{
			if(this.m_StandardActions != null)
			{
				// Removal works with a new delegate because delegates compare equal when their
				// target and method match.
				this.m_StandardActions.StandardActionItemSetChanged -= new StandardActionItemSetChangedHandler(this.StandardActions_StandardActionItemSetChanged);
			}

			if(this.m_CustomActions != null)
			{
				this.m_CustomActions.ApplicationSpecificActionItemSetChanged -= new ApplicationSpecificActionHandler(this.CustomActions_ApplicationSpecificActionItemSetChanged);
			}
		}

		/// <summary>
		/// Builds the square Help button from the "Help" resource image, anchored to the right edge
		/// and centred vertically. For a 196x30 control: Left = 196 - 22 - 8 = 166, Top = (30 - 22)
		/// / 2 = 4. The finally block disposes the button only if setup throws before ownership
		/// passes to the bar.
		/// </summary>
		private Button CreateHelpButton(Int32 left, Int32 tabindex)
		{
			Button result = null;

			System.ComponentModel.ComponentResourceManager controlResourceManager 
				= new System.ComponentModel.ComponentResourceManager(typeof(ctrlActionArea));
			CommandButton button = new CommandButton();
			try
			{
				button.Anchor = AnchorStyles.Bottom;
				button.Cursor = Cursors.Hand;
				button.Image = (Image) (controlResourceManager.GetObject("Help"));
				button.Name = "btHelp";
				button.Size = new System.Drawing.Size(CBUTTONHEIGHT, CBUTTONHEIGHT);
				button.TabIndex = tabindex;
				button.TabStop = true;
				button.Top = (this.Height-button.Height)/2;
				button.Left = this.Width - button.Width - CBUTTONDISTANCE;
				button.Tag = StandardButtonType.Help;
				button.Click += new EventHandler(this.StandardButton_Click);
				this.buttonBar.Controls.Add(button);

				result = button;
				button = null;
			}
			finally
			{
				if(button != null)
				{
					button.Dispose();
				}
			}

			return result;
		}

		/// <summary>
		/// Creates a 100x22 button at the given left, centred vertically ((30 - 22) / 2 = 4 at the
		/// default height), and wires the standard or custom click handler. The caller adds it to
		/// the bar; the finally block disposes it only if setup throws.
		/// </summary>
		private Button CreateButton(Int32 left, Boolean isStandardButton, Int32 tabindex)
		{
			Button result = null;

			CommandButton button = new CommandButton();
			try
			{
				button.Anchor = AnchorStyles.Bottom;
				button.Size = new System.Drawing.Size(CBUTTONWIDTH, CBUTTONHEIGHT);
				button.Left = left;
				button.Top = (this.Height-button.Height)/2;
				if(isStandardButton)
				{
					button.Click += new EventHandler(this.StandardButton_Click);
				}
				else
				{
					button.Click += new EventHandler(this.CustomButton_Click);
				}
				button.TabIndex = tabindex;
				button.TabStop = true;

				result = button;
				button = null;
			}
			finally
			{
				if(button != null)
				{
					button.Dispose();
				}
			}

			return result;
		}

		/// <summary>
		/// An empty, borderless label that only occupies the 30 px gap between the custom and
		/// standard buttons.
		/// </summary>
		private Control CreateSeparator(Int32 left)
		{
			Control result = null;
			System.Windows.Forms.Label label = new System.Windows.Forms.Label();
			try
			{
				label.Anchor = AnchorStyles.Bottom;
				label.Size = new System.Drawing.Size(CBUTTONSEPARATIONSPACEWIDTH, CBUTTONHEIGHT);
				label.Left = left;
				label.BorderStyle = BorderStyle.None;
				label.Text = "";
				result = label;

				label = null;
			}
			finally
			{
				if(label != null)
				{
					label.Dispose();
				}
			}

			return result;
		}
		#endregion

		#region Event-Handlers
		/// <summary>
		/// Handler for CustomActionItemSetChanged
		/// </summary>
		/// <param name="newActionItemSet">New list of custom actions</param>
		private void CustomActions_ApplicationSpecificActionItemSetChanged(FdtList<ApplicationSpecificActionItem> newActionItemSet)
		{
			try
			{
				PWDebug.TraceIn();

				// If the call is made from a non GUI thread, re-invoke on GUI thread
				if (this.m_GUIThreadInvoker.InvokeRequired)
				{
					// The argument is passed along unchanged but is not used;
					// UpdateOrCreateButtons reads the provider's current list again.
					this.m_GUIThreadInvoker.Invoke(new ApplicationSpecificActionHandler(this.CustomActions_ApplicationSpecificActionItemSetChanged), 
						new Object[]{ newActionItemSet });
				}
				else
				{
					this.UpdateOrCreateButtons();
				}

				PWDebug.TraceOut(null);
			}
			catch (Exception e)
			{
				// Exceptions are reported here and not passed back to the provider that raised the
				// event.
				PWDebug.ShowException(e);
			}
		}

		/// <summary>
		/// Handler for StandardActionItemSetChanged
		/// </summary>
		/// <param name="newActionItemSet">New list of standard actions</param>
		private void StandardActions_StandardActionItemSetChanged(FdtList<StandardActionItem> newActionItemSet)
		{
			try
			{
				PWDebug.TraceIn();

				// If the call is made from a non GUI thread, re-invoke on GUI thread
				if (this.m_GUIThreadInvoker.InvokeRequired)
				{
					// Same pattern as the custom handler: re-invoke on the GUI thread, then
					// re-read both providers.
					this.m_GUIThreadInvoker.Invoke(new StandardActionItemSetChangedHandler(this.StandardActions_StandardActionItemSetChanged), 
						new Object[]{ newActionItemSet });
				}
				else
				{
					this.UpdateOrCreateButtons();
				}

				PWDebug.TraceOut(null);
			}
			catch (Exception e)
			{
				PWDebug.ShowException(e);
			}
		}

		private void CustomButton_Click(object sender, EventArgs e)
		{
			try
			{
				PWDebug.TraceIn();

				if(this.m_CustomActions != null)
				{
					// The tag is the action id stored by SetButton in CreateButtons.
					Int32 buttonTag = (Int32) ((Button) sender).Tag;
					this.m_CustomActions.InvokeApplicationSpecificAction(buttonTag);
				}

				PWDebug.TraceOut(null);
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
		}

		private void StandardButton_Click(object sender, EventArgs e)
		{
			try
			{
				PWDebug.TraceIn();

				// Standard clicks are dropped while an earlier standard invocation is still in
				// progress.
				if (!this.m_ActionActive && this.m_StandardActions != null)
				{
					this.m_ActionActive = true;
					try
					{
						switch((StandardButtonType)((Button) sender).Tag)
						{
							case StandardButtonType.Apply:
								this.m_StandardActions.InvokeStandardAction(StandardActionId.Ok);
								break;
							// Ok performs the Ok action and then the Cancel action; Apply performs
							// Ok only.
							case StandardButtonType.Ok:
								this.m_StandardActions.InvokeStandardAction(StandardActionId.Ok);
								this.m_StandardActions.InvokeStandardAction(StandardActionId.Cancel);
								break;
							case StandardButtonType.Cancel:
								this.m_StandardActions.InvokeStandardAction(StandardActionId.Cancel);
								break;
							case StandardButtonType.Close:
								this.m_StandardActions.InvokeStandardAction(StandardActionId.Cancel);
								break;
							case StandardButtonType.Help:
								this.m_StandardActions.InvokeStandardAction(StandardActionId.Help);
								break;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						// The flag is cleared even when an action throws, so later clicks still
						// work; the exception reaches the outer catch and is reported there.
						this.m_ActionActive = false;
					}
				}

				PWDebug.TraceOut(null);
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
		}
		#endregion

		#region Enumerations
		/// <summary>
		/// Kinds of standard button stored in each button's Tag; two kinds map onto each of the Ok
		/// and Cancel action ids.
		/// </summary>
		private enum StandardButtonType
		{
			Ok,
			Apply,
			Cancel,
			Close,
			Help
		}
		#endregion
	}
}
