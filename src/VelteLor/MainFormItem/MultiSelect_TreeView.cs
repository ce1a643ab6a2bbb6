/*
 * Owner-drawn tree view that keeps its own multi-selection, counting a node as selected whenever
 * its Tag is non-null, so Tag cannot carry other data. Holding Ctrl sets _multi, and non-right
 * clicks then toggle a node's Tag. Most plain clicks clear every Tag through the recursive
 * Clear_SelectStatus and tag the clicked node. SelectedNodes walks the whole tree on each access,
 * and OnDrawNode shades tagged nodes. The changes made here end in SelectedChanged, which repaints
 * and raises NodeSelectedChanged, and collapsing is always cancelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace VelteLor.MainFormItem
{
    // Custom TreeVeiw
    // ● Multi Select 구현
    // CreateParameter에서 AllPaintingInWmPaint(WS_EX_COMPOSITED)를 호출 하여 더블버퍼링 기능 추가
    class MultiSelect_TreeView : TreeView
    {
        // Custom Events
        public event EventHandler<EventArgs> NodeSelectedChanged;

        // Private Variables
        private bool _multi = false;


        // Public Properties
        // Get SelectNodes
        public TreeNode[] SelectedNodes { get { return GetSelectedNodes(); } }

        public MultiSelect_TreeView()
        {
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
        }


        /// <summary>
        /// Also raises NodeSelectedChanged, because the outermost Clear_SelectStatus call runs
        /// SelectedChanged.
        /// </summary>
        public void SelectedNodes_Clear()
        {
            Clear_SelectStatus(Nodes);
        }

        // Recursive function
        // Traverse all Tree nodes and add selected nodes to List
        // Query TreeNode.Tag for selected Status
        #region GetSelectedNodes
        private TreeNode[] GetSelectedNodes()
        {
            List<TreeNode> list = new List<TreeNode>();
            GetSelectedNodes(Nodes, ref list);
            return list.ToArray();
        }

        /// <summary>
        /// Children are collected before their parent, so a tagged root A with a tagged child B
        /// yields [B, A].
        /// </summary>
        private void GetSelectedNodes(TreeNodeCollection nodes, ref List<TreeNode> nodeList)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    GetSelectedNodes(node.Nodes, ref nodeList);
                }

                if (node.Tag != null)
                {
                    if (!nodeList.Contains(node))
                        nodeList.Add(node);
                }
            }
        }
        #endregion

        // 벗어날 때 발생하는 이벤트 핸들러들
        #region Events

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Any key pressed with Ctrl enables multi-select; any key released without Ctrl,
            // including Ctrl itself, disables it.
            if ((e.Modifiers & Keys.Control) == Keys.Control)
            {
                _multi = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if ((e.Modifiers & Keys.Control) != Keys.Control)
            {
                _multi = false;
            }
            base.OnKeyUp(e);
        }

        // Recursive function
        // Traverse all Tree nodes and clear selected status
        private void Clear_SelectStatus(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    Clear_SelectStatus(node.Nodes);
                }
                node.Tag = null;
            }

            // Raised once, by the outermost call, not at every level of the recursion.
            if (nodes == Nodes) SelectedChanged();
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            // Counted before any Tag changes, so the right-click rule below sees the selection as
            // it was.
            var selectedCnt = SelectedNodes.Count();
            int mouse = 0;
            bool rightMouse;

            if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                mouse = 1;
            }

            rightMouse = mouse == 1;

            if (_multi)
            {
                // if RightMouseButton can't modify selected status
                if (rightMouse == true)
                {
                    return;
                }

                // Toggle
                if (e.Node.Tag != null)
                {
                    e.Node.Tag = null;
                }
                else
                {
                    e.Node.Tag = true;
                }
            }
            else
            {
                // A right-click on a node that belongs to a selection of two or more keeps that
                // selection; any other plain click replaces it with just the clicked node.
                if ((rightMouse == true) && (selectedCnt > 1) && (e.Node.Tag != null))
                {
                    return;
                }
                // This call already raises SelectedChanged once and the call below raises it
                // again, so a plain click notifies subscribers twice.
                Clear_SelectStatus(Nodes);
                e.Node.Tag = true;
            }

            SelectedChanged();
            base.OnNodeMouseClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // if current mouse position is NOT in the tree item, Clear SelectStatus
            var htinfo = HitTest(e.Location);
            // Any other hit, such as blank space or the plus-minus button, clears the selection;
            // SelectedChanged then runs on every mouse down, whether or not anything changed.
            if ((htinfo.Location != TreeViewHitTestLocations.Label) &&
                (htinfo.Location != TreeViewHitTestLocations.Indent) &&
                (htinfo.Location != TreeViewHitTestLocations.Image) &&
                (htinfo.Location != TreeViewHitTestLocations.RightOfLabel))
            {
                Clear_SelectStatus(Nodes);
            }

            base.OnMouseDown(e);
            SelectedChanged();
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            // Cancelling every collapse keeps all nodes expanded, matching
            // TopologyTreeView.Reload, which calls ExpandAll.
            e.Cancel = true;
            base.OnBeforeCollapse(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Wipes the client area to the back colour through a temporary Graphics, which is
            // disposed after the base handler runs.
            var g = this.CreateGraphics();
            g.Clear(this.BackColor);
            base.OnGotFocus(e);

            if (g != null)
            {
                g.Dispose();
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Same clearing as when focus is gained.
            var g = this.CreateGraphics();
            g.Clear(this.BackColor);
            base.OnLostFocus(e);

            if (g != null)
            {
                g.Dispose();
            }
        }
        #endregion

        // Node 그리기
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            string text = e.Node.Text;
            Graphics g = e.Graphics;
            Object tag = e.Node.Tag;
            // 폰트 색
            Color fontColor = Color.Black;
            Color backColor = Color.Transparent;

            // 배경색 채우기
            if (tag != null)
            {
                // Tagged nodes get a vertical gradient of two light blues at alpha 128 across the
                // full node bounds.
                using (LinearGradientBrush linGrBrush = new LinearGradientBrush(e.Bounds, Color.FromArgb(128, Color.FromArgb(220, 235, 252)), Color.FromArgb(128, Color.FromArgb(193, 220, 252)), LinearGradientMode.Vertical))
                    g.FillRectangle(linGrBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            }

            // Icon Hit 영역 계산
            int iconIndent = Indent * e.Node.Level;
            // The icon starts Indent pixels per level in from the bounds, so Indent 19 at level 2
            // gives 38. Without an image iconWidth stays 0, and the text starts right at the
            // indent.
            int iconWidth = 0;

            if ((ImageList != null) && (e.Node.ImageIndex >= 0))
            {
                var img = ImageList.Images[e.Node.ImageIndex];
                iconWidth = img.Size.Width;
                e.Graphics.DrawImage(img, iconIndent + e.Bounds.X, e.Bounds.Y, img.Width, img.Height);
                img.Dispose();
            }

            // Resize Font
            Font sizedFont = new Font(this.Font.FontFamily, 10, System.Drawing.FontStyle.Bold);

            // Item 크기, measured in the font the text is drawn in
            var strSize = Utilities.Utilities.Get_StringHeight(g, text, sizedFont);

            // Item의 가운데로 정렬하기 위해 아이템 높이 계산
            int itemHeightOffset = (e.Bounds.Height - strSize.Height);
            // Example: bounds 24 high and text 16 high give an offset of 4. Taller text leaves the
            // negative difference unhalved and moves the text up by the full overflow.
            if (itemHeightOffset > 0)
            {
                itemHeightOffset = itemHeightOffset / 2;
            }

            Rectangle txtRect = new Rectangle();
            txtRect.X = iconIndent + iconWidth + e.Bounds.X;
            txtRect.Y = e.Bounds.Y + itemHeightOffset;
            txtRect.Width = e.Bounds.Width;
            txtRect.Height = e.Bounds.Height;

            // The text uses a fixed 10-point bold face of the control's font family, whatever size
            // Font is set to.
            TextRenderer.DrawText(e.Graphics, text, sizedFont, txtRect, fontColor, backColor, TextFormatFlags.Default);
            sizedFont.Dispose();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000; // WS_EX_COMPOSITED

                return cp;
            }
        }

        /// <summary>
        /// Refresh repaints synchronously, so the shading reflects the new Tags before subscribers
        /// run.
        /// </summary>
        private void SelectedChanged()
        {
            this.Refresh();
            if (NodeSelectedChanged != null)
            {
                NodeSelectedChanged(this, new EventArgs());
            }
        }
    }
}
