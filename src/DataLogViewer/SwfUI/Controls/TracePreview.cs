/*
 * Draws every trace in a TraceDataModel across the model's whole time span as a navigator strip,
 * and lets the user move or redraw a view-selection window over it with the left mouse button. The
 * constructor wires model events (added, removed, before cleared, max span changed) and per-trace
 * color, data and offset events to handlers. Each handler invalidates the DataRenderer and/or the
 * PreviewOverlayRenderer caches and then calls InvalidateQuick, so OnPaintCanvas redraws data
 * first and overlay on top. Mouse down decides between dragging the existing window and drawing a
 * new one, move updates the window, and up either resets the drag state or jumps the window. The
 * view-selection's BeforeSelectionChanged handler pulls proposed ranges back inside 0 to
 * EndBoundary.
 */
namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using Lorvabex.DataLogViewer.Core;
    using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;
    using com.Lorvabex.DataLogViewer.SwfUI.Models;
    using com.Lorvabex.DataLogViewer.SwfUI.Controls;
    using com.Lorvabex.DataLogViewer.SwfUI.Renderers;
    using Lorvabex.DataLogViewer.Resources;
    using com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Canvas;

    public class TracePreview : Canvas, IDataDisplayControl, IViewSelectionControl
    {
        public bool EnableOffset
        {
            get { return m_enableOffset; }
            set { m_enableOffset = value; }
        }

        /// <summary>
        /// Top padding of 17 px leaves room for the label strip above the traces and bottom padding
        /// is 5 px; HideLabel switches the top to 5 px.
        /// </summary>
        private DataLayout m_layout = new DataLayout(new Padding(0, 17, 0, 5));
        private TraceDataModel m_traceDataModel = new TraceDataModel();
        private Label m_previewLabel = new Label();

        /// <summary>
        /// Time under the cursor when a press starts drawing a new window; OnMouseMove uses it as
        /// the fixed end of that window.
        /// </summary>
        private double m_viewStartTime;

		private DataRenderer m_dataRenderer = new DataRenderer();
		
		private PreviewOverlayRenderer m_overlayRenderer = new PreviewOverlayRenderer();

        /// <summary>
        /// The navigator window; it can be replaced through ViewSelection, and the mouse handlers
        /// move and resize it.
        /// </summary>
        private com.Lorvabex.DataLogViewer.SwfUI.Models.Range m_viewSelection = new com.Lorvabex.DataLogViewer.SwfUI.Models.Range();
        /// <summary>
        /// Second range whose changes only redraw the selection overlay; this control never changes
        /// it from the mouse.
        /// </summary>
        private com.Lorvabex.DataLogViewer.SwfUI.Models.Range m_selection = new com.Lorvabex.DataLogViewer.SwfUI.Models.Range();
        /// <summary>
        /// Covers the whole model: EndBoundary and Span both follow MaximumTimeSpan.
        /// </summary>
        private com.Lorvabex.DataLogViewer.SwfUI.Models.Range m_range = new com.Lorvabex.DataLogViewer.SwfUI.Models.Range();

        /// <summary>
        /// Distance in time between the grab point and the window's Value, so a dragged window
        /// keeps the same spot under the cursor.
        /// </summary>
        private double m_selectionDownTimeDiff;
        private bool m_selectionChanged = false;

        /// <summary>
        /// Handlers are kept in fields so the exact same delegate instances can later be removed
        /// with -= in the setters, UnregisterData and Dispose.
        /// </summary>
        private EventHandler m_dataChanged;
        private EventHandler m_colorChanged;

        private EventHandler m_selectionChangedHandle;
        private EventHandler m_viewSelectionChanged;
        private BeforeRangeChangedEventHandler m_viewSelectionBeforeChanged;

        /// <summary>
        /// Exactly one of these two is set by a left press: dragging the window or drawing a new
        /// one.
        /// </summary>
        private bool m_mouseDownSelection;
        private bool m_mouseDownZoom;

        private bool m_hideLabel = false;
        private bool m_clearOnClick = true;
        private bool m_enableOffset = true;
        /// <summary>
        /// Set once a drag has changed the window during the current press; OnMouseUp reads it to
        /// tell a click from a drag.
        /// </summary>
        private bool m_mouseMoved = false;

        public bool ClearOnClick
        {
            get { return m_clearOnClick; }
            set { m_clearOnClick = value; }
        }

        /// <summary>
        /// Besides hiding the label, moves the data area's top padding between 17 and 5 px so the
        /// traces use the freed space.
        /// </summary>
        public bool HideLabel
        {
            get { return m_hideLabel; }
            set
            {
                m_hideLabel = value;
                m_previewLabel.Visible = !value;

                if (m_hideLabel)
                {
                    m_layout.DataPadding = new Padding(0, 5, 0, 5);
                }
                else
                {
                    m_layout.DataPadding = new Padding(0, 17, 0, 5);
                }
            }
        }

        public IList<InfomationNote> Notes
        {
            get { return null; }
        }

        /// <summary>
        /// The default ranges are hooked up here; replacing them through the properties moves these
        /// handlers to the new instances.
        /// </summary>
        public TracePreview()
        {
            m_selectionChangedHandle = new EventHandler(m_selection_SelectionChanged);
            m_viewSelectionChanged = new EventHandler(m_viewSelection_SelectionChanged);
            m_viewSelectionBeforeChanged = new BeforeRangeChangedEventHandler(m_viewSelection_BeforeSelectionChanged);

            m_viewSelection.SelectionChanged += m_viewSelectionChanged;
            m_viewSelection.BeforeSelectionChanged += m_viewSelectionBeforeChanged;
            m_selection.SelectionChanged += m_selectionChangedHandle;

            m_traceDataModel.SetParent(this);
            m_traceDataModel.MaxTimeSpanChanged += new EventHandler(m_traceDataModel_MaxTimeSpanChanged);
            m_traceDataModel.DataAdded += new DataEventHandler(m_traceDataModel_DataAdded);
            m_traceDataModel.DataRemoved += new com.Lorvabex.DataLogViewer.SwfUI.Models.DataEventHandler(m_traceDataModel_DataRemoved);
            m_traceDataModel.BeforeDataCleared += new EventHandler(m_traceDataModel_BeforeDataCleared);

            m_dataRenderer.EmphisisSelected = false;

            Resize += new EventHandler(TracePreview_Resize);

            m_dataChanged = new EventHandler(DisplayData_DataChanged);
            m_colorChanged = new EventHandler(DisplayData_ColorChanged);

            m_previewLabel.Font = SystemFonts.MenuFont;
            m_previewLabel.Dock = DockStyle.Top;
            m_previewLabel.Text = Strings.TraceNavigator;
            m_previewLabel.Height = m_previewLabel.Font.Height+ 1;
            m_previewLabel.ForeColor = Color.White;
            m_previewLabel.BackColor = Color.RoyalBlue;
            m_previewLabel.AutoSize = false;
            this.Controls.Add(m_previewLabel);
                     }

        /// <summary>
        /// Clamps a proposed change into 0 to EndBoundary; a negative Span means the window runs
        /// backwards from Value. Example with EndBoundary 100: a resize proposing Span 30 with End
        /// 110 has its Span cut by 10 to 20 and Value set to 80; a plain move of the same span only
        /// sets Value to EndBoundary minus Span. For Start below 0 with negative span, Span -30 and
        /// Start -10 become Span -20 and Value 20, so the window ends at 0.
        /// </summary>
        private void m_viewSelection_BeforeSelectionChanged(object sender, BeforeRangeChangedEventArgs args)
        {
            if (args.End > m_viewSelection.EndBoundary && args.Span > 0)
            {
                if (args.Span != m_viewSelection.Span)
                    args.Span -= args.End - m_viewSelection.EndBoundary;
                args.Value = m_viewSelection.EndBoundary - args.Span;
            }
            else if (args.End > m_viewSelection.EndBoundary && args.Span < 0)
            {
                args.Value = args.Value - (args.End - m_viewSelection.EndBoundary);
            }
            else if(args.Start < 0 && args.Span > 0)
            {
                args.Value = 0;
            }
            else if (args.Start < 0 && args.Span < 0)
            {
                if (args.Span != m_viewSelection.Span)
                    args.Span -= args.Start;
                args.Value = Math.Abs(args.Span);
            }
        }

        /// <summary>
        /// Detaches the color and data handlers from every trace while the model still holds them.
        /// </summary>
        private void m_traceDataModel_BeforeDataCleared(object sender, EventArgs e)
        {
            foreach (DisplayData data in m_traceDataModel)
            {
                data.ColorChanged -= m_colorChanged;
                data.DataChanged -= m_dataChanged;
            }
        }

        private void m_viewSelection_SelectionChanged(object sender, EventArgs e)
        {
            m_overlayRenderer.InvalidateViewSelection();
            InvalidateQuick();
        }

        private void m_selection_SelectionChanged(object sender, EventArgs e)
        {
            m_overlayRenderer.InvalidateSelection();
            InvalidateQuick();
        }

        /// <summary>
        /// TimeFromPosition and the drawing scale by MaximumTimeSpan, so a new maximum also redraws
        /// the data and the view-selection overlay.
        /// </summary>
        private void m_traceDataModel_MaxTimeSpanChanged(object sender, EventArgs e)
        {
            m_range.EndBoundary = m_traceDataModel.MaximumTimeSpan;

            m_range.Span = m_traceDataModel.MaximumTimeSpan;

            m_dataRenderer.InvalidateData();
            m_overlayRenderer.InvalidateViewSelection();

            InvalidateQuick();
        }

        /// <summary>
        /// Gets the Range of the Model
        /// </summary>
        public com.Lorvabex.DataLogViewer.SwfUI.Models.Range Range
        {
            get { return m_range; }
        }

        /// <summary>
        /// Null is accepted; handlers move from the old range to the new one so only the current
        /// window triggers redraws.
        /// </summary>
        public com.Lorvabex.DataLogViewer.SwfUI.Models.Range ViewSelection
        {
            set
            {
                if (m_viewSelection != null)
                {
                    m_viewSelection.SelectionChanged -= m_viewSelectionChanged;
                    m_viewSelection.BeforeSelectionChanged -= m_viewSelectionBeforeChanged;
                }

                m_viewSelection = value;

                if (m_viewSelection != null)
                {
                    m_viewSelection.SelectionChanged += m_viewSelectionChanged;
                    m_viewSelection.BeforeSelectionChanged += m_viewSelectionBeforeChanged;
                }
            }
            get { return m_viewSelection; }
        }

        public com.Lorvabex.DataLogViewer.SwfUI.Models.Range Selection
        {
            set
            {
                if (m_selection != null)
                    m_selection.SelectionChanged -= m_selectionChangedHandle;

                m_selection = value;

                if (m_selection != null)
                    m_selection.SelectionChanged += m_selectionChangedHandle;
            }
            get { return m_selection; }
        }

        /// <summary>
        /// Clip and clear first, then traces, then the overlay, so the selection marks stay visible
        /// over the data.
        /// </summary>
        protected override void OnPaintCanvas(PaintEventArgs e)
        {
            e.Graphics.SetClip(e.ClipRectangle);
            e.Graphics.Clear(BackColor);

			m_dataRenderer.Paint(this, e);
			m_overlayRenderer.Paint(this, e);
        }

        private void m_traceDataModel_DataRemoved(object sender, DataEventArgs args)
        {
            UnregisterData(args.DisplayData);
            m_dataRenderer.InvalidateData();
            m_overlayRenderer.InvalidateViewSelection();
            
            InvalidateQuick();
        }

        private void m_traceDataModel_DataAdded(object sender, DataEventArgs args)
        {
            RegisterData(args.DisplayData);
            m_dataRenderer.InvalidateData();
            m_overlayRenderer.InvalidateViewSelection();
            
            InvalidateQuick();
        }

        /// <summary>
        /// A SubLog offset change is routed to the data-changed handler because shifting the offset
        /// moves the drawn trace.
        /// </summary>
        private void RegisterData(DisplayData data)
        {
            data.ColorChanged += m_colorChanged;
            data.DataChanged += m_dataChanged;
            if(data.SubLog != null)
                data.SubLog.OffsetChanged += m_dataChanged;
        }

        private void UnregisterData(DisplayData data)
        {
            data.ColorChanged -= m_colorChanged;
            data.DataChanged -= m_dataChanged;
            if (data.SubLog != null)
                data.SubLog.OffsetChanged -= m_dataChanged;
        }

        /// <summary>
        /// When the sender is a DisplayData only that trace's cache is rebuilt; any other sender,
        /// such as a SubLog, rebuilds all data.
        /// </summary>
        private void DisplayData_DataChanged(object sender, EventArgs e)
        {
            DisplayData data = sender as DisplayData;

            if(data != null)
            {
                m_dataRenderer.InvalidateData(data);
            }
            else
            {
                m_dataRenderer.InvalidateData();
            }

            m_overlayRenderer.InvalidateViewSelection();
            InvalidateQuick();
        }

        private void DisplayData_ColorChanged(object sender, EventArgs e)
        {
            m_dataRenderer.InvalidateData(sender as DisplayData);
            InvalidateQuick();
        }

        /// <summary>
        /// Cached drawing depends on the control's size, so all caches are invalidated; no repaint
        /// is requested here.
        /// </summary>
        private void TracePreview_Resize(object sender, EventArgs e)
        {
            m_dataRenderer.InvalidateData();
            m_overlayRenderer.InvalidateViewSelection();
            m_overlayRenderer.InvalidateSelection();

        }

        public void Clear()
        {
            m_traceDataModel.Clear();
        }

        public TraceDataModel Data { get { return m_traceDataModel; } }

        #region Mouse handling

        /// <summary>
        /// A left click that never moved resets the window to the full span when ClearOnClick is
        /// on. Otherwise a press that started a new window but never changed it centers the window
        /// on the click, keeping its span: with MaximumTimeSpan 100 over 200 px, a click at x 50 is
        /// time 25, and span 20 gives start 15 (never below 0).
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                if (m_clearOnClick && m_mouseMoved == false)
                {
                    m_viewSelection.Set(0, m_traceDataModel.MaximumTimeSpan);
                    m_selectionChanged = true;
                }
                // If trying to zoom by just clicking
                else if (m_mouseDownZoom && !m_selectionChanged)
                {
                    Rectangle dataRect = DataRectangle;
                    double newCenter = TimeFromPosition(e.X - dataRect.Left);
                    double startPosition = Math.Max(0, newCenter - m_viewSelection.Span / 2);

                    m_viewSelection.Value = startPosition;
                    m_selectionChanged = true;
                }

                // All drag flags are cleared on every left release so the next press starts fresh.
                m_mouseDownSelection = false;
                m_mouseDownZoom = false;
                m_selectionChanged = false;
                m_mouseMoved = false;
            }
        }

        /// <summary>
        /// Dragging keeps the grab offset; drawing spans from the press time to the cursor, taking
        /// the smaller as start and the absolute difference as span, so leftward drags work: anchor
        /// 40 and cursor 25 give Set(25, 15).
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (e.Button == MouseButtons.Left)
            {
                Rectangle dataRect = DataRectangle;

                if (m_mouseDownSelection)
                {
                    double value = TimeFromPosition(e.X - dataRect.Left) - m_selectionDownTimeDiff;

                    m_viewSelection.Value = value;
                    m_selectionChanged = true;
                    InvalidateQuick();

                    m_mouseMoved = true;
                }
                else if (m_mouseDownZoom)
                {
                    double value = TimeFromPosition(e.X - dataRect.Left);
                    double min = Math.Min(m_viewStartTime, value);

                    m_viewSelection.Set(min, Math.Abs(value - m_viewStartTime));
                    m_selectionChanged = true;

                    m_mouseMoved = true;
                }
            }
        }

        /// <summary>
        /// A press inside the current window moves it unless the window already covers everything;
        /// any other press anchors a new window.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                Rectangle dataRect = DataRectangle;
                double time = TimeFromPosition(e.X - dataRect.Left);

                if (time >= m_viewSelection.Start && time <= m_viewSelection.End && !m_viewSelection.IsFull)
                {
                    m_selectionDownTimeDiff = time - m_viewSelection.Value;
                    m_mouseDownSelection = true;
                }
                else
                {
                    m_viewStartTime = time;
                    m_mouseDownZoom = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Detaches from the ranges and traces so they stop calling into this control, then
        /// disposes the model.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (m_selection != null)
                m_selection.SelectionChanged -= m_selectionChangedHandle;

            if (m_viewSelection != null)
            {
                m_viewSelection.SelectionChanged -= m_viewSelectionChanged;
                m_viewSelection.BeforeSelectionChanged -= m_viewSelectionBeforeChanged;
            }

            foreach (DisplayData data in m_traceDataModel)
            {
                UnregisterData(data);
            }

            m_traceDataModel.Dispose();
        }

        #region Helper

        /// <summary>
        /// Position is in pixels from the data rectangle's left edge. Example: width 200 and
        /// MaximumTimeSpan 100 give 2 px per unit, so position 50 maps to time 25.
        /// </summary>
        private double TimeFromPosition(float position)
        {
            Rectangle dataRect = DataRectangle;
            double widthPerTime = (double)dataRect.Width / m_traceDataModel.MaximumTimeSpan;

            return position / widthPerTime;
        }

        #endregion

        /// <summary>
        /// Insets the canvas by 17 px at the top and 5 px at the bottom, the same as the default
        /// layout padding.
        /// </summary>
        public Rectangle DataRectangle
        {
            get
            {
                Rectangle inner = CanvasRectangle;
                return Rectangle.FromLTRB(inner.Left, CanvasRectangle.Top + 17, inner.Right, CanvasRectangle.Bottom - 5);
            }
        }

        #region IDataDisplayControl Members


        public bool ShowTimeAxis
        {
            get { return false; }
        }

        #endregion
    }
}
