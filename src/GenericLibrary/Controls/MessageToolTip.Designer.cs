namespace com.Lorvabex.GenericLibrary.Controls
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	partial class MessageToolTip
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private Label headingLabel;
        private Label msgLabel;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageToolTip));
			this.headingLabel = new System.Windows.Forms.Label();
			this.msgLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// headingLabel
			// 
			resources.ApplyResources(this.headingLabel, "headingLabel");
			this.headingLabel.BackColor = System.Drawing.Color.Transparent;
			this.headingLabel.ForeColor = System.Drawing.SystemColors.InfoText;
			this.headingLabel.Name = "headingLabel";
			// 
			// msgLabel
			// 
			resources.ApplyResources(this.msgLabel, "msgLabel");
			this.msgLabel.BackColor = System.Drawing.Color.Transparent;
			this.msgLabel.ForeColor = System.Drawing.SystemColors.InfoText;
			this.msgLabel.MaximumSize = new System.Drawing.Size(300, 500);
			this.msgLabel.Name = "msgLabel";
			// 
			// MessageToolTip
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this.msgLabel);
			this.Controls.Add(this.headingLabel);
			this.Name = "MessageToolTip";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

        #endregion

    }
}
