/*
 * Makes the Wizard control usable on a design surface. Left clicks and double clicks on the
 * wizard's Next and Back buttons page the wizard at design time instead of going to the normal
 * designer handling. The designer grid is turned off. A "Page n of m" label is painted on the
 * action-area separator beside the Help button. The label reads the wizard's current SelectedIndex
 * and page count each time adornments are painted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;

namespace PrireLin.Frameworks.GUIBase.Design
{
    class WizardDesigner : ParentControlDesigner
    {
        /// <summary>
        /// Win32 message codes; double clicks are handled the same way as single clicks, so they
        /// page the wizard too.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == WM_LBUTTONDOWN || msg.Msg == WM_LBUTTONDBLCLK)
            {
                ISelectionService notifier = (ISelectionService)GetService(typeof(ISelectionService));
                // Paging only happens while the wizard itself is the primary selection; all other
                // clicks fall through to base.WndProc.
                if (notifier.PrimarySelection is PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard)
                {

                    PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard wizard = (PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard)notifier.PrimarySelection;

                    // LParam packs client x in the low word and y in the high word, e.g.
                    // 0x001E000A gives x=10, y=30; the Int16 casts keep negative coordinates
                    // signed.
                    int parseX = (Int16)((int)msg.LParam & 0x0000FFFF);
                    int parseY = (Int16)(((uint)(int)msg.LParam & 0xFFFF0000) >> 16);

                    Point clickPoint = new Point(parseX, parseY);

                    if (msg.HWnd == wizard.buttonNext.Handle)
                    {
                        wizard.ActivatePageDesignTime(int.MaxValue);
                        // Returning here skips base.WndProc, so the designer never handles this
                        // click as a selection or drag.
                        return;
                    }
                    else if (msg.HWnd == wizard.buttonBack.Handle)
                    {
                        wizard.ActivatePageDesignTime(int.MinValue);
                        return;
                    }
                    else if (msg.HWnd == wizard.seperatorActionArea.Handle)
                    {
                        // Clicks delivered to the separator's window are matched against the
                        // buttons' Bounds rectangles using the decoded coordinates.
                        Rectangle buttonNextArea = wizard.buttonNext.Bounds;

                        if (buttonNextArea.Contains(clickPoint))
                        {
                            wizard.ActivatePageDesignTime(int.MaxValue);
                            return;
                        }
                        else if (wizard.buttonBack.Bounds.Contains(clickPoint))
                        {
                            wizard.ActivatePageDesignTime(int.MinValue);
                            return;
                        }
                    }
                }
            }
            base.WndProc(ref msg);
        }

        protected override bool DrawGrid
        {
            get
            {
                return false;
            }
        }

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard wizard = this.Control as PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard;
            PrireLin.Components.GUI.NativeControls.Seperator sep = null;
            if (wizard != null)
            {
                sep = wizard.seperatorActionArea;
            }

            if (sep != null)
            {
                if (sep.IsHandleCreated)
                {
                    using (Graphics g = sep.CreateGraphics())
                    {

                        // SelectedIndex is zero-based, so index 0 in a three-page wizard reads
                        // "Page 1 of 3".
                        string text = "Page " + (wizard.SelectedIndex + 1) + " of " + wizard.Pages.Count;

                        SizeF textSize = g.MeasureString(text, sep.Font);

                        Color clearColor;

                        // The text color is lightened on dark backgrounds and darkened on light
                        // ones, so it contrasts with the separator.
                        if (sep.BackColor.GetBrightness() < 0.5)
                        {
                            clearColor = ControlPaint.Light(sep.BackColor);
                        }
                        else
                        {
                            clearColor = ControlPaint.Dark(sep.BackColor);
                        }

                        // Fills with the back color first, 20 pixels wider than the text, so an
                        // earlier and longer label does not show through.
                        g.FillRectangle(new SolidBrush(sep.BackColor), wizard.buttonHelp.Right + 3, wizard.buttonHelp.Top, textSize.Width +20, textSize.Height);
                        g.DrawString(text, this.Control.Font, new SolidBrush(clearColor), wizard.buttonHelp.Right + 3, wizard.buttonHelp.Top);
                    }
                }
            }
        }
    }
}
