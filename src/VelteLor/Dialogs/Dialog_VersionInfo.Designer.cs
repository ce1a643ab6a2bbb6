namespace VelteLor.Dialogs
{
	partial class Dialog_VersionInfo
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialog_VersionInfo));
			this.Picture_Logo = new System.Windows.Forms.PictureBox();
			this.Label_ToolName = new System.Windows.Forms.Label();
			this.Label_Version = new System.Windows.Forms.Label();
			this.Button_OK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.Picture_Logo)).BeginInit();
			this.SuspendLayout();
			// 
			// Picture_Logo
			// 
			resources.ApplyResources(this.Picture_Logo, "Picture_Logo");
			this.Picture_Logo.Name = "Picture_Logo";
			this.Picture_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.Picture_Logo.TabStop = false;
			// 
			// Label_ToolName
			// 
			resources.ApplyResources(this.Label_ToolName, "Label_ToolName");
			this.Label_ToolName.Name = "Label_ToolName";
			// 
			// Label_Version
			// 
			resources.ApplyResources(this.Label_Version, "Label_Version");
			this.Label_Version.Name = "Label_Version";
			// 
			// Button_OK
			// 
			resources.ApplyResources(this.Button_OK, "Button_OK");
			this.Button_OK.Name = "Button_OK";
			this.Button_OK.UseVisualStyleBackColor = true;
			this.Button_OK.Click += new System.EventHandler(this.Button_OK_Click);
			// 
			// Dialog_VersionInfo
			// 
			this.AcceptButton = this.Button_OK;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.Picture_Logo);
			this.Controls.Add(this.Label_ToolName);
			this.Controls.Add(this.Label_Version);
			this.Controls.Add(this.Button_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Dialog_VersionInfo";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.Picture_Logo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.PictureBox Picture_Logo;
		private System.Windows.Forms.Label Label_ToolName;
		private System.Windows.Forms.Label Label_Version;
		private System.Windows.Forms.Button Button_OK;
	}
}
