/*
 * Asks for the password of one node, showing its host name and MAC address, and reports OK or
 * Cancel through CompleteEvent before closing; OK can also store the text as the default password.
 */
using System;
using System.Windows.Forms;
using VelteLor.Settings;

namespace VelteLor.Dialogs;

public partial class Dialog_Password : Form
{
    public Dialog_Password(NodeInfo info)
    {
        InitializeComponent();
        Label_HostName.Text = info.HostName;
        Label_Mac.Text = info.MACAddr.ToString();
    }
    public string Password => Text_Password.Text;
    private void Button_OK_Click(object sender, EventArgs e)
    {
        // Settings are saved only when the box is checked, and before subscribers are notified.
        if(Check_DefaultPassword.Checked) Save_DefaultPassword();
        Complete(false, Text_Password.Text);
        Close();
    }

    private void Button_Cancel_Click(object sender, EventArgs e)
    {
        // Cancel reports an empty password, so handlers tell the cases apart by the canceled flag.
        Complete(true, "");
        Close();
    }

    private void Dialog_Password_Load(object sender, EventArgs e)
    {

    }
    
    void Save_DefaultPassword()
    {
        var settings = RegistryManager.Load_AppSettings();
        // If settings cannot be loaded, nothing is saved, but OK still completes and closes.
        if(settings == null) return;

        settings.UseDefaultPassword = Check_DefaultPassword.Checked;
        settings.DefaultPassword = Text_Password.Text;
        RegistryManager.Write_AppSettings(settings);
    }

    public event EventHandler<SetPasswordEvent> CompleteEvent;

    private void Complete(bool canceled, string pass)
    {
        if(CompleteEvent != null)
        {
            CompleteEvent.Invoke(this, new SetPasswordEvent(canceled, pass));
        }
    }
}
