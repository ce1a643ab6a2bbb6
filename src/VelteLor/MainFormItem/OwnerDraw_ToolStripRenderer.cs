/*
 * Tool strip renderer that fills button backgrounds itself. Pressed or checked buttons get a dark
 * blue fill and hovered ones a slightly lighter blue, both with the same border. Other states fall
 * back to the professional renderer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VelteLor.MainFormItem
{
    // ToolStrip 버튼 배경 그리기 재정의
    class OwnerDraw_ToolStripRenderer : ToolStripProfessionalRenderer
    {
        #region OnRenderButtonBackground
        // 버튼 상태(Normal, Pressed, Selected, Checked)에 따른 배경 그리기
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // The direct cast requires every item rendered through this method to be a
            // ToolStripButton.
            ToolStripButton tsButton = (ToolStripButton)e.Item;
            // For a 40 by 30 button the rectangle is 39 by 25, starting at (0, 1). Making it one
            // pixel narrower keeps the border's right edge inside the button.
            var rect = new Rectangle(new Point(0, 1), new Size(tsButton.Width - 1, tsButton.Height - 5));

            // Active & Pressed or Checked
            if (tsButton.Pressed || tsButton.Checked)
            {
                // This branch is tested first, so a checked button keeps the dark fill even while
                // hovered.
                using (var pressRect = new SolidBrush(Color.FromArgb(0, 37, 86)))
                using (var pressBorder = new Pen(Color.FromArgb(77, 103, 137)))
                {
                    e.Graphics.FillRectangle(pressRect, rect);
                    e.Graphics.DrawRectangle(pressBorder, rect);
                }
            }
            // Active & Selected
            else if (tsButton.Selected)
            {
                using (var pressRect = new SolidBrush(Color.FromArgb(21, 55, 100)))
                using (var pressBorder = new Pen(Color.FromArgb(77, 103, 137)))
                {
                    e.Graphics.FillRectangle(pressRect, rect);
                    e.Graphics.DrawRectangle(pressBorder, rect);
                }
            }
            // Default Render
            else
            {
                base.OnRenderButtonBackground(e);
            }
        }
        #endregion

    }
}
