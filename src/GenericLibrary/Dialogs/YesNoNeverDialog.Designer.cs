namespace com.Lorvabex.GenericLibrary.Dialogs
{
   partial class YesNoNeverDialog
   {
      private System.ComponentModel.IContainer components;

      private System.Windows.Forms.Button yesButton;
      private System.Windows.Forms.Button noButton;
      private System.Windows.Forms.Button neverButton;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Panel panel2;

      #region Windows Form Designer generated code

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YesNoNeverDialog));
         this.yesButton = new System.Windows.Forms.Button();
         this.noButton = new System.Windows.Forms.Button();
         this.neverButton = new System.Windows.Forms.Button();
         this.label1 = new System.Windows.Forms.Label();
         this.panel1 = new System.Windows.Forms.Panel();
         this.panel2 = new System.Windows.Forms.Panel();
         this.panel1.SuspendLayout();
         this.panel2.SuspendLayout();
         this.SuspendLayout();
         // 
         // yesButton
         // 
         this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
         resources.ApplyResources(this.yesButton, "yesButton");
         this.yesButton.Name = "yesButton";
         this.yesButton.UseVisualStyleBackColor = true;
         // 
         // noButton
         // 
         this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
         resources.ApplyResources(this.noButton, "noButton");
         this.noButton.Name = "noButton";
         this.noButton.UseVisualStyleBackColor = true;
         // 
         // neverButton
         // 
         this.neverButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
         resources.ApplyResources(this.neverButton, "neverButton");
         this.neverButton.Name = "neverButton";
         this.neverButton.UseVisualStyleBackColor = true;
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.panel2);
         resources.ApplyResources(this.panel1, "panel1");
         this.panel1.Name = "panel1";
         // 
         // panel2
         // 
         this.panel2.Controls.Add(this.yesButton);
         this.panel2.Controls.Add(this.noButton);
         this.panel2.Controls.Add(this.neverButton);
         resources.ApplyResources(this.panel2, "panel2");
         this.panel2.Name = "panel2";
         // 
         // YesNoNeverDialog
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.panel1);
         this.Controls.Add(this.label1);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "YesNoNeverDialog";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.panel1.ResumeLayout(false);
         this.panel2.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion
   }
}
