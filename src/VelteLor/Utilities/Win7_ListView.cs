using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VelteLor.Utilities
{
    // Custom ListView
    public class Win7_ListView : ListView
    {
        /// <summary>
        /// With owner drawing on, OnDrawSubItem paints every cell.
        /// </summary>
        public Win7_ListView()
        {
            this.OwnerDraw = true;
        }

        // HeaderColumn + ResizingBar 그리기
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Headers keep the default look, and only the cells are custom drawn.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        // Item + Sub Item 그리기
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            Graphics g = e.Graphics;
            string text = e.SubItem.Text;
            Color textColor = System.Drawing.Color.Black;
            Color backColor = System.Drawing.Color.Transparent;

            // 배경색 채우기 
            if (e.Item.Selected)
            {
                using (LinearGradientBrush linGrBrush = new LinearGradientBrush(e.Bounds, Color.FromArgb(128, Color.FromArgb(220, 235, 252)), Color.FromArgb(128, Color.FromArgb(193, 220, 252)), LinearGradientMode.Vertical))
                    g.FillRectangle(linGrBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            }

            // Icon이 있다면 Icon가로 만큼 offset 
            int iconOffset = 0;
            // The icon belongs to the item, so only the first column draws it.
            if ((SmallImageList != null) && (e.Item.ImageIndex >= 0) && (e.ColumnIndex == 0))
            {
                var img = SmallImageList.Images[e.Item.ImageIndex];
                iconOffset = img.Size.Width;
                // The icon is always drawn at 16x16, centred in the row, but the text offset uses
                // the image's real width.
                e.Graphics.DrawImage(img, e.Bounds.X, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16);
                img.Dispose();
            }

            // Item 크기
            var strSize = Utilities.Get_StringHeight(g, text, this.Font);
            
            // Item의 가운데로 정렬하기 위해 아이템 높이 계산
            int itemHeightOffset = (e.Bounds.Height - strSize.Height);
            // A negative offset is left as is, so text taller than the row is drawn from above the
            // row's top.
            if (itemHeightOffset > 0)
            {
                itemHeightOffset = itemHeightOffset / 2;
            }

            Rectangle txtRect = new Rectangle();
            txtRect.X = iconOffset + e.Bounds.X;
            txtRect.Y = e.Bounds.Y + itemHeightOffset;
            txtRect.Width = e.Bounds.Width;
            txtRect.Height = e.Bounds.Height ;

            TextRenderer.DrawText(e.Graphics, text, this.Font, txtRect, textColor, backColor, TextFormatFlags.Default);
        }

    }
}
