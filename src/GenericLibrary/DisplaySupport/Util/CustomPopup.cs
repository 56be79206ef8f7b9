using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Util
{
   /// <summary>
   /// Abstract Base Class for Custom Popup Windows
   /// </summary>
   public abstract class CustomPopup
   {
      #region " Event Handlers "

      public event EventHandler Closed;
      public event EventHandler Closing;

      #endregion " Event Handlers "

      /// <summary>
      /// Data that is associated with this popup by its caller.
      /// </summary>
      public object Tag
      {
         get { return m_tag; }
         set { m_tag = value; }
      }

      /// <summary>
      /// Whether the popup is open or closed
      /// </summary>
      public bool Visible
      {
         get { return m_visible; }
      }

      /// <summary>
      /// Focus on the popup.
      /// </summary>
      public void Focus()
      {
         // Focuses the hosted control rather than the popup itself.
         m_popup.Content.Focus();
      }

      /// <summary>
      /// The Lorvabex popup contains the custom popup.
      /// </summary>
      protected Popup m_popup;

      private object m_tag;
      private bool m_visible;

      /// <summary>
      /// Constructor that creates a popup wrapper around the controls passed in by content.
      /// </summary>
      /// <param name="content">Base Control to Display</param>
      public CustomPopup(Control content)
      {
         m_popup = new Popup(content);
         m_popup.FocusOnOpen = true;
         m_popup.Closed += new ToolStripDropDownClosedEventHandler(popup_Closed);

         m_popup.Closing += new ToolStripDropDownClosingEventHandler(m_popup_Closing);
      }

      private void m_popup_Closing(object sender, ToolStripDropDownClosingEventArgs e)
      {
         // The closing arguments are passed through unchanged, so a Closing handler can cast them
         // to ToolStripDropDownClosingEventArgs to read the reason or set Cancel.
         OnClosing(e);
      }

      protected virtual void OnClosing(EventArgs args)
      {
         if (Closing != null)
         {
            Closing(this, args);
         }
      }

      private void popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
      {
         // Cleared before handlers run, so they already see Visible as false.
         m_visible = false;
         if (Closed != null)
         {
            // The close reason is not forwarded to Closed handlers.
            Closed(this, System.EventArgs.Empty);
         }
      }

      /// <summary>
      /// Show the custom popup.
      /// </summary>
      public void Show()
      {
         m_popup.Show();
         // Set only after Show returns. Closed is the only place that clears it.
         m_visible = true;
      }

      public void Show(Control control)
      {
         m_popup.Show(control);
         m_visible = true;
      }

      public void Show(Control control, Rectangle rect)
      {
         m_popup.Show(control, rect);
         m_visible = true;
      }

      public void Show(Control control, Point point)
      {
         m_popup.Show(control, point);
         m_visible = true;
      }
   }
}
