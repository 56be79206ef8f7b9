/*
 * Shows a trace data model on a Canvas, with the drawing handed to its own DataModelRenderer.
 * Adding or removing data, or changing the selected data, calls InvalidateQuick for the whole
 * display area, so the canvas repaints through its back buffer. The control also holds a selection
 * range and four column widths. The renderer receives the control itself on each paint.
 */
using System;
using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.DataLogViewer.SwfUI.Renderers;
using com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Canvas;
using com.Lorvabex.DataLogViewer.Core;
using System.Windows.Forms;
using System.Drawing;

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    class DisplayDataList : Canvas , IDisplayControl, ISelectionControl, IKeyControl, IDataControl
    {
        /// <summary>
        /// Null until first read; the Selection getter then creates it.
        /// </summary>
        Range m_selection;
        DataModelRenderer m_renderer = new DataModelRenderer();
        TraceDataModel m_data = new TraceDataModel();
        /// <summary>
        /// The four widths all start at 80 and are stored here without checks.
        /// </summary>
        int m_valueColumnWidth = 80;
        int m_maxColumnWidth = 80;
        int m_minColumnWidth = 80;
        int m_averageColumnWidth = 80;



        public DisplayDataList()
            : base()
        {
            // Two delegate types point at the same handler because the data events and the
            // selection event use different signatures.
            DataEventHandler dataHandler = new DataEventHandler(m_data_DataChanged);
            EventHandler eventHandler = new EventHandler(m_data_DataChanged);

            m_data.DataAdded += dataHandler;
            m_data.DataRemoved += dataHandler;
            m_data.SelectedDataChanged += eventHandler;
        }

        void m_data_DataChanged(object sender, EventArgs args)
        {
            // Repaints the whole display rectangle, not just the area that changed.
            InvalidateQuick();
        }


        public TraceDataModel Data
        {
            get { return m_data; }
        }


        public Range Selection
        {
            get {
                // On first read an empty range from 0 to 0 is created through the setter, so the
                // getter never returns null.
                if (m_selection == null)
                {
                    Selection = new Range(0, 0);
                }
                return m_selection; }
            set { m_selection = value; }
        }

        public Rectangle KeyRectangle
        {
            get { return DisplayRectangle; }
        }

        public int ValueColumnWidth
        {
            get
            {
                return m_valueColumnWidth;
            }
            set
            {
                m_valueColumnWidth = value;
            }
        }

        public int MaximumValueColumnWidth
        {
            get { return m_maxColumnWidth; }
            set
            {
                m_maxColumnWidth = value;
            }
        }

        public int MinimumValueColumnWidth
        {

            get { return m_minColumnWidth; }
            set
            {
                m_minColumnWidth = value;
            }
        }
        public int AverageValueColumnWidth
        {
            get { return m_averageColumnWidth; }
            set
            {
                m_averageColumnWidth = value;
            }
        }

        protected override void OnPaintCanvas(PaintEventArgs e)
        {
            // Overriding this skips the base Canvas path that uses an attached IRenderer; the
            // panel's own renderer draws everything.
            m_renderer.Paint(this, e);            
        }



        protected override void Dispose(bool disposing)
        {
            // The base canvas is torn down first, then the model and the renderer this control
            // created.
            base.Dispose(disposing);
            m_data.Dispose();
            m_renderer.Dispose();

        }


        #region IKeyControl Members

        public System.Drawing.Color KeyTextColor
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public System.Drawing.Font KeyTextFont
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion

        #region ISelectionControl Members

        Range ISelectionControl.Selection
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion

        #region IDataControl Members

        TraceDataModel IDataControl.Data
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion
    }
}
