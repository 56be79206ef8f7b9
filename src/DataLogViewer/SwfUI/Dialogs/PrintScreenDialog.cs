using System;
using System.Drawing;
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
        /// of the margins, a rule under it, and the item in the rest. The page is drawn into an
        /// image at the page's resolution and the image onto the page, so the print is the page
        /// of the preview: Mono's printer Graphics places text in points rather than in the
        /// page's units, while it places an image where the preview shows it.
        /// </summary>
        private void m_printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle bounds = e.MarginBounds;
            using (Bitmap image = new Bitmap(bounds.Width, bounds.Height))
            {
                using (Graphics g = Graphics.FromImage(image))
                using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
                {
                    g.Clear(Color.White);
                    string date = string.Format("{0}: {1}", Strings.DatePrinted, DateTime.Now.ToString("g"));
                    SizeF dateSize = g.MeasureString(date, font);
                    int headerHeight = (int)Math.Ceiling(dateSize.Height) + 2;
                    g.DrawString(string.Format("{0}: {1}", Strings.Project, m_printItem.PrintDescription), font, Brushes.Black, 0, 0);
                    g.DrawString(date, font, Brushes.Black, bounds.Width - dateSize.Width, 0);
                    g.DrawLine(Pens.Black, 0, headerHeight, bounds.Width, headerHeight);

                    int top = headerHeight + 10;
                    m_printItem.RenderTo(g, new Rectangle(0, top, bounds.Width, bounds.Height - top), RenderStyle.Paper);
                }
                e.Graphics.DrawImage(image, bounds);
            }
            e.HasMorePages = false;
        }
    }
}
