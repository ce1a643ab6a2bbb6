using System.ComponentModel;
using System.Windows.Forms;

namespace VelteLor.Dialogs
{
    public partial class Dialog_Password : Form
    {
        private IContainer components;
        private Label label4;
        private Label label3;
        private TextBox Text_Password;
        private Label label2;
        private Label label1;
        private Button Button_OK;
        private Button Button_Cancel;
        private Label Label_HostName;
        private Label Label_Mac;
        private CheckBox Check_DefaultPassword;
        private Label Label_ErrMsg;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialog_Password));
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            Text_Password = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            Button_OK = new System.Windows.Forms.Button();
            Button_Cancel = new System.Windows.Forms.Button();
            Label_HostName = new System.Windows.Forms.Label();
            Label_Mac = new System.Windows.Forms.Label();
            Check_DefaultPassword = new System.Windows.Forms.CheckBox();
            Label_ErrMsg = new System.Windows.Forms.Label();
            base.SuspendLayout();
            label4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            resources.ApplyResources(Text_Password, "Text_Password");
            Text_Password.Name = "Text_Password";
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            resources.ApplyResources(Button_OK, "Button_OK");
            Button_OK.Name = "Button_OK";
            Button_OK.UseVisualStyleBackColor = true;
            Button_OK.Click += new System.EventHandler(Button_OK_Click);
            resources.ApplyResources(Button_Cancel, "Button_Cancel");
            Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Button_Cancel.Name = "Button_Cancel";
            Button_Cancel.UseVisualStyleBackColor = true;
            Button_Cancel.Click += new System.EventHandler(Button_Cancel_Click);
            resources.ApplyResources(Label_HostName, "Label_HostName");
            Label_HostName.Name = "Label_HostName";
            resources.ApplyResources(Label_Mac, "Label_Mac");
            Label_Mac.Name = "Label_Mac";
            resources.ApplyResources(Check_DefaultPassword, "Check_DefaultPassword");
            Check_DefaultPassword.Name = "Check_DefaultPassword";
            Check_DefaultPassword.UseVisualStyleBackColor = true;
            resources.ApplyResources(Label_ErrMsg, "Label_ErrMsg");
            Label_ErrMsg.ForeColor = System.Drawing.Color.Red;
            Label_ErrMsg.Name = "Label_ErrMsg";
            base.AcceptButton = Button_OK;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ControlBox = false;
            base.Controls.Add(Label_ErrMsg);
            base.Controls.Add(Check_DefaultPassword);
            base.Controls.Add(Label_Mac);
            base.Controls.Add(Label_HostName);
            base.Controls.Add(label4);
            base.Controls.Add(label3);
            base.Controls.Add(Text_Password);
            base.Controls.Add(label2);
            base.Controls.Add(label1);
            base.Controls.Add(Button_OK);
            base.Controls.Add(Button_Cancel);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Dialog_Password";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.Load += new System.EventHandler(Dialog_Password_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
