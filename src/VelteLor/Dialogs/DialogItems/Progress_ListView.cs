/*
 * Owner-drawn virtual list view that draws a progress bar in any sub-item whose Tag holds an
 * integer, and plain text elsewhere. Reload stores the row list and sets VirtualListSize. The
 * control then asks OnRetrieveVirtualItem for each visible row, which copies the text, image index
 * and sub-item Tags. OnDrawSubItem reads those copied Tags to choose between a bar and text.
 */
using VelteLor.Utilities;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace VelteLor.Dialogs.DialogItems
{
    // SubItem tag로 0 ~ 100까지 정수 입력시 Progress Bar 출력
    class Progress_ListView : Win7_ListView
    {
        // Private Variables
        private List<ListViewItem> _itemList = null;


        public Progress_ListView()
        {
            this.DoubleBuffered = true;

            // Virtual Mode
            this.VirtualMode = true;
        }

        /// <summary>
        /// Keeps the given list by reference, so OnRetrieveVirtualItem reads it directly; it must
        /// be set before the control asks for rows.
        /// </summary>
        public void Reload(List<ListViewItem> list)
        {
            _itemList = list;
            VirtualListSize = _itemList.Count;
            this.Refresh();
        }

        #region OnDrawSubItem
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            Graphics g = e.Graphics;
            int progressValue = 0;

            // A null or non-integer Tag, or a system without visual-style progress bars, falls
            // back to the inherited text drawing.
            if ((e.SubItem.Tag == null) ||
                !int.TryParse(e.SubItem.Tag.ToString(), out progressValue) ||
                !ProgressBarRenderer.IsSupported)
            {
                base.OnDrawSubItem(e);
                return;
            }

            // Values above 100 are clamped so the bar never outgrows its track.
            if (progressValue > 100)
            {
                progressValue = 100;
            }

            int x = e.Bounds.X + 2;
            int y = e.Bounds.Y + 2;
            int width = e.Bounds.Width - 4;
            int height = e.Bounds.Height - 4;

            Rectangle backSliderRect = new Rectangle(new Point(x, y), new Size(width, height));
            ProgressBarRenderer.DrawHorizontalBar(g, backSliderRect);

            // Example: bounds 104 pixels wide give a track width of 100, so a value of 50 gives
            // (100 - 2) / 100 * 50 = 49 pixels of fill.
            double sliderStep = ((backSliderRect.Width - 2) / 100.0);
            sliderStep = sliderStep * progressValue;

            Rectangle sliderRect = new Rectangle(new Point(backSliderRect.X + 1, backSliderRect.Y + 1), new Size((int)sliderStep, backSliderRect.Height - 2));
            ProgressBarRenderer.DrawHorizontalChunks(g, sliderRect);
        }
        #endregion


        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            if (_itemList.Count <= 0)
            {
                return;
            }

            // Empty Item 임시 할당(Null 방지)
            if (e.Item == null)
            {
                e.Item = new ListViewItem();
            }

            // 정적으로 여기서 미리 할당한 Item을
            ListViewItem item = _itemList[e.ItemIndex];

            // ListViewItem에 할당
            if (item.ImageIndex >= 0)
            {
                e.Item.ImageIndex = item.ImageIndex;
            }

            // item마다 가지고 있는 SubItem Insert
            e.Item.Text = item.SubItems[0].Text;

            for (int i = 1; i < item.SubItems.Count; i++)
            {
                // ListView SubItem이 현재 Columns보다 많은 경우 
                if (Columns.Count <= i)
                {
                    // Sub-items beyond the column count are dropped along with everything after
                    // them.
                    return;
                }

                // Add copies only the text, so the Tag is copied separately; without it
                // OnDrawSubItem would draw text instead of a bar.
                e.Item.SubItems.Add((item.SubItems[i]).Text);

                // Column의 Tag값 복사
                e.Item.SubItems[i].Tag = item.SubItems[i].Tag;
            }
        }
    }
}
