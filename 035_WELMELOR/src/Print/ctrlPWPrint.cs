using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using IxmeLix5;
using PWID.Enumerations;
using PWID.Interfaces;

namespace QuaneVel.Print
{
    /// <summary>
    /// The frame's print window (built with PWDO, whose project nodes open it for a DTM's print
    /// request; the frame's window loads the same control for GenericPrint): it shows the print stream of its source project node
    /// (IQuaneVelProjectNode.BeginGetPrintStream with the window's UI type and type info) and
    /// prints it on the default printer.
    /// </summary>
    public class ctrlPWPrint : ctrlPWBase
    {
        private readonly TextBox m_Text;
        private readonly Button m_Print;
        private string[] m_PrintLines;
        private int m_PrintLine;

        public ctrlPWPrint()
        {
            m_Text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };
            m_Print = new Button { Text = "Drucken", Dock = DockStyle.Bottom };
            m_Print.Click += (sender, e) => PrintStream();
            Controls.Add(m_Text);
            Controls.Add(m_Print);
            SetStandardSize(new Size(600, 400));
        }

        public ctrlPWPrint(IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType typ, string typinfo)
            : this()
        {
            SetSource(src, typ, typinfo);
        }

        private void SetSource(IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            m_Source = src;
            m_Typ = typ;
            m_TypInfo = typinfo;
        }

        private IQuaneVelDescriptor m_Source;
        private QuaneVelEnumUserinterfaceType m_Typ;
        private string m_TypInfo;

        protected override bool OnInitialized()
        {
            IQuaneVelProjectNode node = (m_Source ?? Source) as IQuaneVelProjectNode;
            if (node != null)
            {
                IAsyncResult result = node.BeginGetPrintStream(clsGuid.GetGuid(false), m_Source != null ? m_Typ : UiTyp, m_Source != null ? m_TypInfo : UiTypInfo, null, null);
                if (result != null)
                {
                    m_Text.Text = node.EndGetPrintStream(result) ?? "";
                }
            }
            return base.OnInitialized();
        }

        private void PrintStream()
        {
            m_PrintLines = m_Text.Lines;
            m_PrintLine = 0;
            using (PrintDocument document = new PrintDocument())
            {
                document.PrintPage += Document_PrintPage;
                document.Print();
            }
        }

        private void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            float y = e.MarginBounds.Top;
            float height = m_Text.Font.GetHeight(e.Graphics);
            while (m_PrintLine < m_PrintLines.Length && y + height <= e.MarginBounds.Bottom)
            {
                e.Graphics.DrawString(m_PrintLines[m_PrintLine], m_Text.Font, Brushes.Black, e.MarginBounds.Left, y);
                y += height;
                m_PrintLine++;
            }
            e.HasMorePages = m_PrintLine < m_PrintLines.Length;
        }
    }
}
