namespace VelteLor.Dialogs
{
	partial class Dialog_ReloadCheck
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialog_ReloadCheck));
			this.MessageLabel = new System.Windows.Forms.Label();
			this.Check_NeverConfirm = new System.Windows.Forms.CheckBox();
			this.Button_Yes = new System.Windows.Forms.Button();
			this.Button_No = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// MessageLabel
			// 
			resources.ApplyResources(this.MessageLabel, "MessageLabel");
			this.MessageLabel.Name = "MessageLabel";
			// 
			// Check_NeverConfirm
			// 
			resources.ApplyResources(this.Check_NeverConfirm, "Check_NeverConfirm");
			this.Check_NeverConfirm.Name = "Check_NeverConfirm";
			this.Check_NeverConfirm.UseVisualStyleBackColor = true;
			// 
			// Button_Yes
			// 
			resources.ApplyResources(this.Button_Yes, "Button_Yes");
			this.Button_Yes.Name = "Button_Yes";
			this.Button_Yes.UseVisualStyleBackColor = true;
			this.Button_Yes.Click += new System.EventHandler(this.Button_Yes_Click);
			// 
			// Button_No
			// 
			resources.ApplyResources(this.Button_No, "Button_No");
			this.Button_No.Name = "Button_No";
			this.Button_No.UseVisualStyleBackColor = true;
			this.Button_No.Click += new System.EventHandler(this.Button_No_Click);
			// 
			// Dialog_ReloadCheck
			// 
			this.AcceptButton = this.Button_Yes;
			this.CancelButton = this.Button_No;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.Check_NeverConfirm);
			this.Controls.Add(this.Button_Yes);
			this.Controls.Add(this.Button_No);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Dialog_ReloadCheck";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.CheckBox Check_NeverConfirm;
		private System.Windows.Forms.Button Button_Yes;
		private System.Windows.Forms.Button Button_No;
	}
}
