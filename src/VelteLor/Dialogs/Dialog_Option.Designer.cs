namespace VelteLor.Dialogs
{
    partial class Dialog_Option
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialog_Option));
            this.label3 = new System.Windows.Forms.Label();
            this.Check_BroadCast = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Text_IP4 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Group_SearchAddr = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.Text_IP3 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Text_IP2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Text_IP1 = new System.Windows.Forms.TextBox();
            this.Check_SearchAddress = new System.Windows.Forms.CheckBox();
            this.List_Address = new System.Windows.Forms.ListView();
            this.AddressHeader = new System.Windows.Forms.ColumnHeader();
            this.Button_Delete = new System.Windows.Forms.Button();
            this.Button_Add = new System.Windows.Forms.Button();
            this.SearchPage = new System.Windows.Forms.TabPage();
            this.OptionTab = new System.Windows.Forms.TabControl();
            this.GeneralPage = new System.Windows.Forms.TabPage();
            this.Check_Confirm = new System.Windows.Forms.CheckBox();
            this.Group_DefaultPassword = new System.Windows.Forms.GroupBox();
            this.Text_DefaultPassword = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.Check_UsingDefaultPassword = new System.Windows.Forms.CheckBox();
            this.Group_Confirm = new System.Windows.Forms.GroupBox();
            this.Radio_ReloadDisable = new System.Windows.Forms.RadioButton();
            this.Radio_ReloadEnable = new System.Windows.Forms.RadioButton();
            this.Button_OK = new System.Windows.Forms.Button();
            this.Button_Cancel = new System.Windows.Forms.Button();
            this.Button_Apply = new System.Windows.Forms.Button();
            this.Numeric_Timeout = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.groupBox2.SuspendLayout();
            this.Group_SearchAddr.SuspendLayout();
            this.SearchPage.SuspendLayout();
            this.OptionTab.SuspendLayout();
            this.GeneralPage.SuspendLayout();
            this.Group_DefaultPassword.SuspendLayout();
            this.Group_Confirm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_Timeout)).BeginInit();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Check_BroadCast
            // 
            resources.ApplyResources(this.Check_BroadCast, "Check_BroadCast");
            this.Check_BroadCast.Name = "Check_BroadCast";
            this.Check_BroadCast.UseVisualStyleBackColor = true;
            this.Check_BroadCast.CheckedChanged += new System.EventHandler(this.Check_BroadCast_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.Numeric_Timeout);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Text_IP4
            // 
            resources.ApplyResources(this.Text_IP4, "Text_IP4");
            this.Text_IP4.Name = "Text_IP4";
            this.Text_IP4.TextChanged += new System.EventHandler(this.Text_IP_TextChanged);
            this.Text_IP4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Text_IP_KeyPress);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Group_SearchAddr
            // 
            this.Group_SearchAddr.Controls.Add(this.Text_IP4);
            this.Group_SearchAddr.Controls.Add(this.label6);
            this.Group_SearchAddr.Controls.Add(this.Text_IP3);
            this.Group_SearchAddr.Controls.Add(this.label5);
            this.Group_SearchAddr.Controls.Add(this.Text_IP2);
            this.Group_SearchAddr.Controls.Add(this.label4);
            this.Group_SearchAddr.Controls.Add(this.Text_IP1);
            this.Group_SearchAddr.Controls.Add(this.Check_SearchAddress);
            this.Group_SearchAddr.Controls.Add(this.List_Address);
            this.Group_SearchAddr.Controls.Add(this.Button_Delete);
            this.Group_SearchAddr.Controls.Add(this.Button_Add);
            resources.ApplyResources(this.Group_SearchAddr, "Group_SearchAddr");
            this.Group_SearchAddr.Name = "Group_SearchAddr";
            this.Group_SearchAddr.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // Text_IP3
            // 
            resources.ApplyResources(this.Text_IP3, "Text_IP3");
            this.Text_IP3.Name = "Text_IP3";
            this.Text_IP3.TextChanged += new System.EventHandler(this.Text_IP_TextChanged);
            this.Text_IP3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Text_IP_KeyPress);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Text_IP2
            // 
            resources.ApplyResources(this.Text_IP2, "Text_IP2");
            this.Text_IP2.Name = "Text_IP2";
            this.Text_IP2.TextChanged += new System.EventHandler(this.Text_IP_TextChanged);
            this.Text_IP2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Text_IP_KeyPress);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Text_IP1
            // 
            resources.ApplyResources(this.Text_IP1, "Text_IP1");
            this.Text_IP1.Name = "Text_IP1";
            this.Text_IP1.TextChanged += new System.EventHandler(this.Text_IP_TextChanged);
            this.Text_IP1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Text_IP_KeyPress);
            // 
            // Check_SearchAddress
            // 
            resources.ApplyResources(this.Check_SearchAddress, "Check_SearchAddress");
            this.Check_SearchAddress.Name = "Check_SearchAddress";
            this.Check_SearchAddress.UseVisualStyleBackColor = true;
            this.Check_SearchAddress.CheckedChanged += new System.EventHandler(this.Check_SearchAddress_CheckedChanged);
            // 
            // List_Address
            // 
            this.List_Address.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.AddressHeader});
            resources.ApplyResources(this.List_Address, "List_Address");
            this.List_Address.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.List_Address.HideSelection = false;
            this.List_Address.Name = "List_Address";
            this.List_Address.UseCompatibleStateImageBehavior = false;
            this.List_Address.View = System.Windows.Forms.View.Details;
            this.List_Address.SelectedIndexChanged += new System.EventHandler(this.List_Address_SelectedIndexChanged);
            // 
            // AddressHeader
            // 
            resources.ApplyResources(this.AddressHeader, "AddressHeader");
            // 
            // Button_Delete
            // 
            resources.ApplyResources(this.Button_Delete, "Button_Delete");
            this.Button_Delete.Name = "Button_Delete";
            this.Button_Delete.UseVisualStyleBackColor = true;
            this.Button_Delete.Click += new System.EventHandler(this.Button_Delete_Click);
            // 
            // Button_Add
            // 
            resources.ApplyResources(this.Button_Add, "Button_Add");
            this.Button_Add.Name = "Button_Add";
            this.Button_Add.UseVisualStyleBackColor = true;
            this.Button_Add.Click += new System.EventHandler(this.Button_Add_Click);
            // 
            // SearchPage
            // 
            this.SearchPage.Controls.Add(this.label2);
            this.SearchPage.Controls.Add(this.Group_SearchAddr);
            this.SearchPage.Controls.Add(this.Check_BroadCast);
            this.SearchPage.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.SearchPage, "SearchPage");
            this.SearchPage.Name = "SearchPage";
            this.SearchPage.UseVisualStyleBackColor = true;
            // 
            // OptionTab
            // 
            resources.ApplyResources(this.OptionTab, "OptionTab");
            this.OptionTab.Controls.Add(this.GeneralPage);
            this.OptionTab.Controls.Add(this.SearchPage);
            this.OptionTab.Name = "OptionTab";
            this.OptionTab.SelectedIndex = 0;
            this.OptionTab.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Deselecting);
            // 
            // GeneralPage
            // 
            this.GeneralPage.Controls.Add(this.Check_Confirm);
            this.GeneralPage.Controls.Add(this.Group_DefaultPassword);
            this.GeneralPage.Controls.Add(this.Check_UsingDefaultPassword);
            this.GeneralPage.Controls.Add(this.Group_Confirm);
            resources.ApplyResources(this.GeneralPage, "GeneralPage");
            this.GeneralPage.Name = "GeneralPage";
            this.GeneralPage.UseVisualStyleBackColor = true;
            // 
            // Check_Confirm
            // 
            resources.ApplyResources(this.Check_Confirm, "Check_Confirm");
            this.Check_Confirm.Name = "Check_Confirm";
            this.Check_Confirm.UseVisualStyleBackColor = true;
            this.Check_Confirm.CheckedChanged += new System.EventHandler(this.Check_Confirm_CheckedChanged);
            // 
            // Group_DefaultPassword
            // 
            this.Group_DefaultPassword.Controls.Add(this.Text_DefaultPassword);
            this.Group_DefaultPassword.Controls.Add(this.label7);
            resources.ApplyResources(this.Group_DefaultPassword, "Group_DefaultPassword");
            this.Group_DefaultPassword.Name = "Group_DefaultPassword";
            this.Group_DefaultPassword.TabStop = false;
            // 
            // Text_DefaultPassword
            // 
            resources.ApplyResources(this.Text_DefaultPassword, "Text_DefaultPassword");
            this.Text_DefaultPassword.Name = "Text_DefaultPassword";
            this.Text_DefaultPassword.TextChanged += new System.EventHandler(this.Text_DefaultPassword_TextChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // Check_UsingDefaultPassword
            // 
            resources.ApplyResources(this.Check_UsingDefaultPassword, "Check_UsingDefaultPassword");
            this.Check_UsingDefaultPassword.Name = "Check_UsingDefaultPassword";
            this.Check_UsingDefaultPassword.UseVisualStyleBackColor = true;
            this.Check_UsingDefaultPassword.CheckedChanged += new System.EventHandler(this.Check_UsingDefaultPassword_CheckedChanged);
            // 
            // Group_Confirm
            // 
            this.Group_Confirm.Controls.Add(this.Radio_ReloadDisable);
            this.Group_Confirm.Controls.Add(this.Radio_ReloadEnable);
            resources.ApplyResources(this.Group_Confirm, "Group_Confirm");
            this.Group_Confirm.Name = "Group_Confirm";
            this.Group_Confirm.TabStop = false;
            // 
            // Radio_ReloadDisable
            // 
            resources.ApplyResources(this.Radio_ReloadDisable, "Radio_ReloadDisable");
            this.Radio_ReloadDisable.Name = "Radio_ReloadDisable";
            this.Radio_ReloadDisable.TabStop = true;
            this.Radio_ReloadDisable.UseVisualStyleBackColor = true;
            this.Radio_ReloadDisable.CheckedChanged += new System.EventHandler(this.Radio_ReloadDisable_CheckedChanged);
            // 
            // Radio_ReloadEnable
            // 
            resources.ApplyResources(this.Radio_ReloadEnable, "Radio_ReloadEnable");
            this.Radio_ReloadEnable.Name = "Radio_ReloadEnable";
            this.Radio_ReloadEnable.TabStop = true;
            this.Radio_ReloadEnable.UseVisualStyleBackColor = true;
            this.Radio_ReloadEnable.CheckedChanged += new System.EventHandler(this.Radio_ReloadEnable_CheckedChanged);
            // 
            // Button_OK
            // 
            resources.ApplyResources(this.Button_OK, "Button_OK");
            this.Button_OK.Name = "Button_OK";
            this.Button_OK.UseVisualStyleBackColor = true;
            this.Button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // Button_Cancel
            // 
            resources.ApplyResources(this.Button_Cancel, "Button_Cancel");
            this.Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Button_Cancel.Name = "Button_Cancel";
            this.Button_Cancel.UseVisualStyleBackColor = true;
            this.Button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
            // 
            // Button_Apply
            // 
            resources.ApplyResources(this.Button_Apply, "Button_Apply");
            this.Button_Apply.Name = "Button_Apply";
            this.Button_Apply.UseVisualStyleBackColor = true;
            this.Button_Apply.Click += new System.EventHandler(this.Button_Apply_Click);
            // 
            // Numeric_Timeout
            // 
            resources.ApplyResources(this.Numeric_Timeout, "Numeric_Timeout");
            this.Numeric_Timeout.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.Numeric_Timeout.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.Numeric_Timeout.Name = "Numeric_Timeout";
            this.Numeric_Timeout.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.Numeric_Timeout.ValueChanged += new System.EventHandler(this.Numeric_Timeout_ValueChanged);
            // 
            // Dialog_Option
            // 
            this.AcceptButton = this.Button_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Button_Cancel;
            this.Controls.Add(this.OptionTab);
            this.Controls.Add(this.Button_OK);
            this.Controls.Add(this.Button_Cancel);
            this.Controls.Add(this.Button_Apply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Dialog_Option";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.Group_SearchAddr.ResumeLayout(false);
            this.Group_SearchAddr.PerformLayout();
            this.SearchPage.ResumeLayout(false);
            this.SearchPage.PerformLayout();
            this.OptionTab.ResumeLayout(false);
            this.GeneralPage.ResumeLayout(false);
            this.GeneralPage.PerformLayout();
            this.Group_DefaultPassword.ResumeLayout(false);
            this.Group_DefaultPassword.PerformLayout();
            this.Group_Confirm.ResumeLayout(false);
            this.Group_Confirm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_Timeout)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox Check_BroadCast;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox Text_IP4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox Group_SearchAddr;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox Text_IP3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox Text_IP2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox Text_IP1;
        private System.Windows.Forms.CheckBox Check_SearchAddress;
        private System.Windows.Forms.ListView List_Address;
        private System.Windows.Forms.Button Button_Delete;
        private System.Windows.Forms.Button Button_Add;
        private System.Windows.Forms.TabPage SearchPage;
        private System.Windows.Forms.TabControl OptionTab;
        private System.Windows.Forms.TabPage GeneralPage;
        private System.Windows.Forms.GroupBox Group_Confirm;
        private System.Windows.Forms.RadioButton Radio_ReloadDisable;
        private System.Windows.Forms.RadioButton Radio_ReloadEnable;
        private System.Windows.Forms.Button Button_OK;
        private System.Windows.Forms.Button Button_Cancel;
        private System.Windows.Forms.Button Button_Apply;
        private System.Windows.Forms.GroupBox Group_DefaultPassword;
        private System.Windows.Forms.TextBox Text_DefaultPassword;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox Check_UsingDefaultPassword;
        private System.Windows.Forms.ColumnHeader AddressHeader;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_Timeout;
        private System.Windows.Forms.CheckBox Check_Confirm;
    }
}
