/*
 * Virtual-mode details list of network nodes. Reload turns each NodeInfo into a row of eight texts
 * in _itemList, and OnRetrieveVirtualItem copies rows out to the control on demand. Widths come
 * from saved settings through Set_ColumnWidthFromSettings or, where unset, from fractions of the
 * control width in SetColumnWidth. After the first Reload sets _ready, each column resize is read
 * back into the width fields behind the CW_* properties. Clicking any header except the number
 * column sorts _itemList by that column's text, renumbers the rows, clears the selection and sets
 * the header arrow through Win32 messages.
 */
using VelteLor.Utilities;
using VelteLor.Settings;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VelteLor.MainFormItem
{
    /// <summary>
    /// The list view's column indexes, in the order the columns are added.
    /// </summary>
    public enum CW_No
    {
        /// <summary>
        /// Values must match the order of Columns.Add in CreateColumns, so CW_IPAddr = 3 is
        /// Columns[3]; ColumnWidthChanged reads the columns by these positions.
        /// </summary>
        CW_No = 0,
        CW_HostName,
        CW_MACAddr,
        CW_IPAddr,
        CW_Version,
        CW_Mode,
        CW_HopCount,
        CW_DIPSW,
    }

    public class NodeListView : Win7_ListView
    {
        // Private Variables
        private List<ListViewItem> _itemList = null;

        private ColumnHeader NumberColumn;
        private ColumnHeader HostNameColumn;
        private ColumnHeader MACAddrColumn;
        private ColumnHeader IPAddrColumn;
        private ColumnHeader VersionColumn;
        private ColumnHeader ModeColumn;
        private ColumnHeader HopCountColumn;
        private ColumnHeader DIPSWColumn;

        // 자동 로드된 값이 있는지 체크
        private bool _ready = false;
        
        // Node 속성 재정렬 체크
        private SortOrder _order = SortOrder.None;


        // Public Properties
        // ListView 원본 아이템 List
        public List<ListViewItem> ItemList
        {
            // Returns the live list, not a copy; ColumnSort reorders and renumbers it in place,
            // and Reload replaces it.
            get
            {
                return _itemList;
            }
        }


        // Column Width
        private int NumberWidth = -1;
        /// <summary>
        /// Each width, like NumberWidth above, starts at -1, meaning no value; SetColumnWidth
        /// replaces any negative width with a default share of the control width.
        /// </summary>
        private int HostNameWidth = -1;
        private int MACAddrWidth = -1;
        private int IPAddrWidth = -1;
        private int VersionWidth = -1;
        private int ModeWidth = -1;
        private int HopCountWidth = -1;
        private int DIPSWWidth = -1;

        // Properties
        public int CW_No { get { return NumberWidth; } }
        /// <summary>
        /// These report the tracked widths, which follow column resizes only once _ready is set.
        /// </summary>
        public int CW_HostName { get { return HostNameWidth; } }
        public int CW_MACAddr { get { return MACAddrWidth;} }
        public int CW_IPAddr { get { return IPAddrWidth; } }
        public int CW_Version { get { return VersionWidth; } }
        public int CW_Mode { get { return ModeWidth; } }
        public int CW_HopCount { get { return HopCountWidth; } }
        public int CW_DIPSW { get { return DIPSWWidth; } }


        public NodeListView()
        {
            this.View = View.Details;
            this.DoubleBuffered = true;

            // Virtual Mode
            this.VirtualMode = true;

            // 로우 선택시 전체 들어나도록 설정
            this.FullRowSelect = true;

            // Multi Select 허용
            this.MultiSelect = true;

            _order = SortOrder.None;

            // Columns are built here so that indexes 0 to 7 exist before any width or retrieval
            // call.
            CreateColumns();

            // ColumnWidthChanged 
            this.ColumnWidthChanged += NodeListView_ColumnWidthChanged;
        }

        // 멀티 선택 작동 시 발생하는 이벤트 핸들러 재정의 ( SelectedIndexChanged 이벤트 등록, Refresh 추가)
        #region NodeListView_VirtualItemSelectionRangeChanged
        protected override void OnVirtualItemsSelectionRangeChanged(ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            // SelectedIndexChanged handlers therefore also run for range selections, before base
            // raises the range event itself.
            this.OnSelectedIndexChanged(e);
            base.OnVirtualItemsSelectionRangeChanged(e);
        }
        #endregion


        // ColumnHeader Create
        private void CreateColumns()
        {
            // The number column has an empty header and right-aligned text.
            NumberColumn = new ColumnHeader();
            NumberColumn.Text = "";
            NumberColumn.TextAlign = HorizontalAlignment.Right;
            this.Columns.Add(NumberColumn);


            HostNameColumn = new ColumnHeader();
            HostNameColumn.Text = Properties.Resources.Column_HostName;
            HostNameColumn.TextAlign = HorizontalAlignment.Left;
            this.Columns.Add(HostNameColumn);

            MACAddrColumn = new ColumnHeader();
            MACAddrColumn.Text = Properties.Resources.Column_MACAddress;
            this.Columns.Add(MACAddrColumn);

            IPAddrColumn = new ColumnHeader();
            IPAddrColumn.Text = Properties.Resources.Column_IPAddress;
            this.Columns.Add(IPAddrColumn);

            VersionColumn = new ColumnHeader();
            VersionColumn.Text = Properties.Resources.Column_Version;
            this.Columns.Add(VersionColumn);

            ModeColumn = new ColumnHeader();
            ModeColumn.Text = Properties.Resources.Column_Mode;
            this.Columns.Add(ModeColumn);

            HopCountColumn = new ColumnHeader();
            HopCountColumn.Text = Properties.Resources.Column_HopCount;
            this.Columns.Add(HopCountColumn);

            DIPSWColumn = new ColumnHeader();
            DIPSWColumn.Text = Properties.Resources.Column_DIPSW;
            this.Columns.Add(DIPSWColumn);
        }

        public void Set_ColumnWidthFromSettings(WindowSettings settings)
        {
            // Only non-negative saved values are taken. A negative one keeps the current field,
            // initially -1, so SetColumnWidth computes the default, for example 200 for the MAC
            // column in a 1000-pixel control.
            if (settings.CW_No >= 0)
            {
                NumberWidth = settings.CW_No;
            }

            if (settings.CW_HostName >= 0)
            {
                HostNameWidth = settings.CW_HostName;
            }

            if (settings.CW_MACAddr >= 0)
            {
                MACAddrWidth = settings.CW_MACAddr;
            }

            if (settings.CW_IPAddr >= 0)
            {
                IPAddrWidth = settings.CW_IPAddr;
            }

            if (settings.CW_Version >= 0)
            {
                VersionWidth = settings.CW_Version;
            }

            if (settings.CW_Mode >= 0)
            {
                ModeWidth = settings.CW_Mode;
            }

            if (settings.CW_HopCount >= 0)
            {
                HopCountWidth = settings.CW_HopCount;
            }

            if (settings.CW_DIPSW >= 0)
            {
                DIPSWWidth = settings.CW_DIPSW;
            }

            // The widths are applied at once, replacing whatever the columns had.
            SetColumnWidth();
        }


        // 여기서 로드시 컬럼변경 이벤트가 발생
        // ColumnWidthChanged 이벤트 핸들러
        private void NodeListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Application 구동 준비가 되어 있지 않으면 자동 로드하지 않음
            if (_ready == false)
            {
                // Before the first Reload, width changes are not recorded, including those made by
                // SetColumnWidth.
                return;
            }

            // Normalize 수행
            NumberWidth = Columns[0].Width;
            // All eight fields are re-read from the columns whichever one changed, using the CW_No
            // positions.
            HostNameWidth = Columns[1].Width;
            MACAddrWidth = Columns[2].Width;
            IPAddrWidth = Columns[3].Width;
            VersionWidth = Columns[4].Width;
            ModeWidth = Columns[5].Width;
            HopCountWidth = Columns[6].Width;
            DIPSWWidth = Columns[7].Width;
        }


        public void Reload(List<NodeInfo> nodeInfoList)
        {
            // Builds a fresh list in input order each time, so an earlier sort is not reapplied.
            // _order is kept, and the next header click toggles from it.
            _itemList = CreateListViewItemList(nodeInfoList);
            VirtualListSize = _itemList.Count;

            if (_ready == false)
            {
                // From here on, column resizes update the width fields.
                _ready = true;
            }
        }

        // Width 초기화
        public void SetColumnWidth()
        {
            // 자동 로드값이 없다면 ( 기본값 )
            double width = this.Width;

            // Defaults for a 1000-pixel control are 40, 120, 200, 150, 125, 150, 100 and 110.
            // Because the fractions sum to 0.995, they fill 99.5 percent of the width.
            if (NumberWidth < 0)
            {
                NumberWidth = (int)(width * 0.04);
            }

            // Once _ready is set, each such assignment raises ColumnWidthChanged, which re-reads
            // all eight columns into the fields.
            NumberColumn.Width = NumberWidth;


            if (HostNameWidth < 0)
            {
                HostNameWidth = (int)(width * 0.12);
            }

            HostNameColumn.Width = HostNameWidth;


            if (MACAddrWidth < 0)
            {
                MACAddrWidth = (int)(width * 0.2);
            }

            MACAddrColumn.Width = MACAddrWidth;


            if (IPAddrWidth < 0)
            {
                IPAddrWidth = (int)(width * 0.15);
            }

            IPAddrColumn.Width = IPAddrWidth;


            if (VersionWidth < 0)
            {
                VersionWidth = (int)(width * 0.125);
            }

            VersionColumn.Width = VersionWidth;


            if (ModeWidth < 0)
            {
                ModeWidth = (int)(width * 0.15);
            }

            ModeColumn.Width = ModeWidth;


            if (HopCountWidth < 0)
            {
                HopCountWidth = (int)(width * 0.1);
            }

            HopCountColumn.Width = HopCountWidth;


            if (DIPSWWidth < 0)
            {
                DIPSWWidth = (int)(width * 0.11);
            }

            DIPSWColumn.Width = DIPSWWidth;

            this.Refresh();
        }

        // ListView에 사용할 Items 생성
        private List<ListViewItem> CreateListViewItemList(List<NodeInfo> infoList)
        {
            // Row numbers start at 1 and follow the order of infoList.
            int index = 1;
            List<ListViewItem> createdItemList = new List<ListViewItem>();
            foreach (var DeviceInfo in infoList)
            {
                var lvItem = new ListViewItem();

                // Number
                lvItem.Text = (index++).ToString();

                // HostName
                lvItem.SubItems.Add(DeviceInfo.HostName);

                // MAC Address
                lvItem.SubItems.Add(DeviceInfo.MACAddr.ToString());

                // IP Address
                lvItem.SubItems.Add(DeviceInfo.IPAddr.ToString());

                // Version
                lvItem.SubItems.Add(DeviceInfo.Version);

                // Device Mode(AP/Bridge)
                if (DeviceInfo.Status == NodeStatus.Offline)
                {
                    // Offline nodes show the None mode text whatever Mode they hold.
                    lvItem.SubItems.Add(Get_DeviceMode(DeviceMode.None));
                }
                else
                {
                    lvItem.SubItems.Add(Get_DeviceMode(DeviceInfo.Mode));
                }

                // Hop count
                lvItem.SubItems.Add(DeviceInfo.HopCount.ToString());

                // DIP SW
                lvItem.SubItems.Add( DeviceInfo.DipSW);

                createdItemList.Add(lvItem);
            }

            return createdItemList;
        }


        // Virtual Item을 직접 할당 하는 곳
        // ListPool을 편집 하는 부분
        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            // An empty list returns without filling e.Item; _itemList must have been set by Reload
            // before the control asks for rows.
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

            // Starts at 1 because SubItems[0] is the item text set above.
            for (int i = 1; i < item.SubItems.Count; i++)
            {
                // ListView SubItem이 현재 Columns보다 많은 경우 
                if (Columns.Count <= i)
                {
                    // Sub-items past the column count are skipped, but the Tag is still copied and
                    // base still runs.
                    break;
                }

                // Only the text is copied; sub-item Tags are not carried over.
                e.Item.SubItems.Add((item.SubItems[i]).Text);
            }

            // Tag 할당
            if (item.Tag != null)
            {
                e.Item.Tag = item.Tag;
            }

            // Base raises RetrieveVirtualItem, so outside handlers see the filled item and may
            // change it.
            base.OnRetrieveVirtualItem(e);
        }

        // DeviceMode enum을 String으로 반환 (한글, 영문)
        private string Get_DeviceMode(DeviceMode mode)
        {
            // Any mode other than AP and Bridge, including None, maps to the None text.
            switch (mode)
            {
                case DeviceMode.AP:
                    return Properties.Resources.DeviceMode_AP;

                case DeviceMode.Bridge:
                    return Properties.Resources.DeviceMode_Bridge;
                
                default:
                    return Properties.Resources.DeviceMode_None;
            }
        }

        // Node 속성 정렬 기능 구현
        #region ColumnClick
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            // Column 0 holds row numbers, which are rewritten after each sort, so it is not
            // sortable.
            if (e.Column == 0)
            {
                return;
            }

            ColumnSort(e.Column);

            base.OnColumnClick(e);
        }

        // ColumnSort + Number 재배치 + Nodes Refresh
        private void ColumnSort(int columnIndex)
        {
            var idx = columnIndex;

            // Check Empty List (none before the first Reload)
            if (_itemList == null || _itemList.Count <= 0)
            {
                return;
            }

            // Change Sort Order
            if (_order == SortOrder.Ascending)
            {
                // One direction is shared by all columns: after an ascending sort on column 1,
                // clicking column 2 sorts it descending.
                _order = SortOrder.Descending;
            }
            else
            {
                _order = SortOrder.Ascending;
            }

            if (_order == SortOrder.Ascending)
            {
                _itemList.Sort(delegate (ListViewItem item1, ListViewItem item2)
                {
                    return string.Compare(item1.SubItems[idx].Text, item2.SubItems[idx].Text);
                });
            }
            else
            {
                // The arguments are swapped to reverse the order.
                _itemList.Sort(delegate (ListViewItem item1, ListViewItem item2)
                {
                    return string.Compare(item2.SubItems[idx].Text, item1.SubItems[idx].Text);
                });
            }

            // Number 재배치
            Reset_Numbering();

            // 정렬되어 그려지기 때문에 Selected 초기화
            this.SelectedIndices.Clear();

            this.Refresh();

            // Header Marking
            SetSortMarker(columnIndex);
        }

        // Number 재배치
        // ListRetrieved Event에서 Number를 동적 할당하는 방식이 아니기 때문에
        // Number Manual 재할당
        private void Reset_Numbering()
        {
            // Rewrites item.Text, which is SubItems[0], so OnRetrieveVirtualItem shows the new
            // positions 1, 2, 3 from the top.
            int no = 1;
            foreach (var nodeItem in _itemList)
            {
                nodeItem.Text = (no++).ToString();
            }
        }
        #endregion

        // 컬럼 정렬표시
        public void SetSortMarker(int index)
        {
            // Get Column Info
            if (this.IsHandleCreated && (Environment.OSVersion.Version.Major >= 5))
            {
                // Nothing is marked until the window handle exists; the header control's handle is
                // fetched from the list view first.
                IntPtr headerHandle = Win32ApiHelper.SendMessage(this.Handle, (int)Win32ApiHelper.ListViewMessage.GetHeader, 0, 0);

                for (int i = 0; i < this.Columns.Count; i++)
                {
                    Win32ApiHelper.HeaderItem headerItem = new Win32ApiHelper.HeaderItem();
                    headerItem.Mask = Win32ApiHelper.HeaderItemMask.Format;
                    // Each header's current format is read so that only the sort-arrow bits
                    // change, leaving alignment and other flags as they were.
                    Win32ApiHelper.SendMessage(headerHandle, (int)Win32ApiHelper.HeaderMessage.GetItem, i, ref headerItem);

                    //Clear any sort marker that currently exists in header
                    headerItem.Format &= ~(Win32ApiHelper.ListViewColumnFormat.SortDown | Win32ApiHelper.ListViewColumnFormat.SortUp);
                    // Only the sorted column gets an arrow; all others end up with none.
                    if (i == index)
                    {
                        //Add our new sort direction
                        if (_order == SortOrder.Ascending)
                        {
                            // Ascending shows the up arrow and descending the down arrow.
                            headerItem.Format |= Win32ApiHelper.ListViewColumnFormat.SortUp;
                        }
                        else
                        {
                            headerItem.Format |= Win32ApiHelper.ListViewColumnFormat.SortDown;
                        }
                    }
                    Win32ApiHelper.SendMessage(headerHandle, (int)Win32ApiHelper.HeaderMessage.SetItem, i, ref headerItem);
                }
            }
        }
    }
}
