/*
 * This NumericUpDown variant raises ValueChanged on every text edit and refills an emptied box
 * with the current Value when focus leaves.
 */
using System;
using System.Windows.Forms;

namespace VelteLor.Dialogs.DialogItems
{
    public class ORNumericUpDown : NumericUpDown
    {
        public ORNumericUpDown()
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Handlers receive null event args.
            this.OnValueChanged(null);
            base.OnTextChanged(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            if (String.IsNullOrEmpty(this.Text))
            {
                this.Text = Value.ToString();
            }
            base.OnLostFocus(e);
        }
    }
}
