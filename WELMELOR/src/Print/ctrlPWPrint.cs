using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using IxmeLix5;
using PWID.Enumerations;
using PWID.Interfaces;

namespace QuaneVel.Print
{
    /// <summary>
    /// The frame's print window (built with PWDO, whose project nodes open it for a DTM's print
    /// request; the frame's window loads the same control for GenericPrint): it shows the print stream of its source project node
    /// (IQuaneVelProjectNode.BeginGetPrintStream with the window's UI type and type info), or for
    /// the kernel as source (Print project) the project's name and each node's tag name and print
    /// stream, and prints it on the default printer.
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
            IQuaneVelDescriptor source = m_Source ?? Source;
            QuaneVelEnumUserinterfaceType typ = m_Source != null ? m_Typ : UiTyp;
            string typinfo = m_Source != null ? m_TypInfo : UiTypInfo;
            if (source is IQuaneVelProjectNode node)
            {
                m_Text.Text = GetPrintStream(node, typ, typinfo);
            }
            else if (source is IQuaneVelKernel kernel)
            {
                StringBuilder text = new StringBuilder(kernel.Project.Name).AppendLine();
                foreach (IQuaneVelProjectNode projectnode in kernel.Project.Collection)
                {
                    text.AppendLine().AppendLine(projectnode.Tagname).AppendLine(GetPrintStream(projectnode, typ, typinfo));
                }
                m_Text.Text = text.ToString();
            }
            return base.OnInitialized();
        }

        private static string GetPrintStream(IQuaneVelProjectNode node, QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            IAsyncResult result = node.BeginGetPrintStream(clsGuid.GetGuid(false), typ, typinfo, null, null);
            return result != null ? node.EndGetPrintStream(result) ?? "" : "";
        }

        /// <summary>
        /// A failed print (no printer, ...) is shown.
        /// </summary>
        private void PrintStream()
        {
            m_PrintLines = m_Text.Lines;
            m_PrintLine = 0;
            using (PrintDocument document = new PrintDocument())
            {
                document.PrintPage += Document_PrintPage;
                try
                {
                    document.Print();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, m_Print.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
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
