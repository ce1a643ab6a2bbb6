/*
 * This TextBox subclass's key-press override only forwards to the base TextBox behavior.
 */
using System.Windows.Forms;

namespace VelteLor.Dialogs.DialogItems
{
    public class ORTextBox : TextBox
    {
        public ORTextBox()
        { }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }
    }
}
