using System.Windows.Forms;

using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
    /// <summary>
    /// Event handler for WizardPageControl events
    /// </summary>
    public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs e);
    /// <summary>
    /// Event handler for ActionPageSwitchPage events
    /// </summary>
    public delegate void ActionPageSwitchEventHandler(object sender, ActionPageSwitchEventArgs e);
    /// <summary>
    /// Event handler for ExtActionPageSwitchPage events
    /// </summary>
    public delegate void ExtActionPageSwitchEventHandler(object sender, ExtActionPageSwitchEventArgs e);
    /// <summary>
    /// Event handler for SwitchCommandExecutionFinishedPage events
    /// </summary>
    public delegate void SwitchCommandExecutionFinishedEventHandler(object sender, SwitchCommandExecutionFinishedEventArgs e);
    /// <summary>
    /// Event handler for PageSwitchPage events
    /// </summary>
    public delegate void PageSwitchEventHandler(object sender, PageSwitchEventArgs e);


    /// <summary>
    /// Enumeration type used for CommandOnPage.CommandBehavior.
    /// Used to specify whether the command shall be executed, when the button is pressed, and when to switch to the target page.
    /// </summary>
    public enum CommandBehavior
    {
        /// <summary>
        /// Runs the command and switches to the target page right away.
        /// </summary>
        ExecuteAndSwitchImmediately,
        /// <summary>
        /// Runs the command and switches only after execution has finished.
        /// </summary>
        ExecuteAndSwitchWhenFinished,
        /// <summary>
        /// Switches pages without running the command.
        /// </summary>
        NoExecute
    }
    /// <summary>
    /// Enumeration type used for CommandOnPage.PageToShowWhenFinished and WizardPage.PageToShowOnFinish.
    /// Used to specify the target page.
    /// </summary>
    public enum PageSelection
    {
        /// <summary>
        /// The numeric values are explicit, so a stored or serialized selection keeps its meaning
        /// if members are reordered.
        /// </summary>
        None = 0,
        FirstPage = 1,
        LastPage = 2,
        NextPage = 3,
        PreviousPage = 4,
        /// <summary>
        /// The target page is given separately rather than derived from page order.
        /// </summary>
        SpecifiedPage = 5,
    }
    /// <summary>
    /// Enumeration type to define the action button's caption (ExtActionWizardPage)
    /// to switch to the next / previous / specified page or start properly.
    /// </summary>
    public enum ActionCaption
    {
        /// <summary>
        /// Carries an EnumEntryLabel with no resource, unlike the other captions.
        /// </summary>
        [EnumEntryLabel]
        None,
        /// <summary>
        /// Every caption resolves its text from resource key "WizardButton.&lt;name&gt;" in
        /// "GUIBase.Strings". The fourth argument is the default text and the last one is the
        /// translator note.
        /// </summary>
        [EnumEntryLabel("GUIBase.Strings", "WizardButton.Back",
        "3943c5f9-600b-47f4-8302-4768109b42a7", "< Back", "Text of the Back button")]
        Back,
        [EnumEntryLabel("GUIBase.Strings", "WizardButton.Next",
        "b1c15d99-87a8-41e2-9261-fda27481bd5c", "Next >", "Text of the Next button")]
        Next,
        [EnumEntryLabel("GUIBase.Strings", "WizardButton.Cancel",
        "0a191133-ffe4-4154-8ed5-7b3dfbf02ece", "Cancel", "Text of the Cancel button")]
        Cancel,
        [EnumEntryLabel("GUIBase.Strings", "WizardButton.Close",
        "74e31c16-7aa3-4ed8-bbb8-1664a227361d", "Close", "Text of the Close button")]
        Close,
        /// <summary>
        /// Start and Restart captions use the same layout, so a new caption needs a new unique id
        /// and its own key.
        /// </summary>
        [EnumEntryLabel("GUIBase.Strings", "WizardButton.Start",
        "c01ffa7f-5315-4720-8695-0393d8dfd463", "Start >", "Text of the Start button")]
        Start,
        [EnumEntryLabel("GUIBase.Strings", "WizardButton.Restart",
        "5da8cad3-bd22-423b-a31d-451873de76cf", "<< Restart", "Text of the Restart button")]
        Restart,
    }
}
