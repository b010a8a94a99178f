/*
 * Shows a form with two AdvancedTextBox controls, then moves one and changes the z-order so that
 * window position messages are handled in the message loop. The test checks that no exception
 * reached Application.ThreadException, that the form was not disposed, and that the new Top took
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using Xunit;

namespace NativeControls.Tests
{
    public class AdvancedTextBoxTests
    {
        /// <summary>
        /// A screen with text boxes is shown and laid out: the text boxes' WM_WINDOWPOSCHANGED handling runs in the
        /// message loop without an exception, and the screen stays up.
        /// </summary>
        [Fact]
        public void TextBoxesOnAShownScreenAreMovedWithoutErrors()
        {
            List<Exception> errors = new List<Exception>();
            // With a handler attached, an exception in a window procedure is collected and the
            // loop goes on.
            ThreadExceptionEventHandler handler = (o, e) => errors.Add(e.Exception);
            Application.ThreadException += handler;
            try
            {
                using (Form form = new Form())
                {
                    AdvancedTextBox first = new AdvancedTextBox { Text = "first", Left = 10, Top = 10 };
                    AdvancedTextBox second = new AdvancedTextBox { Text = "second", Left = 10, Top = 40 };
                    form.Controls.Add(first);
                    form.Controls.Add(second);
                    form.Show();
                    Application.DoEvents();

                    // SetBounds and BringToFront both reposition windows, which sends the messages
                    // under test.
                    first.SetBounds(20, 70, 200, 24);
                    second.BringToFront();
                    Application.DoEvents();

                    Assert.Empty(errors);
                    Assert.False(form.IsDisposed);
                    Assert.Equal(70, first.Top);
                }
            }
            finally
            {
                // The event is static, so the handler is removed even when an assertion fails.
                Application.ThreadException -= handler;
            }
        }
    }
}
