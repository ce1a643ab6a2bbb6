using VelteLor.Dialogs.DialogItems;
using VelteLor.Properties;

namespace VelteLor.Dialogs {
	partial class Dialog_SetConfig_Multi {
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialog_SetConfig_Multi));
            this.MessageLabel = new System.Windows.Forms.Label();
            this.Button_Run = new System.Windows.Forms.Button();
            this.Button_Close = new System.Windows.Forms.Button();
            this.NodeList = new VelteLor.Dialogs.DialogItems.Progress_ListView();
            this.Header_HostName = new System.Windows.Forms.ColumnHeader();
            this.Header_MAC = new System.Windows.Forms.ColumnHeader();
            this.Header_Status = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            resources.ApplyResources(this.MessageLabel, "MessageLabel");
            this.MessageLabel.Name = "MessageLabel";
            // 
            // Button_Run
            // 
            resources.ApplyResources(this.Button_Run, "Button_Run");
            this.Button_Run.Name = "Button_Run";
            this.Button_Run.UseVisualStyleBackColor = true;
            this.Button_Run.Click += new System.EventHandler(this.Button_Run_Click);
            // 
            // Button_Close
            // 
            resources.ApplyResources(this.Button_Close, "Button_Close");
            this.Button_Close.Name = "Button_Close";
            this.Button_Close.UseVisualStyleBackColor = true;
            this.Button_Close.Click += new System.EventHandler(this.Button_Close_Click);
            // 
            // NodeList
            // 
            this.NodeList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Header_HostName,
            this.Header_MAC,
            this.Header_Status});
            this.NodeList.FullRowSelect = true;
            this.NodeList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.NodeList, "NodeList");
            this.NodeList.Name = "NodeList";
            this.NodeList.OwnerDraw = true;
            this.NodeList.UseCompatibleStateImageBehavior = false;
            this.NodeList.View = System.Windows.Forms.View.Details;
            this.NodeList.VirtualMode = true;
            // 
            // Header_HostName
            // 
            resources.ApplyResources(this.Header_HostName, "Header_HostName");
            // 
            // Header_MAC
            // 
            resources.ApplyResources(this.Header_MAC, "Header_MAC");
            // 
            // Header_Status
            // 
            resources.ApplyResources(this.Header_Status, "Header_Status");
            // 
            // Dialog_SetConfig_Multi
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.NodeList);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.Button_Run);
            this.Controls.Add(this.Button_Close);
            this.Name = "Dialog_SetConfig_Multi";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.Dialog_SendConfig_Load);
            this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.Button Button_Run;
        private System.Windows.Forms.Button Button_Close;
        private Progress_ListView NodeList;
        private System.Windows.Forms.ColumnHeader Header_HostName;
        private System.Windows.Forms.ColumnHeader Header_MAC;
        private System.Windows.Forms.ColumnHeader Header_Status;
	}
}
