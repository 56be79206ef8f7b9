using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;
using com.Lorvabex.DataLogViewer.SwfUI.Renderers;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    /// <summary>
    /// Shows a page as it will print and prints it on the printer the user picks. Each printed
    /// page carries a header with the print description and the date, and the item below it.
    /// </summary>
    public partial class PrintScreenDialog : Form
    {
        private IPrintable m_printItem;
        // In the page's units, hundredths of an inch: a 16 unit em is about 11.5 points.
        private const float m_headerEmSize = 16f;
        private const int m_headerHeight = 24;

        public PrintScreenDialog()
        {
            InitializeComponent();
        }

        public IPrintable PrintItem
        {
            get { return m_printItem; }
            set { m_printItem = value; }
        }

        /// <summary>
        /// The preview and the print read the printer's page settings, which fail with
        /// InvalidPrinterException when no printer is installed; that is thrown to the caller
        /// before anything is shown.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            if (!m_printDocument.PrinterSettings.IsValid)
            {
                throw new InvalidPrinterException(m_printDocument.PrinterSettings);
            }
            m_printDocument.DocumentName = m_printItem.PrintDescription;
            return base.ShowDialog();
        }

        private void m_printButton_Click(object sender, EventArgs e)
        {
            if (m_printDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The preview leaves its own controller on the document, which would print into
                // the preview again.
                m_printDocument.PrintController = new StandardPrintController();
                m_printDocument.Print();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Draws one page, for the preview and for the printer alike: the header across the top
        /// of the margins, a rule under it, and the item in the rest.
        /// </summary>
        private void m_printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle bounds = e.MarginBounds;
            RectangleF header = new RectangleF(bounds.Left, bounds.Top, bounds.Width, m_headerHeight);

            // The header text is drawn as a path: Mono's printer Graphics places DrawString text in
            // points rather than in the page's units, while a path lands where the preview shows it.
            using (GraphicsPath path = new GraphicsPath())
            using (StringFormat farFormat = new StringFormat())
            {
                farFormat.Alignment = StringAlignment.Far;
                path.AddString(string.Format("{0}: {1}", Strings.Project, m_printItem.PrintDescription),
                    FontFamily.GenericSansSerif, (int)FontStyle.Regular, m_headerEmSize, header, StringFormat.GenericDefault);
                path.AddString(string.Format("{0}: {1}", Strings.DatePrinted, DateTime.Now.ToString("g")),
                    FontFamily.GenericSansSerif, (int)FontStyle.Regular, m_headerEmSize, header, farFormat);
                g.FillPath(Brushes.Black, path);
            }
            g.DrawLine(Pens.Black, header.Left, header.Bottom, header.Right, header.Bottom);

            int top = bounds.Top + m_headerHeight + 10;
            m_printItem.RenderTo(g, new Rectangle(bounds.Left, top, bounds.Width, bounds.Bottom - top), RenderStyle.Paper);
            e.HasMorePages = false;
        }
    }
}
