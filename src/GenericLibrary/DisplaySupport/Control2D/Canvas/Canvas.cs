/*
 * Draws a control through a back buffer that is allocated to match the area inside its border, and
 * coalesces repaint requests. InvalidateQuick joins requested rectangles into one pending dirty
 * area and queues the canvas with an invalidator that all canvases share. Render may be called on
 * any thread and moves itself onto the UI thread. It takes that pending area, clears and repaints
 * only that part of the buffer through OnPaintCanvas, and copies the buffer to the screen.
 * Resizing, a border change or handle creation rebuilds the buffer and a cached background bitmap,
 * and m_graphicsLock keeps these steps apart from painting and rendering.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using com.Lorvabex.GenericLibrary.Tools;
using com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Interfaces;
using com.Lorvabex.GenericLibrary.DisplaySupport.Themes;


namespace com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Canvas
{
    public class Canvas: Control, IDisposable
    {
        /// <summary>
        /// Shared by every canvas: it is created by the first constructor, and the last Dispose
        /// (when count falls to 0) disposes it and sets it to null.
        /// </summary>
        static private Invalidator m_invalidator;
        static int count = 0;

        private BufferedGraphicsContext m_context;
        private BufferedGraphics m_graphics;
        private bool m_suspendRender = false;
        private bool m_renderCalled = false;
        private IRenderer m_renderer = null;
        private bool m_disposed = false;
        private MethodInvoker m_renderInvoker;
        /// <summary>
        /// Pending dirty area in control coordinates; Rectangle.Empty means nothing is waiting.
        /// </summary>
        private Rectangle m_quickInvalidRect = Rectangle.Empty;
        /// <summary>
        /// Cached bitmap of the background colour plus border; it is cleared on resize and rebuilt
        /// on the next background paint.
        /// </summary>
        private Bitmap m_backGround;
        private BorderStyle m_borderStyle = BorderStyle.FixedSingle;
        protected bool m_useBackBuffer = true;
        /// <summary>
        /// Union of the requests made while rendering is suspended; ResumeRender replays it.
        /// </summary>
        private Rectangle m_rendercalledRectangle = Rectangle.Empty;
        private object m_graphicsLock = new object();
        /// <summary>
        /// The screen Graphics that the back buffer was allocated against; it is kept so
        /// m_graphics.Render() with no argument has a target.
        /// </summary>
        private Graphics m_canvasGraphics;
		public Canvas(bool useBackBuffer)
		{
            // The delegate is created once so Render can pass it to BeginInvoke from other threads
            // without allocating a new one each time.
            m_renderInvoker = new MethodInvoker(Render);

            ++count;
            if (m_invalidator == null)
		    {
                m_invalidator = new Invalidator();
            }

            m_useBackBuffer = useBackBuffer;


            // No OptimizedDoubleBuffer style is set; when m_useBackBuffer is true the
            // BufferedGraphics buffer does that work, and when it is false the base class paints
            // nothing itself.
            SetStyle(ControlStyles.UserMouse, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);

            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            


            // This is the application-wide buffer context, not one owned by this canvas.
            m_context = BufferedGraphicsManager.Current;
            Width = 10;
            Height = 10;
		}

        public Canvas()
            :this(true)
        {

        }

        public bool IsDisposed
        {
            get { return m_disposed; }
        }


        public IRenderer Renderer
        {
            get { return m_renderer; }
            // The renderer is given this canvas, and then a full standard Invalidate is requested.
            // Setting null just clears the field.
            set { m_renderer = value; 
                  if(m_renderer != null)
                  {
                      m_renderer.SetCanvas(this);
                  }
                  Invalidate();
                }
        }

        public new BorderStyle BorderStyle
        {
            set
            {                
                if (m_borderStyle != value)
                {                                       
                    // if we're currently rendering in our back-buffer, trying to dispose of the
                    // buffer will fail because it's currently in use, so enter our lock...                                        
                    lock (m_graphicsLock)
                    {
                        m_borderStyle = value;
                        if (m_graphics != null)
                        {
                            m_graphics.Dispose();
                        }
                    }

                    // Calling OnResize rebuilds the buffer and clears the background bitmap,
                    // because the area inside the border changes with the border width.
                    this.OnResize(EventArgs.Empty);
                    Invalidate();     
                }
            }
            get
            {
                return m_borderStyle;

            }

        }

       
        public override Rectangle DisplayRectangle
        {
            get
            {
                // Fixed3D uses Border3DSize, FixedSingle uses BorderSize and None uses 0. Example:
                // a 100x50 canvas with a 1-pixel single border gives (1,1)-(99,49), which is
                // 98x48.
                int borderWidth = 0;
                
                if (this.BorderStyle == BorderStyle.Fixed3D)
                {
                    borderWidth = SystemInformation.Border3DSize.Width;
                }
                else if (this.BorderStyle == BorderStyle.FixedSingle)
                {
                    borderWidth = SystemInformation.BorderSize.Width;
                }
                // Math.Max keeps right and bottom at least at the border offset, so a tiny control
                // gives an empty rectangle instead of a negative size.
                return Rectangle.FromLTRB(borderWidth, borderWidth,
                                    Math.Max(borderWidth,ClientRectangle.Right - borderWidth),
                                    Math.Max(borderWidth,ClientRectangle.Bottom - borderWidth)) ;
            }
        }
        

        protected virtual void OnBufferChanged(Graphics g)
        {

        }

        public Rectangle CanvasRectangle
        {
            get
            {
                int borderWidth = 0;
                if (this.BorderStyle == BorderStyle.Fixed3D)
                {
                    borderWidth = SystemInformation.Border3DSize.Width;
                }
                else if (this.BorderStyle == BorderStyle.FixedSingle)
                {
                    borderWidth = SystemInformation.BorderSize.Width;
                }
                // Same inset as DisplayRectangle but starting at 0,0 and at least 1x1; for example
                // 100 wide with a 2-pixel 3D border gives 96.
                return new Rectangle(0, 0, Math.Max(1, Width  - 2 * borderWidth), Math.Max(1, Height - 2 * borderWidth));
                
            }
        }

        public void SuspendRender()
        {
            m_suspendRender = true;
        }

        public void ResumeRender()
        {
            m_suspendRender = false;
            // Only replays when a request arrived during the suspension; ResumeRender with no
            // request queues nothing.
            if (m_renderCalled)
            {
                InvalidateQuick(m_rendercalledRectangle);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            
            if (m_useBackBuffer)
            {
                // Built only once per size: OnResize sets it to null, so the next background paint
                // draws the border into a new bitmap sized to the control.
                if (m_backGround == null)
                {
                    m_backGround = new Bitmap(Math.Max(1,Width), Math.Max(1,Height), pevent.Graphics);
                    Graphics g = Graphics.FromImage(m_backGround);
                    PaintEventArgs e = new PaintEventArgs(g, ClientRectangle);
                    //this is a bit of a cheat but its ok
                    e.Graphics.Clear(this.BackColor);
                    PaintBorder(e);
                    g.Dispose();
                }
                pevent.Graphics.DrawImageUnscaled(m_backGround, 0, 0);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {

            if (m_useBackBuffer)
            {
                lock (m_graphicsLock)
                {
                    // The buffer sits at DisplayRectangle's origin, so the control-space clip is
                    // shifted by that origin. Example: with a 1-pixel border, clip (10,10,20,20)
                    // becomes (9,9,20,20) in the buffer.
                    Graphics g = m_graphics.Graphics;
                    g.ResetClip();
                    g.Clear(BackColor);
                    Rectangle clipRect = e.ClipRectangle;
                    clipRect.Offset(-DisplayRectangle.X, -DisplayRectangle.Y);
                    OnPaintCanvas(new PaintEventArgs(g, clipRect));
                    // Copies the buffer to the paint Graphics for this WM_PAINT, unlike Render,
                    // which draws to the retained canvas Graphics.
                    m_graphics.Render(e.Graphics);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose does nothing.
            if (m_disposed)
            {
                return;
            }

            if (!m_disposed)
            {
                if (disposing)
                {
                    // The flag is set before the canvas leaves the queue, so InvalidateQuick and
                    // Render ignore it from this point.
                    m_disposed = true;
                    //the canvas has been disposed...remove it from the list of invalidations
                    m_invalidator.RemoveFromQueue(this);


                    lock (m_graphicsLock)
                    {

                        if (m_graphics != null)
                        {
                            //wait till timer tick has finished
                            do
                            {

                            } while (m_invalidator.IsQueued(this));

                            m_graphics.Dispose();
                        }

                        if (m_canvasGraphics != null)
                        {
                            m_canvasGraphics.Dispose();
                            m_canvasGraphics = null;
                        }

                    }

                    // The last live canvas releases the shared invalidator; a later constructor
                    // creates a new one.
                    count--;
                    if (count == 0)
                    {
                        if (!m_invalidator.IsDisposed)
                        {
                            m_invalidator.Dispose();
                        }
                        m_invalidator = null;
                    }

                    // Asks the shared buffer context to release its current buffer once that
                    // buffer is no longer in use.
                    m_context.Invalidate();

                    base.Dispose(disposing);
                }

            }
        }


        protected virtual void OnPaintCanvas(PaintEventArgs e)
        {
            if (m_renderer != null)
            {
                // With no renderer attached, nothing is drawn beyond the Clear done by the caller.
                m_renderer.Render(e);
            }
        }        

        protected void PaintBorder(PaintEventArgs e)
        {
            // Limits the edge fills to the clip rectangle; OnPaintBackground passes the whole
            // client rectangle when it builds the bitmap.
            e.Graphics.SetClip(e.ClipRectangle);

            if (this.BorderStyle == BorderStyle.Fixed3D)
            {

                if (ThemeManager.VisualStylesEnabled)
        {
                      TextBoxStates state = TextBoxStates.Normal;

                    Rectangle clientRect = ClientRectangle;

                    // Edges here use 0,0 and Width/Height rather than DisplayRectangle, because
                    // the border lies outside the display area.
                    Rectangle LeftBounds = new Rectangle(0, 0, SystemInformation.Border3DSize.Width, Height);
                    if (LeftBounds.IntersectsWith(e.ClipRectangle))
                    {
                        ThemeManager.DrawTextBox(e.Graphics, clientRect, LeftBounds, state);
                    }

                    Rectangle TopBounds = new Rectangle(0, 0, Width, SystemInformation.Border3DSize.Height);
                    if (TopBounds.IntersectsWith(e.ClipRectangle))
                    {
                        ThemeManager.DrawTextBox(e.Graphics, clientRect, TopBounds, state);
                    }

                    Rectangle RightBounds = new Rectangle(Width - SystemInformation.Border3DSize.Width, 0, Width, Height);
                    if (RightBounds.IntersectsWith(e.ClipRectangle))
                    {
                        ThemeManager.DrawTextBox(e.Graphics, clientRect, RightBounds, state);
                    }

                    Rectangle BottomBounds = new Rectangle(0, Height - SystemInformation.Border3DSize.Height, Width, SystemInformation.Border3DSize.Height);
                    if (BottomBounds.IntersectsWith(e.ClipRectangle))
                    {
                        ThemeManager.DrawTextBox(e.Graphics, clientRect, BottomBounds, state);
                    }

                }
                else
                {
                    ControlPaint.DrawBorder3D(e.Graphics, 0, 0, Width, Height, Border3DStyle.Sunken);
                }
            }
            else if (this.BorderStyle == BorderStyle.FixedSingle)
            {
                Rectangle bounds;

                bounds = new Rectangle(0, 0, SystemInformation.BorderSize.Width, Height);
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, bounds);
                }

                bounds = new Rectangle(0, 0, Width, SystemInformation.BorderSize.Height);
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, bounds);
                }

                bounds = new Rectangle(Width - SystemInformation.BorderSize.Width, 0, Width, Height);
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, bounds);
                }

                bounds = new Rectangle(0, Height - SystemInformation.BorderSize.Height, Width, SystemInformation.BorderSize.Height);
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, bounds);
                }

                // Width-1 and Height-1 keep the 1-pixel outline inside the control.
                e.Graphics.DrawRectangle(Pens.Black, 0, 0, Width - 1 , Height - 1);
            }
        }


        public void InvalidateQuick()
        {
            // Requests the whole area inside the border.
            InvalidateQuick(DisplayRectangle);
        }

        public void InvalidateQuick(Region region)
        {
            // The lock keeps the buffer from being replaced while its Graphics is used to measure
            // the region. If no buffer exists yet, the request is dropped.
            lock (m_graphicsLock)
            {
                if (m_graphics != null)
                {
                    try
                    {
                        //we need to use the same dimensions as DisplayRectangle so that
                        //we know where we are in the backbuffer
                        InvalidateQuick(Rectangle.Round(region.GetBounds(m_graphics.Graphics)));
                    }
                    catch (Exception e)
                    {
                        ExceptionTracker.Add(e, false);
                        // Measuring the region can throw; on failure the exception is logged and
                        // the whole display area is redrawn instead.
                        InvalidateQuick();
                    }
                }
           
            }
        }

        public void InvalidateQuick(Rectangle rect)
        {
            // Requests are dropped when the canvas cannot be seen or drawn: hidden, disposed,
            // without a parent, wholly outside the parent's client area, or 1 pixel or less in
            // either direction.
            if(!Visible) return;
            if (m_disposed) return;
            if(Parent == null) return;
            if (!(Parent.ClientRectangle.IntersectsWith(new Rectangle(Location , Size)))) return;
			if (Width <= 1) return;
			if (Height <= 1) return;
			// While suspended, requests are only collected, and nothing is queued until
			// ResumeRender.
			if (m_suspendRender)
            {
                m_renderCalled = true;
                if (m_rendercalledRectangle == Rectangle.Empty)
                {
                    m_rendercalledRectangle = rect;
                }
                else
                {
                    m_rendercalledRectangle = Rectangle.Union(m_rendercalledRectangle, rect);
                }
                return;
            }
            if (m_quickInvalidRect == Rectangle.Empty)
            {
                m_quickInvalidRect = rect;
            }
            else
            {                
                // Example: pending (0,0,10,10) and new (20,5,10,10) join into (0,0,30,15), so one
                // render covers both.
                m_quickInvalidRect = Rectangle.Union( m_quickInvalidRect, rect);
            }

            // The suspended-request record is cleared once a real queue entry exists.
            m_invalidator.Invalidate(this);
            m_renderCalled = false;
            m_rendercalledRectangle = Rectangle.Empty;
        }


        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (m_useBackBuffer)
            {
                lock (m_graphicsLock)
                {

                    if (m_graphics != null)
                    {
                        // m_graphics is set to null after disposing so later paths skip it instead
                        // of touching a disposed buffer.
                        m_graphics.Dispose();
                        // Mono's disposed buffer throws from Graphics rather than returning null
                        m_graphics = null;
                    }
                }
                if (m_backGround != null)
                {
                    m_backGround.Dispose();
                }
                m_backGround = null;
                // Without a window handle CreateGraphics cannot be used, so the buffer waits for
                // OnHandleCreated.
                if (IsHandleCreated)
                {
                    UpdateBuffer();
                }
            }
        }


        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);           

            if (m_useBackBuffer)
            {
                UpdateBuffer();
            }         
        }

        private void UpdateBuffer()
        {
            Rectangle bounds = DisplayRectangle;
            // The shared context is told the largest buffer it needs, which is the area inside the
            // border, at least 1x1.
            m_context.MaximumBuffer = new Size(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            // The buffer is placed at DisplayRectangle's origin; OnPaint and Render shift clip
            // rectangles by that same origin.
            Rectangle allocationRect = new Rectangle(bounds.X, bounds.Y,
                Math.Max(bounds.Width,1), Math.Max(bounds.Height,1));

            lock (m_graphicsLock)
            {

                if (m_graphics != null)
                {

                    if (m_graphics.Graphics != null)
                    {
                        m_graphics.Graphics.Dispose();
                    }
                    m_graphics.Dispose();

                }
                if (m_canvasGraphics != null)
                {
                    m_canvasGraphics.Dispose();
                }
                m_canvasGraphics = this.CreateGraphics();
                // Both the old buffer and the old screen Graphics are disposed before new ones are
                // made, under the lock, so Render and OnPaint never see a half-replaced pair.
                m_graphics = m_context.Allocate(m_canvasGraphics, allocationRect);
                m_graphics.Graphics.ResetTransform();
                m_graphics.Graphics.ResetClip();
                // Subclasses are told each time the buffer Graphics is replaced.
                OnBufferChanged(m_graphics.Graphics);
            }
        }


        internal virtual void Render()
        {
			// Called off the UI thread, Render re-posts itself asynchronously and returns at once.
			if (InvokeRequired)
			{
				BeginInvoke(m_renderInvoker);
				return;
			}

            try
            {

                if (m_disposed == false)
                {
                    // Without a handle the pending area is left untouched, so it is drawn on a
                    // later Render.
                    if (!IsHandleCreated)
                    {
                        //we need to handle the handle, but only when the canvas is ready
                    }
                    else
                    {
                        Rectangle clipRect = m_quickInvalidRect;                        
                        // The pending area is taken and cleared before drawing, so requests
                        // arriving during the draw start a new area.
                        m_quickInvalidRect = Rectangle.Empty;

                        lock (m_graphicsLock)
                        {

                            // An Empty pending area means another Render already drew it, so
                            // nothing is done.
                            if (m_graphics != null && 
                                m_graphics.Graphics != null && 
                                clipRect != Rectangle.Empty)
                            {

                                Graphics g = m_graphics.Graphics;
                                clipRect.Offset(-DisplayRectangle.X, -DisplayRectangle.Y);
                                g.SetClip(clipRect);
                                //Include this call to clear the canvas 
                                g.Clear(BackColor);

                                OnPaintCanvas(new PaintEventArgs(g, clipRect));
                                // Pushes the buffer to the retained canvas Graphics instead of
                                // waiting for a WM_PAINT.
                                m_graphics.Render();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and written to the console but not rethrown, so one failed
                // render does not stop later renders.
                ExceptionTracker.Add(e, false);
                Console.WriteLine("Error in Render: " + e.Message);
            }
        }


    }



}
