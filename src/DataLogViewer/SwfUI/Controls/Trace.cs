/*
 * Implements a WinForms canvas that plots a set of data series against time, with a key of series
 * names above the plot, a strip of notes below it, and a value scroll bar docked on the right. A
 * TraceDataModel holds the series. Its events, and the change events of each series, sub-log and
 * channel, go to handlers that mark the affected renderer layers stale and request a repaint. Two
 * Range objects drive the view: Range is the visible time window, and Selection is the cursor,
 * which mouse presses and drags move or stretch. The cached data, key and info rectangles feed
 * every time-to-pixel conversion, so UpdateRectangles must run whenever the size or the series
 * count changes. A context menu, whose item visibility is reset on each press, offers notes,
 * series removal, properties and dragging a sub-log's time offset.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using com.Lorvabex.DataLogViewer.Core;
using System.Drawing;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.DataLogViewer.SwfUI.Dialogs;
using com.Lorvabex.DataLogViewer.SwfUI.Renderers;
using com.Lorvabex.GenericLibrary.Events;


namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    /// <summary>
    /// The display control for displaying traces on the trace pane
    /// </summary>
    internal class Trace : com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Canvas.Canvas,
        ITimeDisplayControl,
        IDataDisplayControl,
        ISelectionControl,
        IKeyControl,
        IDataControl,
        IInformationControl
    {
        /// <summary>
        /// Value-axis scroll bar. Its boundaries hold the absolute extremes of the selected series'
        /// scale group, and its selection holds the part currently shown. Editing the selection
        /// writes back to the model through Selection_SelectionChanged.
        /// </summary>
        private ValueAxisScroll m_axisScroll = new ValueAxisScroll();

        /// <summary>
        /// Cursor model. Value is the time under the mouse, and Span is the signed distance from
        /// Value back to the press point of a drag.
        /// </summary>
        private Range m_selection = new Range();
        /// <summary>
        /// Visible time window, initially 0 to 10000. Every time/pixel conversion divides the data
        /// rectangle width by its Span.
        /// </summary>
        private Range m_range = new Range(0, 10000);
        private TraceDataModel m_traceDataModel;

        /// <summary>
        /// Each renderer draws one layer. The handlers below invalidate only the layers that a
        /// change touches before calling InvalidateQuick.
        /// </summary>
        private TraceRenderer m_traceRenderer = new TraceRenderer();
        private DataRenderer m_dataRenderer = new DataRenderer(0.75f);
        private TraceOverlayRenderer m_overlayRenderer = new TraceOverlayRenderer();
        private TraceSubLogRenderer m_subLogRenderer = new TraceSubLogRenderer();
        private DataModelRenderer m_dataModelRender = new DataModelRenderer();
        private InfoBarRenderer m_infoBarRender = new InfoBarRenderer();
        /// <summary>
        /// Notes are hit-tested in the information strip below the plot and are saved and restored
        /// through Settings and SetSettings.
        /// </summary>
        private List<InfomationNote> m_notes = new List<InfomationNote>();

        /// <summary>
        /// Created once in the constructor and shared by RegisterData and UnregisterData for every
        /// series, so subscription and removal use the same delegate instances.
        /// </summary>
        private StringChangedEventHandle m_displayNameChanged;
        private EventHandler m_displayUnitsChanged;
        private EventHandler m_displayDataChanged;
        private EventHandler m_displayColorChanged;
        private EventHandler m_cursorChangedHandle;
        private EventHandler m_rangeChangedHandle;

        /// <summary>
        /// During a selection drag, this is the time at the press point, used as the drag anchor.
        /// In offset mode, it is the time at the previous mouse event, so each move applies only
        /// the increment since then.
        /// </summary>
        private double m_firstPos = 0;
        /// <summary>
        /// Set on a left press that starts a new selection and cleared on mouse up. While set,
        /// moves stretch the selection instead of showing the cursor-grab pointer.
        /// </summary>
        private bool m_selectionDown = false;
        private bool m_mouseOverCursor = false;
        private bool m_mouseDownOnCursor = false;

        private ContextMenuStrip m_menu = new ContextMenuStrip();
        private Section m_selectedSection;
        /// <summary>
        /// Note under the pointer at the last press, acted on by the edit and remove note menu
        /// items.
        /// </summary>
        private InfomationNote m_selectedNote;
        private ToolStripMenuItem m_offsetDataMenuItem;
        private ToolStripMenuItem m_clearOffsetDataMenuItem;
        private ToolStripMenuItem m_removeInfoMenuItem;
        private ToolStripMenuItem m_editInfoMenuItem;
        private ToolStripMenuItem m_includeDataMenuItem;
        private ToolStripMenuItem m_removeMenuItem;
        private ToolStripMenuItem m_removeTraceMenuItem;
        private ToolStripMenuItem m_addTraceNoteMenuItem;
        private ToolStripMenuItem m_propertiesMenuItem;
        private ToolStripSeparator m_menuItemSeperator = new ToolStripSeparator();
        private ToolStripSeparator m_menuItemSeperator3 = new ToolStripSeparator();

        /// <summary>
        /// Set by the Move Offset item. While set, a press and drag shifts the selected series'
        /// sub-log offset instead of moving the cursor. OnMouseUp clears it, so it lasts for one
        /// drag.
        /// </summary>
        private bool m_offsetMode = false;
        private bool m_mouseDown = false;
        /// <summary>
        /// Set at the end of SetUpMenus. OnMouseDown only touches the menu item references after
        /// this is true.
        /// </summary>
        private bool m_menuCreated = false;
 
        /// <summary>
        /// Remembers the style of the last paint. PaintTo stores the caller's style, and
        /// OnPaintCanvas sets it back to Screen.
        /// </summary>
        private RenderStyle m_renderStyle = RenderStyle.Screen;
        private bool m_enableOffset = true;
        private bool m_showtimeAxis = false;

        /// <summary>
        /// Margins around the plot: left 70, top 10, right 22, bottom 16. ShowTimeAxis switches the
        /// bottom margin to 50 to leave room for the axis.
        /// </summary>
        private Padding m_padding = new Padding(70, 10, 22, 16);

        /// <summary>
        /// Cached layout read by DataRectangle, KeyRectangle and InformationRectangle. Only
        /// UpdateRectangles refreshes these, and they start empty.
        /// </summary>
        private Rectangle m_dataRectangle = Rectangle.Empty;
        private Rectangle m_keyRectangle = Rectangle.Empty;
        private Rectangle m_infoRectangle = Rectangle.Empty;

        /// <summary>
        /// Front end default constructor
        /// </summary>
        public Trace()
        {
            m_dataModelRender.SetFont(KeyTextFont);

            // SetUpMenus adds its items to the existing m_menu and returns that same instance,
            // which then becomes the control's context menu.
            m_menu = SetUpMenus();
            ContextMenuStrip = m_menu;

            m_axisScroll.Width = 20;
            m_axisScroll.Dock = DockStyle.Right;
            m_axisScroll.BorderStyle = BorderStyle.None;
            m_axisScroll.BackColor = Color.FromArgb(20, 20, 20);
            m_axisScroll.BringToFront();
            // Both the scroll bar's NewSelection event and its selection's change event go to one
            // handler. That handler ignores changes while IsMakingNewSelection is true.
            m_axisScroll.NewSelection += new EventHandler(Selection_SelectionChanged);

            m_axisScroll.Selection.SelectionChanged += new EventHandler(Selection_SelectionChanged);
            this.Controls.Add(m_axisScroll);

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            AllowDrop = true;

            Resize += new EventHandler(Trace_Resize);
            m_traceDataModel = new TraceDataModel();
            // Model events keep the key, plot and scroll bar in step with series being added,
            // removed, selected, hidden or regrouped.
            m_traceDataModel.BeforeDataCleared += new EventHandler(m_traceDataModel_BeforeDataCleared);
            m_traceDataModel.DataAdded += new DataEventHandler(m_traceData_DataAdded);
            m_traceDataModel.DataRemoved += new DataEventHandler(m_traceData_DataRemoved);
            m_traceDataModel.SelectedDataChanged += new EventHandler(m_traceData_SelectedDataChanged);
            m_traceDataModel.DataVisibilityChanged += new DataEventHandler(m_traceDataModel_DataVisibilityChanged);
            m_traceDataModel.GroupChanged += new DataInformationEventHandler(m_traceDataModel_GroupChanged);
            m_traceDataModel.SetParent(this);
            
            m_displayNameChanged = new StringChangedEventHandle(m_traceData_NameChanged);
            m_displayUnitsChanged = new EventHandler(DisplayData_UnitsChanged);
            m_displayDataChanged = new EventHandler(DisplayData_DataChanged);
            m_displayColorChanged = new EventHandler(DisplayData_ColorChanged);

            m_cursorChangedHandle = new EventHandler(OnCursorChanged);

            m_rangeChangedHandle = new EventHandler(m_range_SelectionChanged);
            // Subscribed through the stored handles, so the Selection and Range setters and
            // Dispose can detach exactly these delegates.
            m_range.SelectionChanged += m_rangeChangedHandle;
            m_selection.SelectionChanged += m_cursorChangedHandle;

            ShowTimeAxis = false;
        }

        /// <summary>
        /// The cursor selection model
        /// </summary>
        public Range Selection
        {
            get
            {
                return m_selection;
            }
            set
            {
                // Detach from the old model before replacing it, so the old model no longer
                // repaints this control. A null value is accepted and leaves the control with no
                // cursor model.
                if (m_selection != null)
                {
                    m_selection.SelectionChanged -= m_cursorChangedHandle;
                }
                m_selection = value;
                if (m_selection != null)
                {
                    m_selection.SelectionChanged += m_cursorChangedHandle;
                }
            }
        }

        /// <summary>
        /// The horizontal selection model
        /// </summary>
        public Range Range
        {
            get
            {
                return m_range;
            }
            set
            {
                // Same hand-over as Selection: unsubscribe the old model, then subscribe the new
                // one when it is not null.
                if (m_range != null)
                {
                    m_range.SelectionChanged -= m_rangeChangedHandle;
                }
                m_range = value;
                if (m_range != null)
                {
                    m_range.SelectionChanged += m_rangeChangedHandle;
                }
                // The time scale depends on the window, so replacing the model invalidates it even
                // though the new model raised no change event.
                m_traceRenderer.InvalidateTimeScale();
            }
        }

        public TraceDataModel Data
        {
            get { return m_traceDataModel; }
        }

        public ProjectSettingsObject Settings
        {
            get
            {
                // Builds a settings node named Trace: one child per note, in list order, followed
                // by the data model's settings. SetSettings reads the same layout back.
                ProjectSettingsObject traceSettings = new ProjectSettingsObject("Trace");

                foreach (InfomationNote note in m_notes)
                {
                    traceSettings.Add(note.Settings);
                }

                traceSettings.Add(m_traceDataModel.Settings);
                return traceSettings;
            }
        }

        public IList<InfomationNote> Notes
        {
            get { return m_notes; }
        }

        public double LeftCursorBoundTime
        {
            // 30 pixels in from the left edge of the plot, expressed in time. For example, with a
            // 1000 px data width and a span of 10000, TimeFromLength(30) is 300, so the bound is
            // Start + 300.
            get { return m_range.Start + TimeFromLength(30); }
        }

        public double RightCursorBoundTime
        {
            // The mirror of LeftCursorBoundTime: 30 pixels in from the right edge, so End minus
            // 300 in the same example.
            get { return m_range.End - TimeFromLength(30); }
        }

        public override Color BackColor
        {
            get
            {
                // The getter ignores any assigned value and always returns RGB 20,20,20.
                // OnPaintCanvas clears with this colour, and KeyTextColor reuses it.
                return Color.FromArgb(20, 20, 20);
            }
        }

        public bool EnableOffset
        {
            get
            {
                return m_enableOffset;
            }
            set
            {
                m_enableOffset = value;
            }
        }

        /// <summary>
        /// Sets the global settings
        /// </summary>
        public void SetSettings(ProjectSettingsObject settings, LogCollection logs)
        {
            // Every child named Note becomes a new InfomationNote appended to the notes already
            // held. Other children are skipped here.
            foreach (ProjectSettingsObject infoSetting in settings)
            {
                if (infoSetting.Name == "Note")
                {
                    InfomationNote infomationNote = new InfomationNote();
                    infomationNote.Settings = infoSetting;
                    m_notes.Add(infomationNote);
                }
            }

            IList<ProjectSettingsObject> traceModelSettings = settings["TraceModel"];
            // Only the first TraceModel child is used. If there is none, the model keeps its
            // current contents.
            if (traceModelSettings.Count > 0)
            {
                m_traceDataModel.SetSettings(traceModelSettings[0], logs);
            }

            // Restored series can change the value limits of the selected series' scale group, so
            // the scroll bar is recomputed.
            UpdateScrollBar();
        }

        public DisplayData GetDataAt(Point point)
        {
            Rectangle keyRect = KeyRectangle;

            // Only the vertical position is tested, so any X across the key band counts.
            if (point.Y > keyRect.Top && point.Y < keyRect.Bottom)
            {
                // Key rows are KeyTextFont.Height + 3 pixels tall and list the model in reverse
                // order. For example, with a font height of 16, rows are 19 px. A point 40 px
                // below the key top falls in row 2, which maps to item Count - 3.
                int dataSeriesIndex = (point.Y - keyRect.Top) / (KeyTextFont.Height + 3);
                return m_traceDataModel[m_traceDataModel.Count - dataSeriesIndex - 1];
            }

            // Points outside the key band give null, which callers treat as no series.
            return null;
        }

        /// <summary>
        /// Calculates the time at the particular point on the ITimeDisplayControl
        /// </summary>
        public double GetTimeAt(Point point)
        {
            Rectangle dataRectangle = DataRectangle;
            // X is measured from the left edge of the data rectangle, so the plot's left edge maps
            // to Range.Start.
            return TimeFromPosition(point.X - dataRectangle.Left);
        }

        /// <summary>
        /// Calculates the position at a particular time.
        /// </summary>
        public float GetPositionAt(double time)
        {
            Rectangle dataRectangle = DataRectangle;
            // The inverse of GetTimeAt: the position within the plot, shifted back into control
            // coordinates.
            return PositionFromTime(time) + dataRectangle.Left;
        }

        /// <summary>
        /// Adds a particular note to the trace
        /// </summary>
        public void AddNote(string note, double time, double length)
        {
            InfomationNote newNote = new InfomationNote();
            newNote.Note = note;
            newNote.Time = time;
            newNote.Length = length;
            m_notes.Add(newNote);
            // The background layer is invalidated so the repaint picks up the changed note list.
            m_traceRenderer.InvalidateBackground();
            InvalidateQuick();
        }

        /// <summary>
        /// Remove a particular note from the trace
        /// </summary>
        public void RemoveNote(InfomationNote note)
        {
            m_notes.Remove(note);
            m_traceRenderer.InvalidateBackground();
            InvalidateQuick();
        }

        /// <summary>
        /// Paints the data to a graphics object.
        /// </summary>
        public void PaintTo(Graphics g, Rectangle displayRectangle, RenderStyle renderStyle)
        {
            // Draws the same layers, in the same order, as OnPaintCanvas, but with rectangles
            // derived from the given displayRectangle instead of the cached ones. Later layers
            // draw over earlier ones.
            m_renderStyle = renderStyle;
            m_traceRenderer.Paint(g, renderStyle,
                this, GetDataRectangle(displayRectangle));

            m_dataModelRender.Paint(g, renderStyle,
                this, GetKeyRectangle(displayRectangle));

            m_infoBarRender.Paint(g, renderStyle,
                this, GetInfoRectangle(displayRectangle));

            m_dataRenderer.Paint(g, renderStyle,
                this, GetDataRectangle(displayRectangle));

            m_overlayRenderer.Paint(g, renderStyle,
                this, GetDataRectangle(displayRectangle));

            m_subLogRenderer.Paint(g, renderStyle,
                this, GetDataRectangle(displayRectangle),
                GetInfoRectangle(displayRectangle));
        }

        /// <summary>
        /// Subscribes to a series and its sub-log and log. A name change on either the sub-log or
        /// the log goes to the same handler. A sub-log offset change is handled as a data change,
        /// because it shifts the series in time.
        /// </summary>
        private void RegisterData(DisplayData data)
        {
            if (data != null)
            {
                if (data.SubLog != null)
                {
                    data.SubLog.NameChanged += m_displayNameChanged;
                    data.SubLog.OffsetChanged += m_displayDataChanged;

                    if (data.SubLog.Log != null)
                    {
                        data.SubLog.Log.NameChanged += m_displayNameChanged;
                    }
                }

                data.DataChanged += m_displayDataChanged;
                data.ColorChanged += m_displayColorChanged;
                data.ChannelInformation.UnitsChanged += m_displayUnitsChanged;
            }
        }

        /// <summary>
        /// Must remove exactly what RegisterData added, with the same null checks. Otherwise a
        /// removed series would keep raising repaints on this control.
        /// </summary>
        private void UnregisterData(DisplayData data)
        {
            if (data != null)
            {
                if (data.SubLog != null)
                {
                    data.SubLog.NameChanged -= m_displayNameChanged;
                    data.SubLog.OffsetChanged -= m_displayDataChanged;

                    if (data.SubLog.Log != null)
                    {
                        data.SubLog.Log.NameChanged -= m_displayNameChanged;
                    }
                }

                data.DataChanged -= m_displayDataChanged;
                data.ColorChanged -= m_displayColorChanged;
                data.ChannelInformation.UnitsChanged -= m_displayUnitsChanged;
            }
        }

        private void UpdateScrollBar()
        {
            if (m_traceDataModel.SelectedData != null)
            {
                // Both limits come from the selected series' scale group. The boundaries span
                // everything the group can show, and the selection covers what is shown now.
                TraceDataModel.ValueMaxMin absoluteMaxMins = m_traceDataModel.GetAbsoluteMaxMins(m_traceDataModel.SelectedData.ChannelInformation.ScaleGroup);
                m_axisScroll.Selection.StartBoundary = absoluteMaxMins.min;
                m_axisScroll.Selection.EndBoundary = absoluteMaxMins.max;
                TraceDataModel.ValueMaxMin traceMaxMins = m_traceDataModel.GetMaxMins(m_traceDataModel.SelectedData.ChannelInformation.ScaleGroup);
                // Passes the maximum as the value and the signed distance down to the minimum as
                // the span. For example, max 100 and min 20 give Set(100, -80).
                m_axisScroll.Selection.Set(traceMaxMins.max, traceMaxMins.min - traceMaxMins.max);
            }
            else
            {
                // With no selected series, the selection collapses to zero.
                m_axisScroll.Selection.Set(0, 0);
            }

            m_axisScroll.InvalidateQuick();
        }

        /// <summary>
        /// Key height grows with the series count, and the data and info rectangles are placed
        /// relative to it. So this must run after a resize and after any add or remove.
        /// </summary>
        private void UpdateRectangles()
        {
            m_dataRectangle = GetDataRectangle(CanvasRectangle);
            m_keyRectangle = GetKeyRectangle(CanvasRectangle);
            m_infoRectangle = GetInfoRectangle(CanvasRectangle);
        }

        private void Selection_SelectionChanged(object sender, EventArgs e)
        {
            // Changes made while the scroll bar is still building a new selection are ignored.
            // Only a settled selection is written to the model.
            if (!m_axisScroll.IsMakingNewSelection)
            {
                if (m_traceDataModel.SelectedData != null)
                {
                    // Writes the scroll bar's Start and End, cast to float, as the displayed
                    // limits of the selected series' scale group. Every series in that group is
                    // rescaled by it.
                    m_traceDataModel.SetMaxMins(m_traceDataModel.SelectedData.ChannelInformation.ScaleGroup,
                        (float)(m_axisScroll.Selection.Start),
                        (float)(m_axisScroll.Selection.End));
                }

                // Value limits move every plotted point, the value scale and the cursor readout,
                // so all of those layers are invalidated.
                m_traceRenderer.InvalidateBackground();
                m_overlayRenderer.InvalidateCursor();
                m_dataRenderer.InvalidateData();
                m_traceRenderer.InvalidateValueScale();
                InvalidateQuick();
            }
        }

        private void m_range_SelectionChanged(object sender, EventArgs e)
        {
            // The time window positions everything horizontally, so the time scale, data, cursor
            // and background are all invalidated.
            m_traceRenderer.InvalidateTimeScale();
            m_dataRenderer.InvalidateData();
            m_overlayRenderer.InvalidateCursor();
            m_traceRenderer.InvalidateBackground();
            InvalidateQuick();
        }

        private void menu_Remove(object sender, EventArgs e)
        {
            if (RemoveRequest != null)
            {
                RemoveRequest(this, EventArgs.Empty);
            }
        }

        private void m_traceData_SelectedDataChanged(object sender, EventArgs e)
        {
            // The value scale and scroll bar follow the selected series' scale group, so a
            // different selection can change both.
            m_traceRenderer.InvalidateValueScale();
            m_traceRenderer.InvalidateBackground();
            m_overlayRenderer.InvalidateCursor();
            UpdateScrollBar();
            InvalidateQuick();
        }

        private void m_traceData_NameChanged(object sender, EventArgs args)
        {
            // Only the key shows names, so only the key layer is invalidated.
            m_dataModelRender.Invalidate();
            InvalidateQuick();
        }

        protected virtual void OnCursorChanged(object sender, EventArgs e)
        {
            m_overlayRenderer.InvalidateCursor();
            InvalidateQuick();
        }

        private void m_traceDataModel_BeforeDataCleared(object sender, EventArgs e)
        {
            // The model raises this before clearing, which is the last point at which its series
            // can still be enumerated to unsubscribe from them.
            foreach (DisplayData displayData in m_traceDataModel)
            {
                UnregisterData(displayData);
            }
        }

        private void m_traceDataModel_DataVisibilityChanged(object sender, DataEventArgs args)
        {
            m_traceDataModel.GetVisibility(args.DisplayData);
            m_dataModelRender.Invalidate();
            m_traceRenderer.InvalidateBackground();
            m_dataRenderer.InvalidateData();
            InvalidateQuick();
        }

        private void m_traceData_DataRemoved(object sender, DataEventArgs e)
        {
            // Rectangles are recomputed first because one fewer key row moves the plot. The series
            // is then unsubscribed so it no longer repaints this control.
            UpdateRectangles();
            UnregisterData(e.DisplayData);
            m_traceRenderer.InvalidateBackground();
            m_dataRenderer.InvalidateData();
            InvalidateQuick();
        }

        private void m_traceData_DataAdded(object sender, DataEventArgs e)
        {
            // One more key row moves the plot, so layout is refreshed before the layers are
            // invalidated and the new series is subscribed.
            UpdateRectangles();
            m_dataRenderer.InvalidateData();
            m_traceRenderer.InvalidateBackground();
            RegisterData(e.DisplayData);
            InvalidateQuick();
        }

        public event EventHandler RemoveRequest = null;

        private void m_traceDataModel_GroupChanged(object sender, DataInformationEventArgs args)
        {
            // Moving a series to another scale group changes its vertical scale and possibly the
            // selected group's limits, so the scroll bar is also recomputed.
            m_traceRenderer.InvalidateBackground();
            m_dataRenderer.InvalidateData();
            m_traceRenderer.InvalidateValueScale();
            m_overlayRenderer.InvalidateCursor();
            UpdateScrollBar();
            InvalidateQuick();
        }

        private void DisplayData_UnitsChanged(object sender, EventArgs e)
        {
            // Units appear in the key, on the value scale and in the cursor readout. The data
            // itself is unchanged, so the data layer is not invalidated.
            m_dataModelRender.Invalidate();
            m_traceRenderer.InvalidateBackground();
            m_traceRenderer.InvalidateValueScale();
            m_overlayRenderer.InvalidateCursor();
            InvalidateQuick();
        }

        private void DisplayData_DataChanged(object sender, EventArgs e)
        {
            // New data can widen the scale group's extremes, so the scroll bar limits are
            // recomputed first.
            UpdateScrollBar();
            Rectangle dataRectangle = DataRectangle;
            Rectangle keyRectangle = KeyRectangle;

            // The sender may also be a sub-log, whose OffsetChanged is routed here. In that case
            // the cast yields null, and every series is invalidated instead of just one.
            DisplayData displayData = sender as DisplayData;
            m_traceRenderer.InvalidateValueScale();
            m_dataModelRender.Invalidate();
            m_overlayRenderer.InvalidateCursor();
            if (displayData != null)
            {
                m_dataRenderer.InvalidateData(displayData);
            }
            else
            {
                m_dataRenderer.InvalidateData();
            }

            // Only the plot and key areas are marked for repaint. They are bracketed by
            // SuspendRender and ResumeRender.
            SuspendRender();
            InvalidateQuick(dataRectangle);
            InvalidateQuick(keyRectangle);
            ResumeRender();
        }

        private void DisplayData_ColorChanged(object sender, EventArgs e)
        {
            // Only registered on DisplayData.ColorChanged, so the sender is the series whose
            // colour changed, and only its data is invalidated.
            DisplayData displayData = sender as DisplayData;
            m_dataRenderer.InvalidateData(displayData);
            m_traceRenderer.InvalidateBackground();
            m_dataModelRender.Invalidate();
            InvalidateQuick();
        }

        private void Trace_Resize(object sender, EventArgs e)
        {
            SuspendRender();

            // Refresh the cached rectangles first, because the padding below and all later
            // painting read them.
            UpdateRectangles();
            Rectangle dataRectangle = DataRectangle;
            Rectangle canvasRectangle = CanvasRectangle;
            // Aligns the scroll bar's track with the plot's top and bottom edges, minus 2 pixels.
            // For example, a data top of 40 with a canvas top of 0 gives a TopPadding of 38.
            m_axisScroll.TopPadding = dataRectangle.Top - canvasRectangle.Top - 2;
            m_axisScroll.BottomPadding = canvasRectangle.Bottom - dataRectangle.Bottom - 2;

            m_traceRenderer.InvalidateBackground();
            m_overlayRenderer.InvalidateCursor();
            m_dataRenderer.InvalidateData();
            m_traceRenderer.InvalidateValueScale();

            ResumeRender();
        }

        private void m_propertiesMenuItem_Click(object sender, EventArgs e)
        {
            if (m_traceDataModel.SelectedData != null)
            {
                // Math channels get the equation editor, and other channels get the general
                // properties dialog, which is given the series directly.
                if (m_traceDataModel.SelectedData.ChannelInformation is MathChannelInformation)
                {
                    EditMathChannelDialog dialog = new EditMathChannelDialog();
                    MathChannelInformation mathChannelInfo = m_traceDataModel.SelectedData.ChannelInformation as MathChannelInformation;
                    dialog.Color = m_traceDataModel.SelectedData.Color;
                    dialog.SetValues(mathChannelInfo, m_traceDataModel.SelectedData.SubLog.Log);
                    dialog.ChannelName = mathChannelInfo.Name;
                    dialog.TimeOperation = mathChannelInfo.TimeOperation;
                    dialog.UnitType = mathChannelInfo.UnitType;
                    dialog.LockName = true;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        mathChannelInfo.Description = dialog.Description;
                        mathChannelInfo.SetEquation(dialog.Equation, dialog.TimeOperation, dialog.VariableData);

                        // Name and unit type are only written back when the channel is not locked.
                        // The description, equation and colour are always applied after OK.
                        if (!mathChannelInfo.Locked)
                        {
                            mathChannelInfo.Name = dialog.ChannelName;
                            mathChannelInfo.UnitType = dialog.UnitType;
                        }

                        m_traceDataModel.SelectedData.Color = dialog.Color;
                    }
                }
                else
                {
                    DisplayDataPropertiesDialog properties = new DisplayDataPropertiesDialog();
                    properties.DisplayData = m_traceDataModel.SelectedData;
                    properties.ShowDialog();
                }
            }
        }

        private void m_removeMenuItem_Click(object sender, EventArgs e)
        {
            if (m_traceDataModel.SelectedData != null)
            {
                // The model raises DataRemoved, which unsubscribes the series and relays out the
                // key.
                m_traceDataModel.Remove(m_traceDataModel.SelectedData);
            }
        }

        private void menu_RemoveTrace(object sender, EventArgs e)
        {
            if (RemoveRequest != null)
            {
                RemoveRequest(this, EventArgs.Empty);
            }
        }

        private void m_addTraceNoteMenuItem_Click(object sender, EventArgs e)
        {
            TraceNoteDialog traceNoteDialog = new TraceNoteDialog();
            // The dialog is primed with the cursor's value and span. The note is created at those
            // same values, so only its text comes from the dialog.
            traceNoteDialog.StartTime = m_selection.Value;
            traceNoteDialog.Length = m_selection.Span;
            if (traceNoteDialog.ShowDialog() == DialogResult.OK)
            {
                AddNote(traceNoteDialog.Note, m_selection.Value, m_selection.Span);
            }
        }

        private void m_includeDataMenuItem_Click(object sender, EventArgs e)
        {
            m_selectedSection.Parent.Remove(m_selectedSection);
        }

        private void m_editInfoMenuItem_Click(object sender, EventArgs e)
        {
            EditNote(m_selectedNote);
        }

        private void m_removeInfoMenuItem_Click(object sender, EventArgs e)
        {
            RemoveNote(m_selectedNote);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            m_mouseDown = true;
            // In offset mode, a press only records the anchor time for the offset drag in
            // OnMouseMove.
            if (m_offsetMode)
            {
                m_firstPos = GetTimeAt(PointToClient(MousePosition));
                return;
            }

            // Reset the menu to its default for a press on empty space: only Remove Trace is
            // visible. The branches below then reveal the items that fit the area that was hit.
            if (m_menuCreated)
            {
                m_removeMenuItem.Visible = false;
                m_removeTraceMenuItem.Visible = true;
                m_menuItemSeperator.Visible = false;
                m_addTraceNoteMenuItem.Visible = false;
                m_propertiesMenuItem.Visible = false;
                m_includeDataMenuItem.Visible = false;
                m_editInfoMenuItem.Visible = false;
                m_removeInfoMenuItem.Visible = false;
            }

            if (MouseOverMenu(e.Location))
            {
                DisplayData data = GetDataAt(e.Location);
                int indexOffset = 0;
                // The hit box for the visibility toggle is 13 px wide at the key's left edge. It
                // shifts 5 px further left on the selected row when there is more than one series.
                if (data == m_traceDataModel.SelectedData && m_traceDataModel.Count > 1)
                {
                    indexOffset = 5;
                }
                Rectangle rectToSelect = Rectangle.FromLTRB(m_keyRectangle.Left - indexOffset, m_keyRectangle.Top, m_keyRectangle.Left - indexOffset + 13, m_keyRectangle.Bottom);

                if (rectToSelect.Contains(e.Location))
                {
                    // Clicking the toggle flips visibility without changing which series is
                    // selected.
                    bool visibility = m_traceDataModel.GetVisibility(data);
                    m_traceDataModel.SetVisibility(data, !visibility);
                }
                else
                {
                    // Selecting a row, or a null row, decides whether the menu offers channel
                    // items or Remove Trace.
                    m_traceDataModel.SelectedData = data;

                    if (m_menuCreated)
                    {
                        m_removeMenuItem.Visible = m_traceDataModel.SelectedData != null;
                        m_removeTraceMenuItem.Visible = m_traceDataModel.SelectedData == null;
                        m_propertiesMenuItem.Visible = m_traceDataModel.SelectedData != null;
                        m_menuItemSeperator.Visible = m_traceDataModel.SelectedData != null;
                    }

                    if (e.Button == MouseButtons.Left)
                    {
                        // A left press on a row starts dragging that series. OnDragDrop on the
                        // target control moves it between traces.
                        DoDragDrop(new TraceDragObject(this, m_traceDataModel.SelectedData), DragDropEffects.Move);
                    }
                }
            }
            else
            {
                m_selectedSection = MouseOverDeletedSection(e.Location);
                if (m_selectedSection != null)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        m_selectedSection.Colapsed = !m_selectedSection.Colapsed;
                        return;
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        m_includeDataMenuItem.Visible = true;
                        m_removeTraceMenuItem.Visible = false;
                        m_menuItemSeperator.Visible = false;
                        return;
                    }
                }
                else
                {
                    // Below the plot, a left press on a note opens its editor. A right press
                    // prepares the note items for the context menu.
                    m_selectedNote = MouseOverInfoItem(e.Location);

                    if (m_selectedNote != null)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            EditNote(m_selectedNote);
                            return;
                        }
                        else if (e.Button == MouseButtons.Right)
                        {
                            m_removeInfoMenuItem.Visible = true;
                            m_editInfoMenuItem.Visible = true;
                            m_includeDataMenuItem.Visible = false;
                            m_removeTraceMenuItem.Visible = false;
                            m_menuItemSeperator.Visible = true;
                            return;
                        }
                    }
                }

                double time = GetTimeAt(e.Location);

                // Inside the window, a left press either grabs the cursor, if OnMouseMove flagged
                // the pointer as over it, or starts a new zero-width selection at the press time.
                if (m_range.Contains(time))
                {
                    if (m_menuCreated)
                    {
                        m_menuItemSeperator.Visible = true;
                        m_addTraceNoteMenuItem.Visible = true;
                    }

                    if (e.Button == MouseButtons.Left)
                    {
                        if (m_mouseOverCursor)
                        {
                            m_mouseDownOnCursor = true;
                        }
                        else
                        {
                            m_selectionDown = true;
                            m_firstPos = time;
                            m_selection.Set(time, 0);
                        }
                    }
                }
                else if (time < m_range.Start && e.Button == MouseButtons.Left)
                {
                    // A press left of the window starts a selection whose anchor is the raw press
                    // time, but whose cursor is clamped to Range.Start.
                    m_selectionDown = true;
                    m_firstPos = time;
                    m_selection.Set(m_range.Start, 0);
                }
                else if (time > m_range.End && e.Button == MouseButtons.Left)
                {
                    // A press right of the window works the same way, with the cursor clamped to
                    // Range.End.
                    m_selectionDown = true;
                    m_firstPos = time;
                    m_selection.Set(m_range.End, 0);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            double time;
            // Each move adds the time travelled since the last event to the sub-log offset and
            // then resets the anchor. For example, moving from 1000 to 1050 adds 50.
            if (m_offsetMode && m_mouseDown)
            {
                time = GetTimeAt(e.Location);

                m_traceDataModel.SelectedData.SubLog.Offset += (time - m_firstPos);
                m_firstPos = time;

                InvalidateQuick();
            }
            else if (!m_offsetMode)
            {
                // Over the key band or a note, the pointer becomes a hand and no cursor or
                // selection handling runs.
                if (MouseOverMenu(e.Location) || 
                    MouseOverInfoItem(e.Location) != null)
                {
                    Cursor = Cursors.Hand;
                }
                else
                {
                    time = GetTimeAt(e.Location);
                    float position = GetPositionAt(m_selection.Value);
                    bool withinTimeRange = m_range.Contains(time);

                    // The cursor counts as under the pointer within 3 pixels either side of its
                    // drawn position, or at any X while it is already grabbed. This is never the
                    // case during a selection drag or outside the time window.
                    if (((e.X >= position - 3 &&
                        e.X <= position + 3) ||
                        m_mouseDownOnCursor) &&
                        m_selectionDown == false &&
                        withinTimeRange)
                    {
                        Cursor = Cursors.VSplit;
                        m_mouseOverCursor = true;
                    }
                    else
                    {
                        Cursor = Cursors.Default;
                        m_mouseOverCursor = false;
                    }

                    if (m_mouseDownOnCursor)
                    {
                        // A grabbed cursor follows the mouse, but stays at its last in-window time
                        // when the mouse leaves the window.
                        if (withinTimeRange)
                        {
                            m_selection.Value = time;
                        }
                    }

                    if (m_selectionDown)
                    {
                        if (withinTimeRange)
                        {
                            // The span runs from the current time back to the anchor. For example,
                            // pressing at 2000 and moving to 2600 gives Set(2600, -600).
                            m_selection.Set(time, -time + m_firstPos);
                        }
                        else if (time < m_range.Start)
                        {
                            // Outside the window, the moving end is clamped to the window edge
                            // while the anchor is kept.
                            m_selection.Set(m_range.Start, -m_range.Start + m_firstPos);
                        }
                        else if (time > m_range.End)
                        {
                            m_selection.Set(m_range.End, -m_range.End + m_firstPos);
                        }
                    }

                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Ends every drag mode, including offset mode, so the Move Offset item applies to one
            // drag only.
            m_mouseDownOnCursor = false;
            m_selectionDown = false;
            m_mouseDown = false;
            m_offsetMode = false;
            Cursor = Cursors.Default;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Renderers are disposed, then series, cursor and window handlers are detached, so no
            // model can call back into the disposed control.
            m_traceRenderer.Dispose();
            m_dataRenderer.Dispose();
            m_overlayRenderer.Dispose();
            m_subLogRenderer.Dispose();
            m_dataModelRender.Dispose();
            m_infoBarRender.Dispose();

            foreach (DisplayData displayData in m_traceDataModel)
            {
                UnregisterData(displayData);
            }

            if (m_selection != null)
            {
                m_selection.SelectionChanged -= m_cursorChangedHandle;
            }

            if (m_range != null)
            {
                m_range.SelectionChanged -= m_rangeChangedHandle;
            }

            m_traceDataModel.Dispose();
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            // Only TraceDragObject payloads are accepted, and only as a move.
            TraceDragObject dragObj = (drgevent.Data.GetData(typeof(TraceDragObject))) as TraceDragObject;
            if (dragObj != null)
            {
                drgevent.Effect = DragDropEffects.Move;
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            TraceDragObject traceDragObj = (drgevent.Data.GetData(typeof(TraceDragObject))) as TraceDragObject;
            if (traceDragObj != null)
            {
                if (drgevent.Effect == DragDropEffects.Move)
                {
                    // A move from another Trace removes the series from the source model before
                    // adding it here. A drop back onto the same control changes nothing.
                    if (traceDragObj.Source != this)
                    {
                        if (traceDragObj.Source != null)
                        {
                            traceDragObj.Source.Data.Remove(traceDragObj.DisplayData);
                        }
                        m_traceDataModel.Add(traceDragObj.DisplayData);
                    }
                }
                else if (drgevent.Effect == DragDropEffects.Copy)
                {
                    // A copy adds the series here without removing it from its source.
                    m_traceDataModel.Add(traceDragObj.DisplayData);
                }
            }
        }

        protected override void OnPaintCanvas(PaintEventArgs e)
        {
            // Screen painting always uses the Screen style and the cached canvas layout, and
            // clears to the fixed background colour first.
            m_renderStyle = RenderStyle.Screen;
            e.Graphics.ResetClip();
            e.Graphics.Clear(BackColor);
            m_traceRenderer.Paint(e.Graphics, m_renderStyle,
                this, GetDataRectangle(CanvasRectangle));

            m_dataModelRender.Paint(e.Graphics, m_renderStyle,
                this, GetKeyRectangle(CanvasRectangle));

            m_infoBarRender.Paint(e.Graphics, m_renderStyle,
                this, GetInfoRectangle(CanvasRectangle));

            m_dataRenderer.Paint(e.Graphics, m_renderStyle,
                this, GetDataRectangle(CanvasRectangle));

            m_overlayRenderer.Paint(e.Graphics, m_renderStyle,
                this, GetDataRectangle(CanvasRectangle));

            m_subLogRenderer.Paint(e.Graphics, m_renderStyle,
                this, GetDataRectangle(CanvasRectangle), 
                GetInfoRectangle(CanvasRectangle));
        }

        protected virtual ContextMenuStrip SetUpMenus()
        {
            // Item texts come from the localized Strings resources.
            m_offsetDataMenuItem = new ToolStripMenuItem(Strings.MoveOffset);
            m_clearOffsetDataMenuItem = new ToolStripMenuItem(Strings.ClearOffset);
            m_removeInfoMenuItem = new ToolStripMenuItem(Strings.RemoveNote);
            m_editInfoMenuItem = new ToolStripMenuItem(Strings.EditInfo + "...");
            m_includeDataMenuItem = new ToolStripMenuItem(Strings.IncludeData);
            m_removeTraceMenuItem = new ToolStripMenuItem(Strings.RemoveTrace);
            m_addTraceNoteMenuItem = new ToolStripMenuItem(Strings.AddNote);
            m_removeMenuItem = new ToolStripMenuItem(Strings.RemoveChannel);
            m_propertiesMenuItem = new ToolStripMenuItem(Strings.Properties);

            // Menu order: note, section and channel items, a separator, then remove and properties
            // items, a second separator, then the offset items. OnMouseDown only changes
            // visibility, never order.
            m_menu.Items.Add(m_editInfoMenuItem);
            m_menu.Items.Add(m_includeDataMenuItem);
            m_menu.Items.Add(m_addTraceNoteMenuItem);
            m_menu.Items.Add(m_removeMenuItem);
            m_menu.Items.Add(m_menuItemSeperator);
            m_menu.Items.Add(m_removeInfoMenuItem);
            m_menu.Items.Add(m_removeTraceMenuItem);
            m_menu.Items.Add(m_propertiesMenuItem);
            m_menu.Items.Add(m_menuItemSeperator3);
            m_menu.Items.Add(m_offsetDataMenuItem);
            m_menu.Items.Add(m_clearOffsetDataMenuItem);

            m_offsetDataMenuItem.Click += new EventHandler(m_offsetDataMenuItem_Click);
            m_clearOffsetDataMenuItem.Click += new EventHandler(m_clearOffsetDataMenuItem_Click);
            m_editInfoMenuItem.Click += new EventHandler(m_editInfoMenuItem_Click);
            m_removeInfoMenuItem.Click += new EventHandler(m_removeInfoMenuItem_Click);
            m_includeDataMenuItem.Click += new EventHandler(m_includeDataMenuItem_Click);
            m_removeTraceMenuItem.Click += new EventHandler(menu_RemoveTrace);
            m_removeMenuItem.Click += new EventHandler(m_removeMenuItem_Click);
            m_propertiesMenuItem.Click += new EventHandler(m_propertiesMenuItem_Click);
            m_addTraceNoteMenuItem.Click += new EventHandler(m_addTraceNoteMenuItem_Click);

            // Must be set before any OnMouseDown touches the item fields. The constructor calls
            // this method first.
            m_menuCreated = true;

            return m_menu;
        }

        private void m_clearOffsetDataMenuItem_Click(object sender, EventArgs e)
        {
            if (m_traceDataModel.SelectedData != null && m_traceDataModel.SelectedData.SubLog != null)
            {
                // Setting the offset to zero raises the sub-log's OffsetChanged, which
                // DisplayData_DataChanged turns into a repaint.
                m_traceDataModel.SelectedData.SubLog.Offset = 0;
            }
        }

        private void m_offsetDataMenuItem_Click(object sender, EventArgs e)
        {
            if (m_traceDataModel.SelectedData != null && m_traceDataModel.SelectedData.SubLog != null)
            {
                // Only arms offset mode. The drag itself happens on the next press and move.
                m_offsetMode = true;
                Cursor = Cursors.SizeWE;
            }
        }

        private bool MouseOverMenu(Point point)
        {
            Rectangle keyRectangle = KeyRectangle;
            // Only the vertical position is tested. Both bounds are strict, so the key's top and
            // bottom edge rows do not count.
            if (point.Y > keyRectangle.Top && point.Y < keyRectangle.Bottom)
            {
                return true;
            }
            return false;
        }

        private Section MouseOverDeletedSection(Point point)
        {
            return null;
        }

        private InfomationNote MouseOverInfoItem(Point point)
        {
            Rectangle dataRectangle = DataRectangle;
            Rectangle infoRectangle = InformationRectangle;
            // Notes are hit within 8.5 pixels either side of their start time, and only inside the
            // information strip. When notes overlap, the first in list order wins.
            if (point.Y > infoRectangle.Top && point.Y < infoRectangle.Bottom)
            {
                foreach (InfomationNote note in m_notes)
                {
                    float time = PositionFromTime(note.Time) + dataRectangle.Left;
                    if (point.X >= time - 8.5f &&
                        point.X <= time + 8.5f)
                    {
                        return note;
                    }
                }
            }
            return null;
        }



        private double TimeFromPosition(float position)
        {
            Rectangle dataRectangle = DataRectangle;
            // Scale is pixels per time unit. For example, a 1000 px width over a span of 10000
            // gives 0.1, so position 250 maps to Start + 2500.
            float scale = (float)dataRectangle.Width / (float)m_range.Span;
            return (double)position / scale + m_range.Start;
        }

        private double TimeFromLength(float length)
        {
            Rectangle dataRectangle = DataRectangle;
            float scale = (float)dataRectangle.Width / (float)m_range.Span;
            // Converts a pixel length to a time length with no Start offset. With 0.1 pixels per
            // unit, 30 px becomes 300.
            return (double)length / scale;
        }

        private float PositionFromTime(double time)
        {
            Rectangle dataRectangle = DataRectangle;
            float scale = (float)dataRectangle.Width / (float)m_range.Span;
            // The inverse of TimeFromPosition: time 2500 with Start 0 and scale 0.1 gives 250 px
            // from the plot's left edge.
            return (float)(time - m_range.Start) * scale;
        }

        private void EditNote(InfomationNote note)
        {
            TraceNoteDialog editNote = new TraceNoteDialog();
            editNote.Note = note.Note;
            editNote.StartTime = note.Time;
            editNote.Length = note.Length;
            // Only the note text is written back. Start time and length shown in the dialog are
            // not taken from it.
            if (editNote.ShowDialog() == DialogResult.OK)
            {
                note.Note = editNote.Note;
            }
        }

        #region ITimeDisplayControl Members

        public bool ShowTimeAxis
        {
            get
            {
                return m_showtimeAxis;
            }
            set
            {
                // Only an actual change updates the bottom margin and invalidates the background
                // and data layers.
                if (m_showtimeAxis != value)
                {
                    m_showtimeAxis = value;

                    if (!m_showtimeAxis)
                    {
                        m_padding = new Padding(70, 10, 22, 16);
                    }
                    else
                    {
                        m_padding = new Padding(70, 10, 22, 50);
                    }

                    m_traceRenderer.InvalidateBackground();
                    m_dataRenderer.InvalidateData();
                }
            }
        }

        #endregion

        #region IKeyControl Members

        public int ValueColumnWidth
        {
            // All four value column widths are fixed at 120 pixels.
            get { return 120; }
        }

        public int MaximumValueColumnWidth
        {
            get { return 120; }
        }

        public int MinimumValueColumnWidth
        {
            get { return 120; }
        }

        public int AverageValueColumnWidth
        {
            get { return 120; }
        }

        public Color KeyTextColor
        {
            get { return BackColor; }
        }

        public Font KeyTextFont
        {
            // Its height sets the key row height used by GetDataAt, GetDataRectangle and
            // GetKeyRectangle.
            get { return new Font("Tahoma", 10); }
        }

        #endregion

        #region IDisplayControl Members

        public Rectangle DataRectangle
        {
            get { return m_dataRectangle; }
        }

        #endregion

        #region IKeyControl Members

        public Rectangle KeyRectangle
        {
            get { return m_keyRectangle; }
        }

        #endregion

        #region IInformationControl Members

        public Rectangle InformationRectangle
        {
            get { return m_infoRectangle; }
        }

        #endregion

        #region IDataControl Members

        public Rectangle GetDataRectangle(Rectangle displayRectangle)
        {
            Font textFont = KeyTextFont;
            // Space above the plot is reserved for one key row per series, each KeyTextFont.Height
            // + 3 pixels tall.
            int keyHeight = (textFont.Height + 3) * m_traceDataModel.Count;

            Rectangle dataRectangle = Rectangle.FromLTRB(displayRectangle.Left + m_padding.Left,
                displayRectangle.Top + m_padding.Top + keyHeight,
                displayRectangle.Right - m_padding.Right,
                displayRectangle.Bottom - m_padding.Bottom);

            // The plot is kept at least 2.8 times as wide as it is tall. For example, a 700 by 500
            // area becomes 700 by 250, shifted down by 125 to stay vertically centred.
            if ((float)dataRectangle.Width / (float)dataRectangle.Height < 2.8f)
            {
                float height = dataRectangle.Width / 2.8f;
                dataRectangle.Y = (int)Math.Round(dataRectangle.Y + ((dataRectangle.Height - height)/ 2f));
                dataRectangle.Height = (int)Math.Round(height);
            }

            return dataRectangle;
        }

        public Rectangle GetKeyRectangle(Rectangle displayRectangle)
        {
            Font textFont = KeyTextFont;
            int keyHeight = (textFont.Height + 3) * m_traceDataModel.Count;
            Rectangle dataRectangle = GetDataRectangle(displayRectangle);
            // Sits directly above the plot with a 2 pixel gap, so it follows the plot down when
            // GetDataRectangle centres it.
            return new Rectangle(dataRectangle.Left, dataRectangle.Top - 2 - keyHeight, dataRectangle.Width, keyHeight);
        }

        public Rectangle GetInfoRectangle(Rectangle displayRectangle)
        {
            Rectangle dataRectangle = GetDataRectangle(displayRectangle);
            // An 11 pixel strip beginning 3 pixels below the plot and spanning its width, where
            // notes are hit-tested.
            return Rectangle.FromLTRB(dataRectangle.Left,
                dataRectangle.Bottom + 3, dataRectangle.Right,
                dataRectangle.Bottom + 14);
        }

        #endregion
    }
}
