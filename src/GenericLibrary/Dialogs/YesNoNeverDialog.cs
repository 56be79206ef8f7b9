/*
 * Shows the text set through Caption above three buttons that close the dialog with DialogResult
 * Yes, No or Abort, where Abort stands for never. The button panel is kept horizontally centred
 * whenever the form resizes.
 */
using System;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Dialogs
{
   /// <summary>
   /// Yes No Never Dialog
   /// </summary>
   public partial class YesNoNeverDialog : Form
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public YesNoNeverDialog()
      {
         InitializeComponent();
      }

      public string Caption
      {
         get
         {
            return label1.Text;
         }
         set
         {
            label1.Text = value;
         }
      }

      protected override void OnSizeChanged(EventArgs e)
      {
         base.OnSizeChanged(e);

         // Uses the form's outer Width; for example, Width 400 and a panel2 Width of 240 give Left
         // 80 inside panel1.
         panel2.Left = this.Width / 2 - panel2.Width / 2;
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
   }
}
