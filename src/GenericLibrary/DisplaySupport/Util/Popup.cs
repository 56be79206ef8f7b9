/*
 * Hosts a single control in a ToolStripDropDown through a ToolStripControlHost and keeps that host
 * the size of the popup. Show places the popup under a control, moves it left to stay on screen,
 * and flips it above when there is no room below. On opening, an optional fade starts at opacity
 * 0, and a timer raises it in steps until it is opaque; closing stops the timer and restores full
 * opacity.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Util
{
   /// <summary>
   /// A drop-down window that hosts one control, sized to the popup.
   /// </summary>
   public class Popup : ToolStripDropDown
   {
      /// <summary>
      /// Each timer tick adds 1/5 to the opacity, so a fade takes five ticks, about 100 ms at the
      /// 20 ms interval.
      /// </summary>
      private const int FadeSteps = 5;

      private Control m_content;
      private ToolStripControlHost m_host;
      private bool m_focusOnOpen = true;
      private bool m_useFadeEffect;
      private Timer m_fadeTimer;

      public Popup()
      {
         // With AutoSize off, the drop-down keeps the size it is given from the content.
         AutoSize = false;
         Padding = Padding.Empty;
         Margin = Padding.Empty;
      }

      public Popup(Control content)
         : this()
      {
         Content = content;
      }

      /// <summary>
      /// The hosted control. Setting it replaces the previous one and sizes the popup to it.
      /// </summary>
      public Control Content
      {
         get { return m_content; }
         set
         {
            // Setting the same control again returns early, so no second host is built for it.
            if (m_content == value)
            {
               return;
            }
            // Clearing the items drops the old host before the new control is wrapped.
            Items.Clear();
            m_host = null;
            m_content = value;
            if (m_content != null)
            {
               m_host = new ToolStripControlHost(m_content);
               m_host.AutoSize = false;
               m_host.Margin = Padding.Empty;
               m_host.Padding = Padding.Empty;
               Items.Add(m_host);
               // The popup takes the control's size, and the host matches it; OnSizeChanged then
               // keeps the two matched.
               Size = m_content.Size;
               m_host.Size = m_content.Size;
            }
         }
      }

      /// <summary>
      /// Whether the hosted control takes the focus when the popup opens.
      /// </summary>
      public bool FocusOnOpen
      {
         get { return m_focusOnOpen; }
         set { m_focusOnOpen = value; }
      }

      /// <summary>
      /// Whether the popup fades in when it opens.
      /// </summary>
      public bool UseFadeEffect
      {
         get { return m_useFadeEffect; }
         set { m_useFadeEffect = value; }
      }

      /// <summary>
      /// Shows the popup below the control.
      /// </summary>
      public void Show(Control control)
      {
         Show(control, control.ClientRectangle);
      }

      /// <summary>
      /// Shows the popup below area, given in the control's client coordinates, or above it where
      /// the screen has no room below.
      /// </summary>
      public void Show(Control control, Rectangle area)
      {
         Rectangle screenArea = control.RectangleToScreen(area);
         Rectangle workingArea = Screen.FromControl(control).WorkingArea;
         Point location = new Point(screenArea.Left, screenArea.Bottom);
         // When the popup would run past the right edge, it moves left. For example, with a right
         // edge of 1920 and a width of 300, a left of 1800 becomes 1620, but never less than the
         // working area's left edge.
         if (location.X + Width > workingArea.Right)
         {
            location.X = Math.Max(workingArea.Left, workingArea.Right - Width);
         }
         // The popup flips above only when it fits there; if neither side has room, it stays
         // below.
         if (location.Y + Height > workingArea.Bottom && screenArea.Top - Height >= workingArea.Top)
         {
            location.Y = screenArea.Top - Height;
         }
         Show(location);
      }

      protected override void OnSizeChanged(EventArgs e)
      {
         base.OnSizeChanged(e);
         if (m_host != null)
         {
            // The host fills the popup, less its padding, whenever the popup is resized.
            m_host.Size = new Size(Width - Padding.Horizontal, Height - Padding.Vertical);
         }
      }

      protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
      {
         if (m_useFadeEffect)
         {
            // Opacity is set to 0 before the base opening runs, so the popup first appears
            // invisible.
            Opacity = 0;
         }
         base.OnOpening(e);
      }

      protected override void OnOpened(EventArgs e)
      {
         base.OnOpened(e);
         if (m_focusOnOpen && m_content != null)
         {
            m_content.Focus();
         }
         if (m_useFadeEffect)
         {
            // The timer is created once and reused on each later opening.
            if (m_fadeTimer == null)
            {
               m_fadeTimer = new Timer();
               m_fadeTimer.Interval = 20;
               m_fadeTimer.Tick += new EventHandler(m_fadeTimer_Tick);
            }
            m_fadeTimer.Start();
         }
      }

      protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
      {
         if (m_fadeTimer != null)
         {
            m_fadeTimer.Stop();
         }
         // Opacity is reset to 1, so a later opening without the fade is not left
         // part-transparent.
         Opacity = 1;
         base.OnClosed(e);
      }

      private void m_fadeTimer_Tick(object sender, EventArgs e)
      {
         // The opacity is capped at 1.0, and the timer stops once it reaches that.
         double opacity = Math.Min(1.0, Opacity + 1.0 / FadeSteps);
         Opacity = opacity;
         if (opacity >= 1.0)
         {
            m_fadeTimer.Stop();
         }
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && m_fadeTimer != null)
         {
            m_fadeTimer.Dispose();
            m_fadeTimer = null;
         }
         base.Dispose(disposing);
      }
   }
}
