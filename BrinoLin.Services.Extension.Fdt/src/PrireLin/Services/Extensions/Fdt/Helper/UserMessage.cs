/*
 * Builds FDT user-message documents from dialog settings and reads the user's answer back from
 * such a document. CreateDocument turns the icon, button set and default button into attribute
 * strings of an FDTUserMessage element through the private mapping methods. GetResultMessage maps
 * the resultMessage attribute back onto InputDialogButton. Every default-button string that
 * getDefaultButton writes is one that GetResultMessage recognises.
 */
using System;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.UserInteraction.MessagingService;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
    public static class UserMessage
    {
        public static XmlDocument CreateDocument
        (
                 InputDialogIcon messageType,
                 InputDialogButtons messageButtons,
                 InputDialogButton defaultButton,
                 string title,
                 string description
        )
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "", ""));
            // Root and child elements are created in the user-message schema namespace, so they
            // share one default namespace.
            var root = xmlDoc.CreateElement("FDT", "x-schema:FDTUserMessageSchema.xml");
            xmlDoc.AppendChild(root);

            // Declares the fdt prefix for the FDT data types schema on the root; the TextLine
            // attribute below uses the same namespace URI.
            var attr = xmlDoc.CreateAttribute("xmlns:fdt");
            attr.Value = "x-schema:FDTDataTypesSchema.xml";
            root.Attributes.Append(attr);

            XmlElement fdtUserMessage = xmlDoc.CreateElement("FDTUserMessage", "x-schema:FDTUserMessageSchema.xml");
            root.AppendChild(fdtUserMessage);
            // An unsupported value for any of these three settings goes to DbC.Fail, and NoButton
            // as default throws ArgumentOutOfRangeException, before all attributes are set.
            fdtUserMessage.SetAttribute("messageType", getMessageType(messageType));
            fdtUserMessage.SetAttribute("messageButtons", getMessageButtons(messageButtons));
            fdtUserMessage.SetAttribute("messageDefault", getDefaultButton(defaultButton));
            fdtUserMessage.SetAttribute("title", title);
            
            // TextLine
            var textLine = xmlDoc.CreateElement("TextLine", "x-schema:FDTUserMessageSchema.xml");
            fdtUserMessage.AppendChild(textLine);
            // The description goes into a string attribute in the data types namespace rather than
            // into element text.
            textLine.SetAttribute("string", "x-schema:FDTDataTypesSchema.xml", description);
            return xmlDoc;
        }

        public static InputDialogButton GetResultMessage(FdtXmlDocument doc)
        {
            // The document must contain FDT/FDTUserMessage; if it does not, the element is null
            // and GetAttribute throws NullReferenceException.
            XmlElement fdtUserMessage = doc.SelectSingleNode("/default:FDT/default:FDTUserMessage") as XmlElement;
            // Both the explicit nobutton value and any unrecognised or missing resultMessage
            // return NoButton, so the caller cannot tell them apart; buttonNo maps to the separate
            // NoButton2.
            switch (fdtUserMessage.GetAttribute("resultMessage"))
            {
                case "nobutton":
                    return InputDialogButton.NoButton;
                case "buttonYes":
                    return InputDialogButton.YesButton;
                case "buttonRetry":
                    return InputDialogButton.RetryButton;
                case "buttonOk":
                    return InputDialogButton.OkButton;
                case "buttonNo":
                    return InputDialogButton.NoButton2;
                case "buttonIgnore":
                    return InputDialogButton.IgnoreButton;
                case "buttonCancel":
                    return InputDialogButton.CancelButton;
                case "buttonAbort":
                    return InputDialogButton.AbortButton;
                default:
                    return InputDialogButton.NoButton;
            }
        }

        /// <summary>
        /// Maps the dialog icon onto the messageType strings; Warning becomes messageExclamation
        /// and Error becomes messageStop.
        /// </summary>
        private static string getMessageType(InputDialogIcon icon)
        {
            switch (icon)
            {
                case InputDialogIcon.Information:
                    return "messageInformation";
                case InputDialogIcon.Warning:
                    return "messageExclamation";
                case InputDialogIcon.Error:
                    return "messageStop";
                case InputDialogIcon.Question:
                    return "messageQuestion";
                default:
                    // If DbC.Fail returns, the attribute is written as an empty string.
                    DbC.Fail(typeof(UserMessage), "Unsupported message type " + icon);
                    return "";
            }
        }
        /// <summary>
        /// Maps each supported button set onto its buttons attribute string; any other value
        /// reaches DbC.Fail.
        /// </summary>
        private static string getMessageButtons(InputDialogButtons buttons)
        {
            switch (buttons)
            {
                case InputDialogButtons.AbortRetryIgnore:
                    return "buttonsAbortRetryIgnore";
                case InputDialogButtons.Ok:
                    return "buttonsOk";
                case InputDialogButtons.OkCancel:
                    return "buttonsOkCancel";
                case InputDialogButtons.RetryCancel:
                    return "buttonsRetryCancel";
                case InputDialogButtons.YesNo:
                    return "buttonsYesNo";
                case InputDialogButtons.YesNoCancel:
                    return "buttonsYesNoCancel";
                default:
                    DbC.Fail(typeof(UserMessage), "Unsupported button combination: " + buttons);
                    return "";
            }
        }
        /// <summary>
        /// NoButton stands for no answer in GetResultMessage, so it is rejected as a default with
        /// an exception rather than DbC.Fail; NoButton2 is the real No button.
        /// </summary>
        private static string getDefaultButton(InputDialogButton button)
        {
            switch (button)
            {
                case InputDialogButton.NoButton:
                    throw new ArgumentOutOfRangeException("DefaultButton", "Default button cannot be specified as NoButton");
                case InputDialogButton.AbortButton:
                    return "buttonAbort";
                case InputDialogButton.OkButton:
                    return "buttonOk";
                case InputDialogButton.CancelButton:
                    return "buttonCancel";
                case InputDialogButton.RetryButton:
                    return "buttonRetry";
                case InputDialogButton.IgnoreButton:
                    return "buttonIgnore";
                case InputDialogButton.YesButton:
                    return "buttonYes";
                case InputDialogButton.NoButton2:
                    return "buttonNo";
                default:
                    DbC.Fail(typeof(UserMessage), "Unsupported button: " + button);
                    return "";
            }
        }
    }
}
