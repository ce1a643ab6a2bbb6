/*
 * Thin wrappers over the Win32 SendMessageW call, plus the list view and header control message
 * numbers, an HDITEM-style structure and the flag enums used to read or change list view column
 * headers. One overload passes a plain integer lParam. The other passes a HeaderItem by reference
 * so the control can fill it in or read from it.
 */
using System;
using System.Runtime.InteropServices;

namespace VelteLor.Utilities
{
    class Win32ApiHelper
    {
        public static IntPtr SendMessage(IntPtr hwnd, int msg, int wParam, int lParam)
        {
            return NativeMethods.SendMessageW(hwnd, msg, wParam, lParam);
        }

        public static IntPtr SendMessage(IntPtr hwnd, int msg, int wParam, ref HeaderItem lParam)
        {
            return NativeMethods.SendMessageW(hwnd, msg, wParam, ref lParam);
        }

        public enum ListViewMessage
        {
            First = 0x1000,
            SetSelectedColumn = First + 140,
            GetSelectedColumn = First + 174,
            /// <summary>
            /// GetHeader returns the handle of the list view's header control, and the header
            /// messages below are sent to that handle.
            /// </summary>
            GetHeader = First + 31,
        }

        public static int WM_RBUTTONUP = 0x0205;

        /// <summary>
        /// Header control messages.
        /// </summary>
        public enum HeaderMessage
        {
            First = 0x1200,
            GetItemA = First + 3,
            GetItemW = First + 11,
            /// <summary>
            /// The unsuffixed names alias the wide forms, matching the Unicode calls made here.
            /// </summary>
            GetItem = GetItemW,
            SetItemA = First + 4,
            SetItemW = First + 12,
            SetItem = SetItemW,
        }

        /// <summary>
        /// Field order and types mirror the native HDITEM layout because the structure is
        /// marshalled by reference. Reordering the fields would misplace every value after the
        /// change.
        /// </summary>
        public struct HeaderItem
        {
            public HeaderItemMask Mask;
            public int CXY;//cxy;
            public string Text;//pszText;
            public IntPtr Bitmap;//hbm;
            public int TextMax;//cchTextMax;
            public ListViewColumnFormat Format;//fmt;
            public IntPtr LParam;//lParam;
            public int ImageIndex;//iImage;
            public int OrderIndex;//iOrder;
            public uint Type;//type;
            public IntPtr Filter;//pvFilter;
            public uint State;//state;
        }

        /// <summary>
        /// Values that are used to set the mask member of the HDITEM structure.
        /// </summary>
        [Flags]
        public enum HeaderItemMask : uint
        {
            Width = 0x1,
            /// <summary>
            /// Width and Height share a bit, as in the native mask, so either one selects the same
            /// cxy field.
            /// </summary>
            Height = 0x1,
            Text = 0x2,
            Format = 0x4,
            LParam = 0x8,
            Bitmap = 0x10,
            Image = 0x20,
            DISetItem = 0x40,
            Order = 0x80,
            Filter = 0x100,
            State = 0x200,
        }

        /// <summary>
        /// Specifies the column alignment and other attributes.
        /// </summary>
        [Flags]
        public enum ListViewColumnFormat
        {
            /// <summary>
            /// Left through RightToLeftReading take the sequential values 0 to 4, so the first four
            /// are alignment codes rather than independent bits. For example, JustifyMark equals
            /// Right|Center.
            /// </summary>
            Left = 0,
            Right,
            Center,
            JustifyMark,
            RightToLeftReading,
            Bitmap = 1 << 13,
            String = 1 << 14,
            OwnerDraw = 1 << 15,
            Image = 1 << 11,
            BitmapOnRight = 1 << 12,
            SortUp = 1 << 10,
            SortDown = 1 << 9,
            CheckBox = 1 << 6,
            Checked = 1 << 7,
            FixedWidth = 1 << 8,
            SplitButton = 1 << 24,
        }

        /// <summary>
        /// Native Windows API method declarations.
        /// </summary>
        private class NativeMethods
        {
            #region SendMessageW(IntPtr hwnd, int msg, int wParam, int lParam)
            [DllImport("USER32.DLL", EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)]
            public static extern IntPtr SendMessageW(IntPtr hwnd, int msg, int wParam, int lParam);
            #endregion

            #region SendMessageW(IntPtr hwnd, int msg, int wParam, ref HeaderItem lParam)
            /// <summary>
            /// The DLL exports only ANSI and wide forms, and the Unicode charset lets this
            /// unsuffixed entry point resolve to the wide one.
            /// </summary>
            [DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
            public static extern IntPtr SendMessageW(IntPtr hwnd, int msg, int wParam, ref HeaderItem lParam);
            #endregion
        }
    }
}
