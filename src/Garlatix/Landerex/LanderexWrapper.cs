/*
 * Wraps the native Landerex.dll behind one shared LanderexWrapper object. The constructor takes
 * this machine's MAC address as the host ID and calls LanderexInitialize, optionally with a
 * MessageForm window that receives the library's reply and event messages. Commands go out through
 * the extern functions, either on the library's default channel or on a LanderexSocket made by
 * CreateSocket; each such socket gets its own MessageForm and is tracked in _socketMap. When a
 * window gets a reply message, it copies the packed native structs behind the message's LParam
 * into managed response objects, decoding known tags through LanderexAnalyzeGetResponse, and then
 * raises its event on a new thread. Events from the default window are forwarded as Received and
 * Notificated, while socket windows call the socket's own handlers, and ReleaseLibrary ends the
 * session through Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Garlatix.Landerex
{
    /// <summary>
    /// Landerex.dllのラッパークラス
    /// </summary>
    public class LanderexWrapper : IDisposable
    {
        /// <summary>受信通知メッセージID</summary>
        private const int ReceiveId = 32808;

        /// <summary>イベント通知メッセージID</summary>
        private const int EventId = 32809;

        #region Landerex.dll内の16bit制限構造体用

        /// <summary>
        /// Landerex.dll内の照会ID構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexTagsIdStruct
        {
            /// <summary>
            /// The 32-bit tag ID gets its own struct so that every request and response struct can
            /// embed it by value. With Pack = 1 it takes exactly 4 bytes and adds no padding where
            /// it is embedded. AnalyzeGetResponse shifts this value right by 8 to get the tag
            /// number it switches on.
            /// </summary>
            public UInt32
                dwTagsData; //!< 32bitデータ
        }

        /// <summary>
        /// Landerex.dll内のタグデータ用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexTagsDataStruct
        {
            /// <summary>
            /// With Pack = 1 the fields sit at offsets 0, 4, 8 and 12, so the struct is 16 bytes in
            /// a 32-bit process and 20 bytes in a 64-bit one. The only part that changes with
            /// process bitness is the trailing pointer.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId; //!< 照会ID
            /// <summary>
            /// Set to 0 for every entry SetCommand sends. In replies it is passed unchanged into
            /// LanderexGetData.
            /// </summary>
            public UInt32
                dwCapability; //!< ケーパビリティフラグ
            /// <summary>
            /// Byte count of the buffer at pTagsData. CreateReponseData and AnalyzeGetResponse copy
            /// exactly this many bytes. A value of zero means no copy is made and the byte array
            /// stays null, so for example a size of 12 yields a 12-byte array while 0 yields null.
            /// </summary>
            public UInt32
                dwTagsDataSize; //!< タグデータサイズ(変数型は除く)
            /// <summary>
            /// In SetCommand this points to an AllocHGlobal buffer made for that one entry, and the
            /// buffer is freed after LanderexSetCommandEx returns. In a Get reply it points into
            /// the memory behind the message, and this code only copies from it.
            /// </summary>
            public IntPtr
                pTagsData; //!< タグデータへのポインタ
        }

        /// <summary>
        /// Landerex.dll内のGetリクエスト用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexGetRequestStruct
        {
            /// <summary>
            /// A Get request carries nothing but the tag ID, so each element of the array given to
            /// LanderexGetCommand is 4 bytes. GetCommand fills one element per entry of the
            /// request's TagsIdList.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId; //!< 照会ID
        }

        /// <summary>
        /// Landerex.dll内の制御リクエスト用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexCtrlRequestStruct
        {
            /// <summary>
            /// With Pack = 1 the fields lie at offsets 0 (stTagsId), 4 (dwCapability), 8 (wTarget),
            /// 10 (dwTagsDataSize) and 14 (pCtrlData). The 2-byte wTarget shifts everything after
            /// it off 4-byte alignment, so this layout only lines up with a native struct that is
            /// also packed to 1 byte.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId; //!< 照会ID
            public UInt32
                dwCapability; //!< ケーパビリティフラグ
            /// <summary>
            /// Only 2 bytes wide, unlike its neighbours; changing its type moves dwTagsDataSize and
            /// pCtrlData.
            /// </summary>
            public UInt16
                wTarget; //!< ターゲット
            /// <summary>
            /// Size in bytes of the control data that pCtrlData points to.
            /// </summary>
            public UInt32
                dwTagsDataSize; //!< 制御データサイズ
            /// <summary>
            /// Pointer-sized field whose width depends on process bitness, giving a 22-byte struct
            /// in a 64-bit process and 18 bytes in a 32-bit one.
            /// </summary>
            public IntPtr
                pCtrlData; //!< 制御データへのポインタ
        }

        /// <summary>
        /// Landerex.dll内の制御レスポンス用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexCtrlResponseStruct
        {
            /// <summary>
            /// Packed offsets are 0 (stTagsId), 4 (dwCapability), 8 (dwTagsDataSize), 12
            /// (wTagsErrCode) and 14 (pData). CreateReponseData reads dwDataSize of these in a row
            /// from a Control reply.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId; //!< 照会ID
            public UInt32
                dwCapability; //!< ケーパビリティフラグ
            /// <summary>
            /// CreateReponseData copies this many bytes from pData when it is above zero.
            /// AnalyzeControlResponse uses this size minus 2 instead, and only when the size is
            /// above 2.
            /// </summary>
            public UInt32
                dwTagsDataSize; //!< タグデータサイズ(変数型は除く)
            /// <summary>
            /// Passed unchanged into each LanderexControlResponseData, whether or not the tag was
            /// decoded.
            /// </summary>
            public UInt16
                wTagsErrCode; //!< タグエラーコード
            /// <summary>
            /// Points to the reply data for this tag. It is only read, through Marshal.Copy.
            /// </summary>
            public IntPtr
                pData; //!< 制御レスポンスデータへのポインタ
        }

        /// <summary>
        /// Landerex.dll内のSetレスポンス用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexSetResponseStruct
        {
            /// <summary>
            /// Packed offsets are 0 (stTagsId), 4 (wTagsErrCode), 6 (wErrCnt) and 8 (pData). A Set
            /// or Auth reply carries one of these at the reply's pData, and CreateReponseData reads
            /// just that one.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId; //!< 照会ID
            /// <summary>
            /// Tag-level error code, passed unchanged into LanderexSetResponseData.
            /// </summary>
            public UInt16
                wTagsErrCode; //!< タグエラーコード
            /// <summary>
            /// Number of LanderexConfResultStruct entries at pData. Zero leaves the error list
            /// empty without reading pData at all.
            /// </summary>
            public UInt16
                wErrCnt; //!< エラー詳細データ数
            /// <summary>
            /// Points to wErrCnt consecutive 8-byte error entries.
            /// </summary>
            public IntPtr
                pData; //!< エラー詳細データへのポインタ
        }

        /// <summary>
        /// Landerex.dll内の設定結果用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexConfResultStruct
        {
            /// <summary>
            /// Six ID bytes plus a 2-byte code make each entry 8 bytes. IntPtrToArray therefore
            /// steps by 8, and the third entry starts at byte 16.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[]
                bConfId; //!< コンフィグ項目ID
            /// <summary>
            /// CreateReponseData records any value that is not defined in ConfigErrorCode as
            /// Success.
            /// </summary>
            public ushort
                wCfgErrCode; //!< コンフィグエラーコード
        }

        /// <summary>
        /// Landerex.dll内のレスポンス用データ
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexResponseDataStruct
        {
            /// <summary>
            /// The reply message's LParam points to this struct. In a 64-bit process the packed
            /// offsets are: hSock 0, dwIp 8, bHostId 12 to 17, wVid 18, wHash 20, bSlot 22, bCmd
            /// 23, bCmdPrm 24 to 25, dwDataSize 26, pData 30 and dwOption 38, for 42 bytes. In a
            /// 32-bit process every field after hSock moves back 4 bytes and pData shrinks to 4
            /// bytes, giving 34.
            /// </summary>
            public IntPtr
                hSock;
            /// <summary>
            /// OnReceived compares hSock with each LanderexSocket's SocketHandle to find which
            /// socket the reply belongs to. The IP is passed unchanged into LanderexResponseData.
            /// </summary>
            public UInt32
                dwIp;
            /// <summary>
            /// Copied into LanderexResponseData as a 6-byte array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[]
                bHostId;
            /// <summary>
            /// Passed through unchanged into the response.
            /// </summary>
            public UInt16
                wVid;
            /// <summary>
            /// Passed through unchanged into the response.
            /// </summary>
            public UInt16
                wHash;
            /// <summary>
            /// Passed through unchanged into the response.
            /// </summary>
            public byte
                bSlot;
            /// <summary>
            /// Selects the branch in CreateReponseData. A byte that is not defined in
            /// LanderexDefines.Command becomes Command.None, which gives a null parsed payload.
            /// </summary>
            public byte
                bCmd;
            /// <summary>
            /// Two parameter bytes passed unchanged into the response.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[]
                bCmdPrm;
            /// <summary>
            /// Used as the number of elements at pData, not as a byte count, for Get and Control
            /// replies. A value of 3 makes CreateReponseData read three structs back to back.
            /// </summary>
            public UInt32
                dwDataSize;
            /// <summary>
            /// For Get and Control replies this points to an array of tag structs; for Set and Auth
            /// replies it points to a single LanderexSetResponseStruct, or is zero when there is
            /// none.
            /// </summary>
            public IntPtr
                pData;
            /// <summary>
            /// Passed into LanderexControlResponse and LanderexAuthResponse. The Get response does
            /// not receive it.
            /// </summary>
            public UInt32
                dwOption;
        }

        /// <summary>
        /// Landerex.dll内のイベント通知用データ
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexEventArgsStruct
        {
            /// <summary>
            /// The event message's LParam points to this struct. In a 64-bit process the packed
            /// offsets are hSock 0, dwIp 8, bHostId 12 to 17, bCmd 18 and fValue 19, for 23 bytes.
            /// In a 32-bit process everything after hSock moves back 4 bytes.
            /// </summary>
            public IntPtr
                hSock;
            /// <summary>
            /// Copied unchanged into LanderexEventData.
            /// </summary>
            public UInt32
                dwIp;
            /// <summary>
            /// Host ID bytes copied into LanderexEventData.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[]
                bHostId;
            /// <summary>
            /// Mapped to LanderexDefines.Command, or to Command.None when the byte is not defined
            /// there.
            /// </summary>
            public byte
                bCmd;
            /// <summary>
            /// For the Progress event code this is passed on as a float. For any other code it is
            /// converted to UInt16 and then to char, so 3.0 becomes U+0003.
            /// </summary>
            public float
                fValue;
        }

        /// <summary>
        /// Landerex.dll内の共通コンフィグ用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexConfigDataStruct
        {
            /// <summary>
            /// Packed offsets are 0 to 5 (bConfId), 6 (wDataLen) and 8 (pData). The whole 6-byte ID
            /// goes into LanderexConfId unchanged.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[]
                bConfId; //!< コンフィグ項目ID
            /// <summary>
            /// AnalyzeGetResponse allocates exactly wDataLen bytes and copies that many from pData.
            /// Zero produces an empty array.
            /// </summary>
            public UInt16
                wDataLen; //!< データ長
            /// <summary>
            /// Read only while the creator lambda of AnalyzeGetData runs, which is before
            /// LanderexFreeAnalyzedTagData is called.
            /// </summary>
            public IntPtr
                pData; //!< フルデータへのポインタ
        }

        /// <summary>
        /// Landerex.dll内の共通コンフィグ用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexCommonConfig
        {
            /// <summary>
            /// Header of a decoded config-category reply: the tag ID at 0, an entry count at 4 and
            /// a list pointer at 8.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId; //!< 照会ID
            /// <summary>
            /// When this is zero, pCfgList is not read and the result carries an empty config list.
            /// </summary>
            public UInt32
                dwCfgCnt; //!< コンフィグ件数
            /// <summary>
            /// Points to dwCfgCnt consecutive LanderexConfigDataStruct entries, which IntPtrToArray
            /// reads in order.
            /// </summary>
            public IntPtr
                pCfgList; //!< コンフィグリストへのポインタ
        }

        /// <summary>
        /// Landerex.dll内の数値コンフィグ情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexContextNum
        {
            /// <summary>最小値</summary>
            public uint
                dwMinVal;

            /// <summary>最大値</summary>
            public uint
                dwMaxVal;
        }

        /// <summary>
        /// Landerex.dll内の文字列・パスバードコンフィグ情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexContextString
        {
            /// <summary>最小文字数</summary>
            public ushort
                wMinLen;

            /// <summary>最大文字数</summary>
            public ushort
                wMaxLen;
        }

        /// <summary>
        /// Landerex.dll内のEnumコンフィグ情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexContextEnum
        {
            /// <summary>型定義</summary>
            public ulong
                dwlBitmask;
        }

        /// <summary>
        /// Landerex.dll内のリストコンフィグ情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexContextList
        {
            /// <summary>リスト数</summary>
            public ushort
                wListCnt;

            /// <summary>リスト項目</summary>
            public IntPtr
                pList;
        }

        /// <summary>
        /// Landerex.dll内のファイルコンフィグ情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexContextFile
        {
            /// <summary>ファイルサイズ</summary>
            public ulong
                dwlSize;
        }

        /// <summary>
        /// Landerex.dll内のコンフィグメタデータ
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 20)]
        private struct LanderexContextDataStruct
        {
            /// <summary>
            /// The six ID bytes are declared one at a time so the parser can pick single bytes.
            /// AnalyzeGetResponse builds the LanderexConfId from bytes 0, 3, 4 and 5.
            /// </summary>
            [FieldOffset(0)]
            public byte
                bConfId0;

            [FieldOffset(1)]
            public byte
                bConfId1;

            [FieldOffset(2)]
            public byte
                bConfId2;

            [FieldOffset(3)]
            public byte
                bConfId3;

            [FieldOffset(4)]
            public byte
                bConfId4;

            [FieldOffset(5)]
            public byte
                bConfId5;

            /// <summary>
            /// Chooses which overlay at offset 12 is read. A value that is not defined in
            /// ConfigType becomes Invalid, and such an entry is dropped from the context list.
            /// </summary>
            [FieldOffset(6)]
            public ushort
                wType;

            [FieldOffset(8)]
            public byte
                fOption;

            [FieldOffset(9)]
            public byte
                bReserved;

            /// <summary>
            /// For List entries the string block at pList is taken to be wDataLen - 2 bytes. For
            /// example, a wDataLen of 12 gives a 10-byte block.
            /// </summary>
            [FieldOffset(10)]
            public ushort
                wDataLen;

            /// <summary>
            /// Every range struct starts at offset 12 and shares the same bytes, so only the one
            /// that matches wType holds meaningful data. Reading another one reinterprets those
            /// bytes.
            /// </summary>
            [FieldOffset(12)]
            public LanderexContextNum
                stNumRange; //!< 数値範囲

            /// <summary>
            /// Used by both the String and Password types; the parser passes the maximum length
            /// first and the minimum second.
            /// </summary>
            [FieldOffset(12)]
            public LanderexContextString
                stStrRange; //!< 文字列・パスワード

            /// <summary>
            /// Enum entries pass this 64-bit mask unchanged into LanderexEnumContextData.
            /// </summary>
            [FieldOffset(12)]
            public LanderexContextEnum
                stEnumRange; //!< Enum

            /// <summary>
            /// List entries hold an item count and a pointer to NUL-separated UTF-8 strings.
            /// </summary>
            [FieldOffset(12)]
            public LanderexContextList
                stListRange; //!< リスト

            /// <summary>
            /// File entries pass this size unchanged into LanderexFileContextData.
            /// </summary>
            [FieldOffset(12)]
            public LanderexContextFile
                stFileRange; //!< ファイル
        }

        /// <summary>
        /// Landerex.dll内のコンテキスト情報取得用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexCommonContext
        {
            /// <summary>
            /// Header of a decoded context-category reply, built the same way as
            /// LanderexCommonConfig but pointing to context metadata entries.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId;

            /// <summary>
            /// When this is zero, pCtxList is not read and the tag carries an empty context list.
            /// </summary>
            public UInt32
                dwCtxCnt;

            /// <summary>
            /// Points to dwCtxCnt entries placed one after another, each
            /// Marshal.SizeOf(LanderexContextDataStruct) bytes apart.
            /// </summary>
            public IntPtr
                pCtxList;
        }

        /// <summary>
        /// Landerex.dll内のクエリレスポンス用構造体（コマンド定義部）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexQueryCommandResponseStruct
        {
            /// <summary>
            /// Command part of a query reply: one command byte followed by three option bytes, 4
            /// bytes in all.
            /// </summary>
            public byte
                bCmd;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[]
                bCmdOption;
        }

        /// <summary>
        /// Landerex.dll内のクエリレスポンス用構造体（テーブル定義部）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexQueryTableResponseStruct
        {
            /// <summary>
            /// Table part of a query reply, with packed offsets bHostId 0 to 5, wLifetime 6,
            /// wInterval 8, wTimeout 10, bCmdOpt 12, bReserved 13 to 15, dwTagsCnt 16 and pTagsList
            /// 20.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[]
                bHostId;

            public UInt16
                wLifetime;

            public UInt16
                wInterval;

            public UInt16
                wTimeout;

            public byte
                bCmdOpt;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[]
                bReserved;

            /// <summary>
            /// Number of LanderexQueryTagsIdResponseStruct entries at pTagsList.
            /// </summary>
            public UInt32
                dwTagsCnt;

            public IntPtr
                pTagsList;
        }

        /// <summary>
        /// Landerex.dll内のクエリレスポンス用構造体（タグ定義部）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexQueryTagsIdResponseStruct
        {
            /// <summary>
            /// Tag part of a query reply: a tag ID and a capability mask, 8 bytes per entry.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId;

            public UInt32
                dwCapabilities;
        }

        #endregion

        /// <summary>
        /// 本機で設定されているMACアドレスを取得し、バイト配列にコピーします。
        /// </summary>
        /// <param name="addr"></param>
        private static void getMyEthernetAddress(ref byte[] addr)
        {
            // ネットワークインタフェース情報取得
            System.Net.NetworkInformation.NetworkInterface[] adapters = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            // 見つかった全てのインターフェースに対して
            foreach (var adapter in adapters)
            {
                // 動作している場合
                if (adapter.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up) //稼動中であれば
                {
                    // アドレスコピー
                    System.Net.NetworkInformation.PhysicalAddress adr = adapter.GetPhysicalAddress(); // インターフェースの物理アドレスを取得
                    // Adapters without a 6-byte hardware address (loopback, tunnels) are passed over.
                    byte[] adrBytes = adr.GetAddressBytes();
                    if (adrBytes.Length != addr.Length) continue;
                    // Writes into the caller's existing array in place. Because the length check
                    // just passed, all 6 bytes are overwritten.
                    adrBytes.CopyTo(addr, 0);
                    // Stopping here means the first adapter that is Up and has a 6-byte address
                    // decides the host ID, even when several qualify.
                    break;
                }
            }
            // When no adapter qualifies, addr keeps whatever it held on entry; the constructor
            // passes six zero bytes.
            return;
        }

        #region Landerex.dll内の標準(32bit/16bit)構造体用

        /// <summary>
        /// 標準-メッセージ(short)型定義（Landerex.dll）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SmpShort
        {
            /// <summary>
            /// Each Smp type is a value followed by a one-byte use flag, packed with no padding, so
            /// SmpShort is 3 bytes. For the types this code reads (SmpDword, SmpByte and SmpEAddr),
            /// a use above zero marks the value as present and zero turns it into null.
            /// </summary>
            public Int16
                value;
            public byte
                use;
        };

        /// <summary>
        /// 標準-メッセージ(Word)型定義（Landerex.dll）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SmpWord
        {
            /// <summary>
            /// 2-byte value plus the use byte, 3 bytes in all.
            /// </summary>
            public UInt16
                value;
            public byte
                use;
        };

        /// <summary>
        /// 標準-メッセージ(long)型定義（Landerex.dll）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SmpLong
        {
            /// <summary>
            /// 4-byte value plus the use byte, 5 bytes in all.
            /// </summary>
            public Int32
                value;
            public byte
                use;
        };

        /// <summary>
        /// 標準-メッセージ(Long Word)型定義（Landerex.dll）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SmpLongDword
        {
            /// <summary>
            /// 8-byte value plus the use byte, 9 bytes in all.
            /// </summary>
            public UInt64
                value;
            public byte
                use;
        };

        /// <summary>
        /// 標準-メッセージ(long long)型定義（Landerex.dll）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SmpLongLong
        {
            /// <summary>
            /// 8-byte signed value plus the use byte, 9 bytes in all.
            /// </summary>
            public Int64
                value;
            public byte
                use;
        };

        /// <summary>
        /// 標準-メッセージ(byte)型定義（Landerex.dll）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SmpByte
        {
            /// <summary>
            /// SmpByte is 2 bytes. LanderexMrtConnSt and LanderexIfDipBst use it for their
            /// counters.
            /// </summary>
            public byte
                value;
            public byte
                use;
        };

        /// <summary>
        /// 標準-メッセージ(byte)型定義（Landerex.dll）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SmpChar
        {
            /// <summary>
            /// Signed single-byte value plus the use byte, 2 bytes in all.
            /// </summary>
            public sbyte
                value;
            public byte
                use;
        };

        /// <summary>
        /// 標準-メッセージ(Double word)型定義（Landerex.dll）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SmpDword
        {
            /// <summary>
            /// SmpDword is 5 bytes. The product category and version in LanderexSysInfoMac become
            /// null when their use byte is zero.
            /// </summary>
            public UInt32
                value;
            public byte
                use;
        };

        /// <summary>
        /// 標準-メッセージ(Ether型)型定義（Landerex.dll）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SmpEAddr
        {
            /// <summary>
            /// Six address bytes plus the use byte make SmpEAddr 7 bytes. The parent address is
            /// passed on only when use is above zero.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[]
                value;
            public byte
                use;
        };

        #endregion

        #region Landerex.dll内の機体固有取得構造体

        /// <summary>
        /// SysInfo/MAC構造体（CTS_IFCST-104用）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexSysInfoMac
        {
            /// <summary>
            /// Under CharSet.Unicode each char in these arrays takes 2 bytes. The packed offsets
            /// are therefore stTagsId 0, dwPrdCtg 4, szProductName 9, dwVersion 139, szFirmVersion
            /// 144, szCompanyName 274, szHostName 404 and szCountryCode 534, for a total of 540
            /// bytes.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId; //!< 照会ID
            /// <summary>
            /// Read through its use flag: the product category becomes null when use is 0.
            /// </summary>
            public SmpDword
                dwPrdCtg; //!< 製品カテゴリ
            /// <summary>
            /// 65 UTF-16 chars occupy 130 bytes. CharToString cuts the text at the first NUL.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)] //内部領域の都合上64文字+ｎｕｌｌ文字 (32bit)
            public char[]
                szProductName; //!< 製品名
            /// <summary>
            /// Read through its use flag: the version becomes null when use is 0.
            /// </summary>
            public SmpDword
                dwVersion; //!< バージョン
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)] //メジャー[34]ドット[34]マイナー[34]スラッシュ[34]リビジョン[11]…(64文字)＋ｎｕｌｌ文字
            public char[]
                szFirmVersion; //!< ファームバージョン
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)] //64文字+ｎｕｌｌ文字
            public char[]
                szCompanyName; //!< 会社名
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)] //64文字+ｎｕｌｌ文字
            public char[]
                szHostName; //!< ホスト名
            /// <summary>
            /// Three UTF-16 chars (6 bytes). CharToString returns the chars before the first NUL,
            /// or all three when none is NUL.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] //日本の場合は、「JP_+ｎｕｌｌ文字」
            public char[]
                szCountryCode; //!< 国コード

            /// <summary>
            /// Creates every array at the length given by its SizeConst. Without this, the array
            /// fields are null.
            /// </summary>
            public void Init()
            {
                // Resets the nested structs to their default values before the arrays are
                // allocated.
                this.stTagsId = new LanderexTagsIdStruct();
                this.dwPrdCtg = new SmpDword();
                szProductName = new char[65];
                this.dwVersion = new SmpDword();
                szFirmVersion = new char[65];
                szCompanyName = new char[65];
                szHostName = new char[65];
                szCountryCode = new char[3];
            }
        };

        /// <summary>
        /// 端末無線接続情報の500番代制御構造体（IFCST-105用）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexMrtConnSt
        {
            /// <summary>
            /// Packed offsets are stTagsId 0, bHopCnt 4 (2 bytes), aParentAddr 6 (7 bytes) and
            /// szWdsId 13 (4 bytes), for 17 bytes.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId; //!< 照会ID
            /// <summary>
            /// The hop count becomes null in LanderexTagMrtConnectStatus when use is 0.
            /// </summary>
            public SmpByte
                bHopCnt; //!< 接続ホップカウント
            public SmpEAddr
                aParentAddr; //!< 親機MACアドレス
            /// <summary>
            /// Two UTF-16 chars. CharToString turns them into a string of up to 2 characters, or
            /// null when the first char is 0xFFFF.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public char[]
                szWdsId; //!< WDS-id

            /// <summary>
            /// Allocates the address array and the ID array at their SizeConst lengths.
            /// </summary>
            public void Init()
            {
                this.stTagsId = new LanderexTagsIdStruct();
                this.bHopCnt = new SmpByte();
                this.aParentAddr = new SmpEAddr();
                // Replaces the null array left by the new SmpEAddr with a 6-byte one.
                this.aParentAddr.value = new byte[6];
                this.szWdsId = new char[2];
            }
        };

        /// <summary>
        /// 情報取得/ソフトウェアDIPSW構造体(GetBit)
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct LanderexIfDipBst
        {
            /// <summary>
            /// Packed offsets are stTagsId 0, bBitCnt 4 (2 bytes) and aBitValue 6 (8 bytes), for 14
            /// bytes.
            /// </summary>
            public LanderexTagsIdStruct
                stTagsId; //!< 照会ID
            /// <summary>
            /// When its use flag is 0, both the bit count and the bit values are passed on as null.
            /// </summary>
            public SmpByte
                bBitCnt; //!< 論理ビット数
            /// <summary>
            /// Eight bytes of bit values, passed on only when bBitCnt.use is above zero.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[]
                aBitValue; //!< 数値2進配列
        };

        #endregion

        #region Wrapper code

        /// <summary>
        /// デバッグモードの定義
        /// </summary>
        public enum SmpDebugMode : ushort
        {
            /// <summary>
            /// デバッグログ出力なし
            /// </summary>
            SmpDebugLogNone = 0,

            /// <summary>
            /// デバッグログをファイルに出力
            /// </summary>
            SmpDebugLogMode = 1,

            /// <summary>
            /// デバッグログを出力ウィンドウに出力
            /// </summary>
            SmpDebugOutMode = 2
        }

        #endregion

        #region Landerex.dll内の機能用構造体

        #region Landerex.dll基本機能用

        /// <summary>
        /// Landerex.dll内のデバッグモード取得関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern ushort LanderexGetDebugMode();

        /// <summary>
        /// Landerex.dll内のデバッグモード設定関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexSetDebugMode(ushort mode);

        /// <summary>
        /// Landerex.dll内のデバッグログ出力パス取得関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexGetDebugPath([MarshalAs(UnmanagedType.LPWStr)] String path, UInt32 length);

        /// <summary>
        /// Landerex.dll内のデバッグログ出力パス設定関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexSetDebugPath([MarshalAs(UnmanagedType.LPWStr)] String path);

        /// <summary>
        /// Landerex.dll内の初期化関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexInitialize(IntPtr hostId, IntPtr handle, UInt32 receiveId,
                                                   UInt32 notifyId = 0);

        /// <summary>
        /// Landerex.dll内の終了関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexUninitialize();

        /// <summary>
        /// Landerex.dll内のVID設定関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexSetVid(UInt16 vid);

        /// <summary>
        /// Landerex.dll内の広告レスポンス要求関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexAnnounceCommand(UInt32 ip, UInt16 lifetime, UInt16 unit, byte option);

        /// <summary>
        /// Landerex.dll内のクエリレスポンス要求関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexQueryCommand(UInt32 ip, byte type, byte option);

        /// <summary>
        /// Landerex.dll内の取得レスポンス要求関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexGetCommand(UInt32 ip, byte slot, UInt16 initTime, UInt16 initUnit,
                                                   UInt16 interval, UInt16 intervalUnit, byte option, UInt32 count,
                                                   [In, Out] LanderexGetRequestStruct[] req);

        /// <summary>
        /// Landerex.dll内の設定レスポンス要求関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexSetCommand(UInt32 ip, IntPtr hostId, byte mode, UInt32 count,
                                                   [In, Out] LanderexTagsDataStruct[] req, byte option);

        /// <summary>
        /// Landerex.dll内の制御レスポンス要求関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexControlCommand(UInt32 ip, [In, Out] LanderexCtrlRequestStruct[] req, byte option,
                                                       uint count = 1);

        /// <summary>
        /// Landerex.dll内の認証レスポンス要求関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexAuthCommand(UInt32 ip, byte mode, [In, Out] LanderexTagsDataStruct[] req,
                                                    byte option);

        #endregion

        #region Landerex.dll拡張機能用

        /// <summary>
        /// Landerex.dll内のソケット生成関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern IntPtr LanderexSocketOpen(byte type, IntPtr handle, UInt32 messageId, UInt32 notifyId = 0);

        /// <summary>
        /// Landerex.dll内の確立済みスレッド用接続関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexSocketConnect(IntPtr sock, UInt32 ip);

        /// <summary>
        /// Landerex.dll内のシャットダウン関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexSocketShutDown(IntPtr sock, bool force, bool wait);

        /// <summary>
        /// Landerex.dll内のソケット解放関数
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexSocketClose(IntPtr sock);

        /// <summary>
        /// Landerex.dll内の広告レスポンス要求関数（拡張版）
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexAnnounceCommandEx(IntPtr sock, UInt32 ip, UInt16 lifetime, UInt16 unit,
                                                          byte option);

        /// <summary>
        /// Landerex.dll内のクエリレスポンス要求関数（拡張版）
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexQueryCommandEx(IntPtr sock, UInt32 ip, byte type, byte option);

        /// <summary>
        /// Landerex.dll内の取得レスポンス要求関数（拡張版）
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexGetCommandEx(IntPtr sock, UInt32 ip, byte slot,
                                                     UInt16 initTime, UInt16 initUnit, UInt16 interval,
                                                     UInt16 intervalUnit, byte option, UInt32 count,
                                                     [In, Out] LanderexGetRequestStruct[] req);

        /// <summary>
        /// Landerex.dll内の設定レスポンス要求関数（拡張版）
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexSetCommandEx(IntPtr sock, UInt32 ip, IntPtr hostId, byte mode, UInt32 count,
                                                     [In, Out] LanderexTagsDataStruct[] req, byte option);

        /// <summary>
        /// Landerex.dll内の設定レスポンス要求関数（ファイルパス指定拡張版）
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexSetCommandWithFile(IntPtr sock, UInt32 ip, IntPtr hostId, byte mode,
                                                           [MarshalAs(UnmanagedType.LPWStr)] String path, byte option);

        /// <summary>
        /// Landerex.dll内の制御レスポンス要求関数（拡張版）
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexControlCommandEx(IntPtr sock, UInt32 ip,
                                                         [In, Out] LanderexCtrlRequestStruct[] req, byte option,
                                                         uint count = 1);

        /// <summary>
        /// Landerex.dll内の認証レスポンス要求関数（拡張版）
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexAuthCommandEx(IntPtr sock, UInt32 ip, byte mode,
                                                      [In, Out] LanderexTagsDataStruct[] req, byte option);

        /// <summary>
        /// Landerex.dll内の機能制御関連機能
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexRebootCommand(IntPtr sock, UInt32 ip, UInt16 delay, byte option);

        /// <summary>
        /// Like the other imports, this uses the default Winapi calling convention, and its bool
        /// return is marshaled as a 4-byte Win32 BOOL. DefaultCommand calls it with the socket
        /// handle, the target IP and the option byte.
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexDefaultCommand(IntPtr sock, UInt32 ip, byte option);

        /// <summary>
        /// Takes the same socket, IP and option arguments as LanderexDefaultCommand.
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexStoreParamCommand(IntPtr sock, UInt32 ip, byte option);

        /// <summary>
        /// Landerex.dll内の保守機能内の呼び出し
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexGetSyslogCommand(IntPtr sock, UInt32 ip, byte option);

        /// <summary>
        /// The path is marshaled as a NUL-terminated UTF-16 string. FirmwareUpdate passes its
        /// filePath unchanged.
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexFirmwareUpdate(IntPtr sock, UInt32 ip,
                                                       [MarshalAs(UnmanagedType.LPWStr)] String path, byte option);

        /// <summary>
        /// Landerex.dll内のIFCST-107関連の制御
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexWirelessScanCommand(IntPtr sock, UInt32 ip, byte ifIndex, byte option);

        /// <summary>
        /// Takes an interface index byte, like LanderexWirelessScanCommand.
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexWirelessRebootCommand(IntPtr sock, UInt32 ip, byte ifIndex, byte option);

        /// <summary>
        /// Takes the same socket, IP, interface index and option arguments as the scan command
        /// above it.
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexScanTriggerCommand(IntPtr sock, UInt32 ip, byte ifIndex, byte option);

        /// <summary>
        /// Landerex.dll内のIFCST-15関連の制御
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexRootPasswordAuth(IntPtr sock, UInt32 ip, byte mode,
                                                         [MarshalAs(UnmanagedType.LPWStr)] String password, byte option);

        /// <summary>
        /// BelvoviaLedControl passes 1 as the mode for on and 0 for off.
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexMrtLEDControl(IntPtr sock, UInt32 ip, byte mode, byte option);

        /// <summary>
        /// BelvoviaWDSRebuild passes its halIndex unchanged as ifIndex.
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexMrtRebuildWDS(IntPtr sock, UInt32 ip, byte ifIndex, byte option);

        #endregion

        #region Landerex.dll内のタグ解析機能

        /// <summary>
        /// Landerex.dll内の取得データ解析機能
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexAnalyzeGetResponse(ref LanderexTagsDataStruct response, IntPtr structure);

        /// <summary>
        /// Landerex.dll内の制御レスポンスデータ解析機能
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexAnalyzeCtrlResponse(ref LanderexCtrlResponseStruct response, IntPtr structure);

        /// <summary>
        /// Landerex.dll内の解析済みデータメモリ解放機能
        /// </summary>
        [DllImport("Landerex.dll")]
        private static extern bool LanderexFreeAnalyzedTagData(IntPtr structure);

        #endregion

        #endregion

        #region LanderexWrapper本体

        /// <summary>
        /// シングルトンの実体
        /// </summary>
        private static LanderexWrapper _instance;

        /// <summary>
        /// インスタンスを取得
        /// </summary>
        public static LanderexWrapper Instance
        {
            // Whichever of Instance and InstanceEx is read first creates the one shared object.
            // Later reads of either property return that same object.
            get
            {
                if (_instance == null)
                {
                    try
                    {
                        // true makes the constructor create the default MessageForm, so replies on
                        // the default channel raise Received and Notificated.
                        _instance = new LanderexWrapper(true);
                    }
                    catch (Exception e)
                    {
                        // A failed LanderexInitialize or any other constructor exception is
                        // written to the console as a stack trace. The property then returns null,
                        // and the next read tries again.
                        Console.WriteLine(e.StackTrace);
                        _instance = null;
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// インスタンスを取得（拡張機能用）
        /// </summary>
        public static LanderexWrapper InstanceEx
        {
            // Shares the _instance field with Instance, so the flag passed here only matters when
            // this property creates the object.
            get
            {
                if (_instance == null)
                {
                    try
                    {
                        // false leaves _messageForm unset, so Received and Notificated on the
                        // wrapper are never raised; only sockets from CreateSocket get windows
                        // that handle replies.
                        _instance = new LanderexWrapper(false);
                    }
                    catch (Exception e)
                    {
                        // As in Instance, failure logs the stack trace and returns null, and a
                        // later read retries.
                        Console.WriteLine(e.StackTrace);
                        _instance = null;
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// ライブラリの解放
        /// </summary>
        public static void ReleaseLibrary()
        {
            // Without an instance, the library is still uninitialized directly. The field is
            // cleared after Dispose, so Instance or InstanceEx initializes the library again.
            if (_instance != null)
            {
                _instance.Dispose();
                _instance = null;
            }
            else
            {
                // Uninitializes the library even when no wrapper object exists, and ignores the
                // native result.
                LanderexWrapper.LanderexUninitialize();
            }
        }

        #region 公開イベント

        /// <summary>受信通知イベント用ハンドラー</summary>
        public event LanderexReceiveEventHandler Received;

        /// <summary>Sxsmp通知イベント用ハンドラー</summary>
        public event LanderexLibraryEventHandler Notificated;

        #endregion

        /// <summary>
        /// 確立済みソケットのリスト
        /// </summary>
        private Dictionary<LanderexSocket, MessageForm> _socketMap = new Dictionary<LanderexSocket, MessageForm>();

        /// <summary>
        /// Landerex.dllライブラリの初期化
        /// </summary>
        /// <param name="useDefaultSocket">メッセージウィンドウを作るかどうか</param>
        private LanderexWrapper(bool useDefaultSocket)
        {
            // Stays zero unless a default window is created. LanderexInitialize then receives
            // IntPtr.Zero as its window handle.
            IntPtr hwnd = System.IntPtr.Zero;

            // Six zero bytes, which remain the host ID when getMyEthernetAddress finds no suitable
            // adapter.
            var addr = new byte[6];
            // Uses the first network interface that is Up and has a 6-byte hardware address. If none
            // is found, the host ID stays as zeros.
            getMyEthernetAddress(ref addr);
            

            //メッセージウィンドウの作成                                                           
            if (useDefaultSocket)
            {
                // The window gets the same two message IDs that are later passed to
                // LanderexInitialize, which lets its WndProc recognise the library's messages.
                _messageForm = new MessageForm(this, ReceiveId, EventId);
                // Replies arriving at the default window are re-raised as the wrapper's Received
                // event through OnReceived.
                _messageForm.LanderexReceived += new LanderexReceiveEventHandler(OnReceived);
                _messageForm.LanderexEvent += new LanderexLibraryEventHandler(OnNotificated); //イベント通知も受ける
                // Reading Handle makes WinForms create the window on the current thread. Its
                // messages are handled only while that thread runs a message loop.
                hwnd = _messageForm.Handle;
            }

            // Marshal.SizeOf(typeof(byte)) is 1, so this allocates a 6-byte unmanaged block for
            // the host ID.
            IntPtr hostId = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (byte))*6);
            // Copies all six bytes into the unmanaged block that is passed to LanderexInitialize.
            Marshal.Copy(addr, 0, hostId, 6);
            // Stores the module handle of the entry assembly's first module.
            this._hInstance = Marshal.GetHINSTANCE(Assembly.GetEntryAssembly().GetModules()[0]);

            // A false result throws ApplicationException, which Instance and InstanceEx catch and
            // turn into a null instance.
            if (!LanderexInitialize(hostId, hwnd, ReceiveId, EventId))
            {
                throw new ApplicationException("ライブラリの初期化に失敗しました。");
            }
        }

        /// <summary>
        /// Disposeメソッドからシャットダウンを何回かトライ
        /// </summary>
        public void Dispose()
        {
            //※Dispose時に処理中のコマンドが残っていると、強制終了される処理が収容できないためトライとする。
            while (!LanderexUninitialize())
            {
                // Dispose blocks the calling thread, retrying about every millisecond, until
                // LanderexUninitialize returns true.
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// VIDを設定する。
        /// </summary>
        /// <param name="vid">VID</param>
        /// <returns></returns>
        public bool SetVid(UInt16 vid)
        {
            // Passes the VID straight to the library and returns its result.
            return LanderexSetVid(vid);
        }

        /// <summary>
        /// 内部ソケットを作成して返す
        /// </summary>
        /// <param name="isTcp">TCPかどうか</param>
        /// <returns></returns>
        public LanderexSocket CreateSocket(bool isTcp)
        {
            // Every socket gets its own window, created on the calling thread. That thread must
            // pump messages for this socket's replies and events to be handled.
            var form = new MessageForm(this, ReceiveId, EventId);
            // The type byte is 1 for TCP and 0 otherwise. The window handle and both message IDs
            // tell the library where to post this socket's messages.
            var ptrSocket = LanderexWrapper.LanderexSocketOpen((byte) (isTcp ? 1 : 0), form.Handle, ReceiveId, EventId);
            // The returned native handle is kept in the LanderexSocket and later matched against
            // hSock in reply messages.
            var sock = new LanderexSocket(ptrSocket);
            // Replies and events on this window go to the socket's own handlers, not to the
            // wrapper's Received and Notificated.
            form.LanderexReceived += new LanderexReceiveEventHandler(sock.OnReceived);
            form.LanderexEvent += new LanderexLibraryEventHandler(sock.OnNotificated);
            // The map lets a reply's socket handle be matched back to its LanderexSocket. A socket
            // added twice would throw here.
            this._socketMap.Add(sock, form);
            // The caller owns the socket and releases it through CloseSocket, which also removes
            // it from _socketMap.
            return sock;
        }

        /// <summary>
        /// ソケットの指定済み IP への接続
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public bool ConnectSocket(LanderexSocket socket, UInt32 ipAddress)
        {
            // Passes the socket's native handle and the IP unchanged and returns the library's
            // result.
            return LanderexWrapper.LanderexSocketConnect(socket.SocketHandle, ipAddress);
        }

        /// <summary>
        /// ソケットシャットダウン
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="force"></param>
        /// <param name="wait"></param>
        /// <returns></returns>
        public bool ShutdownSocket(LanderexSocket socket, bool force, bool wait)
        {
            // force and wait are passed straight through to the library.
            return LanderexWrapper.LanderexSocketShutDown(socket.SocketHandle, force, wait);
        }

        /// <summary>
        /// ソケットを解放する。
        /// </summary>
        /// <param name="socket"></param>
        /// <returns></returns>
        public bool CloseSocket(LanderexSocket socket)
        {
            // The native socket is closed first. The map entry and the window are cleaned up only
            // when that close succeeds and the socket is in _socketMap, so a failed close leaves
            // the socket registered and CloseSocket can be called again.
            var ret = LanderexWrapper.LanderexSocketClose(socket.SocketHandle);
            if (ret && this._socketMap.ContainsKey(socket))
            {
                MessageForm form = this._socketMap[socket];
                // Delegate equality compares the target and the method, so these new delegate
                // instances match and remove the handlers CreateSocket added.
                form.LanderexReceived -= new LanderexReceiveEventHandler(socket.OnReceived);
                form.LanderexEvent -= new LanderexLibraryEventHandler(socket.OnNotificated);
                // After removal, later messages carrying this handle map to a null socket in
                // OnReceived and OnNotificated.
                this._socketMap.Remove(socket);
                // The window is disposed on the thread that created it, also when a command's
                // completion closes the socket from a worker thread.
                if (form.InvokeRequired) form.BeginInvoke(new Action(form.Dispose));
                else form.Dispose();
            }
            // Returns the native close result, whether or not any map entry was found.
            return ret;
        }

        /// <summary>
        /// 広告レスポンス要求を行います。
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="lifetime"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool AnnounceCommand(UInt32 ipAddress, LanderexDefines.TimeSet lifetime,
                                    LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // Times are limited to 0 to 0x7FFF. A time of 0x8000 (32768) or more returns false
            // without calling the library.
            if (lifetime.time >= 0x8000)
            {
                return false;
            }
            // Uses the default channel set up by LanderexInitialize. The unit enum goes out as
            // UInt16 and the option as a byte.
            return LanderexWrapper.LanderexAnnounceCommand(ipAddress, lifetime.time, (UInt16) lifetime.unit, (byte) option);
        }

        /// <summary>
        /// 取得レスポンス要求を行います。
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="slot"></param>
        /// <param name="initTime"></param>
        /// <param name="interval"></param>
        /// <param name="request"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool GetCommand(UInt32 ipAddress, byte slot, LanderexDefines.TimeSet initTime, LanderexDefines.TimeSet interval,
                               LanderexGetRequest request, LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // Both the initial time and the interval must be below 0x8000. A single out-of-range
            // value rejects the whole request.
            if (initTime.time >= 0x8000 || interval.time >= 0x8000)
            {
                return false;
            }

            // A null or empty request returns false, so the library never receives a zero-length
            // array.
            if (request == null || request.Count <= 0)
            {
                return false;
            }
            // One 4-byte struct per requested tag, in the order of TagsIdList.
            var req = new LanderexGetRequestStruct[request.Count];
            var list = request.TagsIdList;
            for (int i = 0; i < request.Count; i++)
            {
                // Copies only the raw 32-bit tag value; nothing else is sent per tag.
                req[i].stTagsId.dwTagsData = list[i].TagsData;
            }
            // The count passed equals the array length, so the library reads exactly request.Count
            // entries.
            return LanderexWrapper.LanderexGetCommand(ipAddress, slot, initTime.time, (ushort) initTime.unit, interval.time,
                                                (ushort) interval.unit, (byte) option, (uint) request.Count, req);
        }

        /// <summary>
        /// 広告レスポンス要求を行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="sock"></param>
        /// <param name="ipAddress"></param>
        /// <param name="lifetime"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool AnnounceCommand(LanderexSocket sock, UInt32 ipAddress, LanderexDefines.TimeSet lifetime,
                                    LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // Unlike most socket methods here, this overload checks for a null socket and returns
            // false instead of reading SocketHandle.
            if (sock == null)
            {
                return false;
            }
            // Same 0 to 0x7FFF limit on the lifetime as the default-channel overload.
            if (lifetime.time >= 0x8000)
            {
                return false;
            }

            // Same call as the default-channel version, sent through the given socket's handle.
            return LanderexWrapper.LanderexAnnounceCommandEx(sock.SocketHandle, ipAddress, lifetime.time,
                                                       (ushort) lifetime.unit, (byte) option);
        }

        /// <summary>
        /// 取得レスポンス要求を行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="sock"></param>
        /// <param name="ipAddress"></param>
        /// <param name="slot"></param>
        /// <param name="initTime"></param>
        /// <param name="interval"></param>
        /// <param name="request"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool GetCommand(LanderexSocket sock, UInt32 ipAddress, byte slot,  LanderexDefines.TimeSet initTime, LanderexDefines.TimeSet interval,
                               LanderexGetRequest request, LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // Applies the same limits as the default-channel GetCommand before anything is
            // allocated.
            if (initTime.time >= 0x8000 || interval.time >= 0x8000)
            {
                return false;
            }

            // Returns false for a null or empty request.
            if (request == null || request.Count <= 0)
            {
                return false;
            }
            // Builds the same tag ID array as the default-channel overload.
            var req = new LanderexGetRequestStruct[request.Count];
            var list = request.TagsIdList;
            for (int i = 0; i < request.Count; i++)
            {
                req[i].stTagsId.dwTagsData = list[i].TagsData;
            }
            // Sends the request through the given socket. Replies arrive at that socket's window,
            // which calls the socket's own handlers.
            return LanderexWrapper.LanderexGetCommandEx(sock.SocketHandle, ipAddress, slot, initTime.time, (ushort) initTime.unit,
                                                  interval.time, (ushort) interval.unit, (byte) option, (uint) request.Count,
                                                  req);
        }

        /// <summary>
        /// 設定レスポンス要求を行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="sock"></param>
        /// <param name="ipAddress"></param>
        /// <param name="hostId"></param>
        /// <param name="mode"></param>
        /// <param name="request"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool SetCommand(LanderexSocket sock, UInt32 ipAddress, byte[] hostId,
                               LanderexDefines.SetMode mode, LanderexSetRequest request,
                               LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // The host ID must be exactly 6 bytes. For example, an 8-byte array returns false
            // before any unmanaged memory is allocated.
            if (hostId == null || hostId.Length != 6)
            {
                return false;
            }

            // An empty request returns false before any buffer is allocated, so these early
            // returns never leave memory to free.
            if (request == null || request.Count == 0)
            {
                return false;
            }

            //受信用ホストID
            var host = Marshal.AllocHGlobal(6);
            // Copies the six bytes into the unmanaged block passed as hostId.
            Marshal.Copy(hostId, 0, host, 6);

            //設定データ
            var req = new LanderexTagsDataStruct[request.Count];
            var list = request.SetDataList;
            for (int i = 0; i < request.Count; i++)
            {
                // Each entry is filled from the matching item in SetDataList by index.
                req[i].stTagsId.dwTagsData = list[i].TagsId.TagsData;
                req[i].dwCapability        = 0;
                // The size sent to the library comes from DataSize, while the buffer below is
                // sized from GetBinaryData().Length.
                req[i].dwTagsDataSize      = list[i].DataSize;
                var data = list[i].GetBinaryData();
                // One unmanaged buffer per entry. Each stays allocated until the native call has
                // returned.
                req[i].pTagsData = Marshal.AllocHGlobal(data.Length);
                Marshal.Copy(data, 0, req[i].pTagsData, data.Length);
            }
            // Every buffer is still alive during this call; the order of call first and frees
            // second is required because the structs hold raw pointers.
            var ret = LanderexWrapper.LanderexSetCommandEx(sock.SocketHandle, ipAddress, host, (byte) mode,
                                                     (uint) request.SetDataList.Count, req, (byte) option);
            //解放
            req.All(d =>
                        {
                            // All stops at the first element whose lambda returns false. This
                            // lambda always returns true, so every entry's buffer is freed.
                            Marshal.FreeHGlobal(d.pTagsData);
                            return true;
                        });
            // The host ID block is freed last, after the native call no longer uses it.
            Marshal.FreeHGlobal(host);

            // Returns the library's result. All unmanaged memory made by this method has been
            // released by this point.
            return ret;
        }

        /// <summary>
        /// 再起動要求を行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ipAddress"></param>
        /// <param name="delay"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool RebootCommand(LanderexSocket socket, UInt32 ipAddress, UInt16 delay,
            LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // socket must not be null, since SocketHandle is read without a check. The delay is
            // passed unchanged.
            return LanderexWrapper.LanderexRebootCommand(socket.SocketHandle, ipAddress, delay, (byte)option);
        }

        /// <summary>
        /// 工場出荷時設定に戻す要求を行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ipAddress"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool DefaultCommand(LanderexSocket socket, UInt32 ipAddress,
            LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // socket must not be null. Only the handle, IP and option byte are sent.
            return LanderexWrapper.LanderexDefaultCommand(socket.SocketHandle, ipAddress, (byte)option);
        }

        /// <summary>
        /// ファームウェアアップデートを行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ipAddress"></param>
        /// <param name="filePath"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool FirmwareUpdate(LanderexSocket socket, UInt32 ipAddress, String filePath,
            LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // socket must not be null. The path goes to the library as a UTF-16 string.
            return LanderexWrapper.LanderexFirmwareUpdate(socket.SocketHandle, ipAddress, filePath, (byte)option);
        }

        /// <summary>
        /// Syslog取得を行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ipAddress"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool GetSyslog(LanderexSocket socket, UInt32 ipAddress,
            LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // socket must not be null. The log contents arrive later as a reply or event on the
            // socket's window.
            return LanderexWrapper.LanderexGetSyslogCommand(socket.SocketHandle, ipAddress, (byte)option);
        }

        /// <summary>
        /// ROOT/_SMPパスワード認証要求を行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ipAddress"></param>
        /// <param name="isSignin"></param>
        /// <param name="password"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool RootPasswordAuth(LanderexSocket socket, UInt32 ipAddress, bool isSignin, String password,
            LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // isSignin becomes mode 1 for true and 0 for false. The password is marshaled as a
            // UTF-16 string.
            return LanderexWrapper.LanderexRootPasswordAuth(socket.SocketHandle, ipAddress, (byte)(isSignin ? 1 : 0), password, (byte)option);
        }

        /// <summary>
        /// 端末のLED制御を行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ipAddress"></param>
        /// <param name="isOn"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool BelvoviaLedControl(LanderexSocket socket, UInt32 ipAddress, bool isOn,
            LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // isOn becomes mode 1 for true and 0 for false.
            return LanderexWrapper.LanderexMrtLEDControl(socket.SocketHandle, ipAddress, (byte)(isOn ? 1 : 0), (byte)option);
        }

        /// <summary>
        /// 端末のWDS再構築要求を行います。第一引数のソケットを使用します。
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ipAddress"></param>
        /// <param name="halIndex"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool BelvoviaWDSRebuild(LanderexSocket socket, UInt32 ipAddress, byte halIndex,
            LanderexDefines.CommandOption option = LanderexDefines.CommandOption.None)
        {
            // socket must not be null. halIndex is passed as the interface index.
            return LanderexWrapper.LanderexMrtRebuildWDS(socket.SocketHandle, ipAddress, halIndex, (byte)option);
        }

        #region Private Methods

        // メッセージを受信した情報をもとにイベントを発行する。
        private void OnReceived(object sender, LanderexReceiveEventArgs args)
        {
            // Re-raises the default window's reply with the wrapper as sender. It runs on the
            // thread that MessageForm started, not the window thread.
            if (Received != null)
            {
                Received(this, args);
            }
        }

        // メッセージを受信した情報をもとにイベントを発行する。
        private void OnNotificated(object sender, LanderexLibraryEventArgs args)
        {
            // Re-raises the default window's event with the wrapper as sender, on the same worker
            // thread.
            if (Notificated != null)
                Notificated(this, args);
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// IntPtrを配列にコピーするヘルパー
        /// </summary>
        private static class LanderexHelper
        {
            /// <summary>
            /// IntPtrを配列にコピーします
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="ptr"></param>
            /// <param name="array"></param>
            /// <returns></returns>
            public static T[] IntPtrToArray<T>(IntPtr ptr, T[] array)
            {
                // Reads array.Length structs laid out back to back from ptr and fills the given
                // array. The caller chooses the count by the array's length.
                for (int i = 0; i < array.Length; i++)
                {
                    // Each element is marshaled into a new managed value, so nested ByValArray
                    // fields become managed arrays.
                    array[i] = (T) Marshal.PtrToStructure(ptr, typeof (T));
                    // Advances by the marshaled size. For example, with 8-byte
                    // LanderexConfResultStruct entries, elements are read at offsets 0, 8 and 16.
                    ptr = ptr + Marshal.SizeOf(typeof (T));
                }
                // Returns the same array it was given, now filled.
                return array;
            }

            /// <summary>
            /// char配列を文字列に変換するヘルパー
            /// </summary>
            /// <param name="array"></param>
            /// <returns></returns>
            public static string CharToString(char[] array)
            {
                // A null array, an empty array, or a first char of 0xFFFF all give null rather
                // than an empty string.
                if (array == null || array.Length == 0 || array[0] == 0xFFFF)
                {
                    return null;
                }

                var index = 0;
                // Finds the first NUL or the end of the array. For {'J','P','\0'} index stops at
                // 2.
                for (; array.Length > index && array[index] != 0; index++) ;
                // Builds a string from the chars before that point, so the example gives "JP". An
                // array with no NUL gives all its characters.
                return new string(array, 0, index);
            }
        }

        /// <summary>
        /// メッセージ処理用フォーム
        /// </summary>
        class MessageForm : Form
        {
            /// <summary>
            /// Wrapperオブジェクト
            /// </summary>
            private LanderexWrapper _parent;

            /// <summary>
            /// 受信ID
            /// </summary>
            private Int32 _receiveId;

            /// <summary>
            /// イベントID
            /// </summary>
            private Int32 _eventId;

            /// <summary>受信通知イベント用ハンドラー</summary>
            public event LanderexReceiveEventHandler LanderexReceived;

            /// <summary>Sxsmp通知イベント用ハンドラー</summary>
            public event LanderexLibraryEventHandler LanderexEvent;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="parent"></param>
            /// <param name="receiveId"></param>
            public MessageForm(LanderexWrapper parent, int receiveId, int eventId)
            {
                // WndProc compares incoming message numbers against these two IDs.
                this._receiveId = receiveId;
                this._eventId = eventId;
                // The parent's _socketMap is used to map a message's socket handle back to a
                // LanderexSocket.
                this._parent = parent;
            }
            /// <summary>
            /// A window built this way keeps both IDs at 0, and an event ID of 0 disables event
            /// matching in WndProc.
            /// </summary>
            private MessageForm()
            { 
                
            }
            
            #region 共通処理


            /// <summary>
            /// レスポンスデータの作成
            /// </summary>
            /// <param name="stData"></param>
            /// <returns></returns>
            private LanderexCommandResponseBase CreateReponseData(LanderexResponseDataStruct stData)
            {
                // Stays null for any command other than Get, Control, Set and Auth replies.
                LanderexCommandResponseBase ret = null;

                //コマンドの種類を判定
                LanderexDefines.Command cmd = Enum.IsDefined(typeof(LanderexDefines.Command), stData.bCmd)
                                               ? (LanderexDefines.Command) Enum.Parse(typeof (LanderexDefines.Command), stData.bCmd.ToString())
                                               : LanderexDefines.Command.None;

                // Only these four reply kinds produce a parsed payload.
                switch (cmd)
                {
                    case LanderexDefines.Command.GetResponse:
                        {
                            // dwDataSize is used as the element count. For example, a value of 2
                            // reads two tag structs from pData.
                            var datas = new LanderexTagsDataStruct[stData.dwDataSize];
                            // The structs are copied now, while WndProc is still handling the
                            // message that points at them.
                            datas = LanderexHelper.IntPtrToArray(stData.pData, datas);
                            // Each tag becomes one LanderexGetData, in the same order as in the
                            // reply.
                            ret = new LanderexGetResponse(datas.Select(stTags =>
                                                                        {
                                                                            // Keeps a raw copy of the tag bytes, or null when
                                                                            // the size is zero.
                                                                            var allBytes = stTags.dwTagsDataSize > 0
                                                                                               ? new byte[stTags.dwTagsDataSize]
                                                                                               : null;
                                                                            if (allBytes != null)
                                                                            {
                                                                                Marshal.Copy(stTags.pTagsData, allBytes, 0,
                                                                                             (int)stTags.dwTagsDataSize);
                                                                            }

                                                                            //↓この先はタグデータで場合分けする
                                                                            var tagId = new  LanderexTagsId(stTags.stTagsId.dwTagsData);
                                                                        
                                                                            //タグデータ毎に構造体を作成して返す
                                                                            LanderexGetData gd;
                                                                            // Returns a typed tag for the known tag numbers and
                                                                            // the two categories, and null for anything else.
                                                                            LanderexTagBase tagData = AnalyzeGetResponse(stTags);
                                                                            // A decoded tag wins. Otherwise the raw bytes copied
                                                                            // above are stored instead.
                                                                            if (tagData != null)
                                                                            {
                                                                                gd= new LanderexGetData(tagId,
                                                                                                     stTags.dwCapability,
                                                                                                     stTags.dwTagsDataSize,
                                                                                                     tagData);
                                                                            }
                                                                            else
                                                                            {
                                                                                gd= new LanderexGetData(tagId,
                                                                                                     stTags.dwCapability,
                                                                                                     stTags.dwTagsDataSize,
                                                                                                     allBytes);
                                                                            }
                                                                        
                                                                            return gd;
                                                                        }).ToList());
                        }
                        break;
                    // Builds the Control reply the same way as the Get reply, using
                    // LanderexCtrlResponseStruct entries.
                    case LanderexDefines.Command.ControlResponse:
                        {
                            // dwDataSize again gives the number of structs to read.
                            var datas = new LanderexCtrlResponseStruct[stData.dwDataSize];
                            datas = LanderexHelper.IntPtrToArray(stData.pData, datas);
                            ret = new LanderexControlResponse(datas.Select(stTags =>
                                                                            {
                                                                                var allBytes = stTags.dwTagsDataSize > 0
                                                                                                   ? new byte[stTags.dwTagsDataSize]
                                                                                                   : null;
                                                                                if (allBytes != null)
                                                                                {
                                                                                    Marshal.Copy(stTags.pData, allBytes,
                                                                                                 0,
                                                                                                 (int)stTags.dwTagsDataSize);
                                                                                }

                                                                                //↓この先はタグデータで場合分けする
                                                                                var tagId = new LanderexTagsId(stTags.stTagsId.dwTagsData);
                                                                            
                                                                                //タグデータ毎に構造体を作成して返す
                                                                                LanderexControlResponseData gd;
                                                                                // Returns null, so each control entry keeps the raw
                                                                                // bytes copied above along with its error code.
                                                                                LanderexTagBase tagData = AnalyzeControlResponse(stTags);
                                                                                if (tagData != null)
                                                                                {
                                                                                    gd= new LanderexControlResponseData(tagId,
                                                                                                                     stTags.dwCapability,
                                                                                                                     stTags.dwTagsDataSize,
                                                                                                                     stTags.wTagsErrCode,
                                                                                                                     tagData);
                                                                                }
                                                                                else
                                                                                {
                                                                                    gd= new LanderexControlResponseData(tagId,
                                                                                                                     stTags.dwCapability,
                                                                                                                     stTags.dwTagsDataSize,
                                                                                                                     stTags.wTagsErrCode,
                                                                                                                     allBytes);
                                                                                }
                                                                        
                                                                                return gd;
                                                                            }).ToList(), stData.dwOption);
                        }
                        break;
                    case LanderexDefines.Command.SetResponse:
                    // Set and Auth replies share the same layout and are both wrapped as
                    // LanderexAuthResponse.
                    case LanderexDefines.Command.AuthResponse:
                        {
                            // When pData is zero the list stays empty, and the response is built
                            // with no entries.
                            var datas = new List<LanderexSetResponseData>();
                            if (stData.pData != IntPtr.Zero)
                            {
                                // Reads a single Set or Auth result struct from the reply's pData.
                                var setResponse = (LanderexSetResponseStruct)Marshal.PtrToStructure(stData.pData, typeof (LanderexSetResponseStruct));
                                var conf = new List<LanderexSetResponseData.LanderexConfErrorData>();
                                // Error detail entries are read only when wErrCnt is above zero.
                                if (setResponse.wErrCnt > 0)
                                {
                                    var confResult = new LanderexConfResultStruct[setResponse.wErrCnt];
                                    // Reads wErrCnt consecutive 8-byte entries from the result's
                                    // pData.
                                    confResult = LanderexHelper.IntPtrToArray(setResponse.pData, confResult);
                                    foreach (var item in confResult)
                                    {
                                        var data = new LanderexSetResponseData.LanderexConfErrorData();
                                        data.confId = new LanderexConfId(item.bConfId);
                                        // Maps each code through ConfigErrorCode. Values not
                                        // defined there become Success.
                                        data.errCode = Enum.IsDefined(typeof (LanderexDefines.ConfigErrorCode), item.wCfgErrCode)
                                                           ? (LanderexDefines.ConfigErrorCode) Enum.Parse(typeof (LanderexDefines.ConfigErrorCode),
                                                                                                       item.wCfgErrCode.ToString())
                                                           : LanderexDefines.ConfigErrorCode.Success;
                                        conf.Add(data);
                                    }
                                }
                                // Adds exactly one result entry, holding the tag ID, the tag error
                                // code and the list of per-item errors.
                                datas.Add(new LanderexSetResponseData(new LanderexTagsId(setResponse.stTagsId.dwTagsData),
                                                                 setResponse.wTagsErrCode, conf));
                            }
                            // Both Set and Auth replies carry dwOption into the response object.
                            ret = new LanderexAuthResponse(datas, stData.dwOption);
                        }
                        break;
                }

                // Returns the payload built in the matching case, or null when bCmd did not match
                // any of them.
                return ret;
            }

            /// <summary>
            /// 送受信の受信通知を行う。
            /// </summary>
            /// <param name="message"></param>
            private void OnReceived(Message message)
            {
                // With no subscriber the message is consumed without reading the LParam at all.
                if (LanderexReceived != null)
                {
                    // レスポンス情報の取得
                    LanderexResponseDataStruct resData =
                        (LanderexResponseDataStruct)
                        message.GetLParam(typeof (LanderexResponseDataStruct));

                    //コマンドに応じたデータを作成
                    var ret = CreateReponseData(resData);

                    //ソケットの選択
                    LanderexSocket sock =
                        this._parent._socketMap.Keys.FirstOrDefault(s => s.SocketHandle == resData.hSock);

                    //返却用データ
                    var response = new LanderexResponseData(
                        sock, resData.dwIp, resData.bHostId, resData.wVid, resData.wHash, resData.bSlot, resData.bCmd, resData.bCmdPrm, ret);
                    //別スレッドでイベントを通知する。
                    new Thread(
                        () =>
                        LanderexReceived?.Invoke(this, new LanderexReceiveEventArgs(response))).Start();
                }
            }

            /// <summary>
            /// イベント通知を行う。
            /// </summary>
            /// <param name="message"></param>
            private void OnNotificated(Message message )
            {
                // As in OnReceived, nothing is parsed when no handler is attached.
                if (this.LanderexEvent != null)
                {
                    // レスポンス情報の取得
                    var resData = (LanderexEventArgsStruct)message.GetLParam(typeof(LanderexEventArgsStruct));

                    // The event code comes from WParam, cut to its low 16 bits.
                    var evCode = (UInt16)(int)message.WParam;

                    //ソケットの選択
                    LanderexSocket sock =
                        this._parent._socketMap.Keys.FirstOrDefault(s => s.SocketHandle == resData.hSock);

                    //返却用データ
                    LanderexDefines.EventCode code = LanderexDefines.EventCode.None;
                    // An event code that is not defined in EventCode stays EventCode.None.
                    if (Enum.IsDefined(typeof (LanderexDefines.EventCode), evCode))
                    {
                        code = (LanderexDefines.EventCode) Enum.Parse(typeof (LanderexDefines.EventCode), evCode.ToString());
                    }

                    // The command byte from the struct is mapped the same way, falling back to
                    // Command.None.
                    LanderexDefines.Command command = LanderexDefines.Command.None;
                    if (Enum.IsDefined(typeof (LanderexDefines.Command), resData.bCmd))
                    {
                        command = (LanderexDefines.Command) Enum.Parse(typeof (LanderexDefines.Command), resData.bCmd.ToString());
                    }

                    LanderexEventData evData = null;
                    // Only Progress events keep fValue as a float.
                    if (code == LanderexDefines.EventCode.Progress)
                    {
                        evData = new LanderexEventData(sock, code, resData.dwIp, resData.bHostId, command, resData.fValue);
                    }
                    else
                    {
                        // Other events convert fValue to UInt16 and then to char, dropping any
                        // fraction; for example 2.7 becomes U+0002.
                        evData = new LanderexEventData(sock, code, resData.dwIp, resData.bHostId, command,
                                                    (char)(UInt16)resData.fValue);
                    }

                    //別スレッドでイベントを通知する。
                    new Thread(
                        () => LanderexEvent?.Invoke(this, new LanderexLibraryEventArgs(code, evData))).Start();
                    
                }
            }

            /// <summary>
            /// メッセージハンドラ(オーバーライド)
            /// </summary>
            /// <param name="m"></param>
            protected override void WndProc(ref Message m)
            {
                // メッセージがLanderex.dllからの送受信通知であるか判定
                if (m.Msg == _receiveId)
                {
                    // The reply is handled here and base.WndProc is skipped, so default processing
                    // never sees it.
                    OnReceived(m);
                    return;
                }
                // メッセージがLanderex.dllでのイベント通知であるか判定
                if (this._eventId != 0 && m.Msg == _eventId)
                {
                    // The event message is handled the same way; any other message falls through
                    // to the base handler.
                    OnNotificated(m);
                    return;
                }
                // 上記以外メッセージは規定のメソッドにかませる。
                base.WndProc(ref m);
            }

            #endregion

            #region 取得処理

            /// <summary>
            /// Decodes one Get-reply tag into a typed LanderexTagBase. It chooses the native struct
            /// by tag number, or by category when the tag number is not matched, and returns null
            /// when nothing applies.
            /// </summary>
            private LanderexTagBase AnalyzeGetResponse(LanderexTagsDataStruct stResponse)
            {
                // Drops the low 8 bits of the tag ID; for example 0x00123401 gives tag number
                // 0x1234.
                var tagsNo = stResponse.stTagsId.dwTagsData >> 8;

                //全タグデータをbyte[]形式で取得
                //byte配列の作成
                byte[] tagData = stResponse.dwTagsDataSize > 0 ? new byte[stResponse.dwTagsDataSize] : null;
                // Every typed tag also receives a raw copy of the tag data, which is null when the
                // size is zero.
                if (tagData != null)
                {
                    Marshal.Copy(stResponse.pTagsData, tagData, 0, (int) stResponse.dwTagsDataSize);
                }
                // The full 32-bit ID, low byte included, goes into the tag object.
                var tagsId = new LanderexTagsId(stResponse.stTagsId.dwTagsData);


                switch (tagsNo)
                {
                    // The decoded SmpDword fields become nullable UInt32 values through their use
                    // flags, and every char array goes through CharToString.
                    case TagsId.System.Info.MachineInfo: //StationInformation(S)
                        return AnalyzeGetData<LanderexSysInfoMac>(stResponse, (sysInfo) =>
                                                                               {
                                                                                   return new LanderexTagSysInfoMac(tagsId,
                                                                                                                 tagData,
                                                                                                                 sysInfo
                                                                                                                     .
                                                                                                                     dwPrdCtg
                                                                                                                     .use >
                                                                                                                 0
                                                                                                                     ? sysInfo
                                                                                                                           .
                                                                                                                           dwPrdCtg
                                                                                                                           .
                                                                                                                           value
                                                                                                                     : (UInt32
                                                                                                                        ?)
                                                                                                                       null,
                                                                                                                 LanderexHelper
                                                                                                                     .
                                                                                                                     CharToString
                                                                                                                     (sysInfo
                                                                                                                          .
                                                                                                                          szProductName),
                                                                                                                 sysInfo.
                                                                                                                     dwVersion
                                                                                                                     .use >
                                                                                                                 0
                                                                                                                     ? sysInfo
                                                                                                                           .
                                                                                                                           dwVersion
                                                                                                                           .
                                                                                                                           value
                                                                                                                     : (UInt32
                                                                                                                        ?)
                                                                                                                       null,
                                                                                                                 LanderexHelper
                                                                                                                     .
                                                                                                                     CharToString
                                                                                                                     (sysInfo
                                                                                                                          .
                                                                                                                          szFirmVersion),
                                                                                                                 LanderexHelper
                                                                                                                     .
                                                                                                                     CharToString
                                                                                                                     (sysInfo
                                                                                                                          .
                                                                                                                          szCompanyName),
                                                                                                                 LanderexHelper
                                                                                                                     .
                                                                                                                     CharToString
                                                                                                                     (sysInfo
                                                                                                                          .
                                                                                                                          szHostName),
                                                                                                                 LanderexHelper
                                                                                                                     .
                                                                                                                     CharToString
                                                                                                                     (sysInfo
                                                                                                                          .
                                                                                                                          szCountryCode));
                                                                               });
                    // The bit count and the bit values are both null when bBitCnt.use is 0, and
                    // both are set otherwise.
                    case TagsId.IF.DIPSW.BasicStatus: //DipswitchGetBitResponse
                        return AnalyzeGetData<LanderexIfDipBst>(stResponse, (ifDipSt) =>
                                                                         {
                                                                             return new LanderexTagIfDipswBst(tagsId,
                                                                                                           tagData,
                                                                                                           ifDipSt.
                                                                                                               bBitCnt
                                                                                                               .
                                                                                                               use >
                                                                                                           0
                                                                                                               ? ifDipSt
                                                                                                                     .
                                                                                                                     bBitCnt
                                                                                                                     .
                                                                                                                     value
                                                                                                               : (byte?)
                                                                                                                 null,
                                                                                                           ifDipSt.
                                                                                                               bBitCnt
                                                                                                               .
                                                                                                               use >
                                                                                                           0
                                                                                                               ? ifDipSt
                                                                                                                     .
                                                                                                                     aBitValue
                                                                                                               : null);
                                                                         });
                    // The hop count and the parent address each depend on their own use flag, and
                    // the WDS ID goes through CharToString.
                    case TagsId.OEM.Belvovia.ConnectStatus: //StationConnectionStatus
                        return AnalyzeGetData<LanderexMrtConnSt>(stResponse, (mrtCn) =>
                                                                          {
                                                                              return new LanderexTagMrtConnectStatus(tagsId,
                                                                                                                  tagData,
                                                                                                                  mrtCn.
                                                                                                                      bHopCnt
                                                                                                                      .use >
                                                                                                                  0
                                                                                                                      ? mrtCn.
                                                                                                                            bHopCnt
                                                                                                                            .
                                                                                                                            value
                                                                                                                      : (byte
                                                                                                                        ?)
                                                                                                                        null,
                                                                                                                  mrtCn
                                                                                                                      .
                                                                                                                      aParentAddr
                                                                                                                      .
                                                                                                                      use >
                                                                                                                  0
                                                                                                                      ? mrtCn.
                                                                                                                            aParentAddr
                                                                                                                            .
                                                                                                                            value
                                                                                                                      : null,
                                                                                                                  LanderexHelper
                                                                                                                      .
                                                                                                                      CharToString
                                                                                                                      (mrtCn
                                                                                                                           .
                                                                                                                           szWdsId));
                                                                          });
                    default:
                        // Tag numbers that match no specific case are masked to their category,
                        // which picks the context or config decoder.
                        var categoryId = tagsNo & TagsId.FilterMask;
                        switch (categoryId)
                        {
                            case TagsId.FilterCtx:
                                // Turns the native context list into one LanderexContextData per
                                // entry whose type is known.
                                return AnalyzeGetData<LanderexCommonContext>(stResponse, (stCtx) =>
                                                                                          {
                                                                                              var contextList =
                                                                                                  new List<LanderexContextData>();
                                                                                              // A count of zero skips the list and returns a tag
                                                                                              // with an empty context list.
                                                                                              if (stCtx.dwCtxCnt > 0)
                                                                                              {
                                                                                                  //項目反復
                                                                                                  var datas =
                                                                                                      new LanderexContextDataStruct
                                                                                                          [
                                                                                                          stCtx.
                                                                                                              dwCtxCnt
                                                                                                          ];
                                                                                                  // Copies every entry now, before
                                                                                                  // LanderexFreeAnalyzedTagData runs after this
                                                                                                  // creator returns.
                                                                                                  datas =
                                                                                                      LanderexHelper
                                                                                                          .
                                                                                                          IntPtrToArray
                                                                                                          (
                                                                                                              stCtx.
                                                                                                                  pCtxList,
                                                                                                              datas);

                                                                                                  foreach (
                                                                                                      var ctx in datas)
                                                                                                  {
                                                                                                      // A local copy of the loop variable used for all
                                                                                                      // field reads below.
                                                                                                      var context =
                                                                                                          ctx;
                                                                                                      LanderexContextData
                                                                                                          confCtx =
                                                                                                              null;

                                                                                                      //項目IDとコンフィグタイプの作成
                                                                                                      LanderexConfId
                                                                                                          id =
                                                                                                              new
                                                                                                                  LanderexConfId(
                                                                                                                  context
                                                                                                                      .
                                                                                                                      bConfId0,
                                                                                                                  context
                                                                                                                      .
                                                                                                                      bConfId3,
                                                                                                                  context
                                                                                                                      .
                                                                                                                      bConfId4,
                                                                                                                  context
                                                                                                                      .
                                                                                                                      bConfId5);
                                                                                                      LanderexDefines.
                                                                                                          ConfigType
                                                                                                          type =
                                                                                                              LanderexDefines.
                                                                                                                  ConfigType
                                                                                                                  .Invalid;
                                                                                                      // wType is checked against ConfigType first, so only
                                                                                                      // defined values reach the switch below.
                                                                                                      if (
                                                                                                          Enum.IsDefined
                                                                                                              (typeof (
                                                                                                               LanderexDefines.
                                                                                                                   ConfigType),
                                                                                                               context
                                                                                                                   .
                                                                                                                   wType)
                                                                                                          )
                                                                                                      {
                                                                                                          type =
                                                                                                              (LanderexDefines.
                                                                                                                   ConfigType
                                                                                                                   )
                                                                                                              Enum.
                                                                                                                  Parse
                                                                                                                  (typeof (
                                                                                                                   LanderexDefines.
                                                                                                                       ConfigType),
                                                                                                                   context
                                                                                                                       .
                                                                                                                       wType
                                                                                                                       .
                                                                                                                       ToString
                                                                                                                       ());
                                                                                                      }
                                                                                                      switch (type)
                                                                                                      {
                                                                                                          case LanderexDefines.
                                                                                                              ConfigType
                                                                                                              .Number:
                                                                                                          {
                                                                                                              // The maximum comes first and the minimum second.
                                                                                                              // Both are cast from uint to int.
                                                                                                              confCtx =
                                                                                                                  new
                                                                                                                      LanderexNumberContextData
                                                                                                                      (
                                                                                                                      id,
                                                                                                                      (int
                                                                                                                      )
                                                                                                                      context
                                                                                                                          .
                                                                                                                          stNumRange
                                                                                                                          .
                                                                                                                          dwMaxVal,
                                                                                                                      (int
                                                                                                                      )
                                                                                                                      context
                                                                                                                          .
                                                                                                                          stNumRange
                                                                                                                          .
                                                                                                                          dwMinVal);
                                                                                                          }
                                                                                                          break;
                                                                                                          case LanderexDefines.
                                                                                                              ConfigType
                                                                                                              .String:
                                                                                                          {
                                                                                                              // Passes the maximum length before the minimum, from
                                                                                                              // the string overlay.
                                                                                                              confCtx =
                                                                                                                  new
                                                                                                                      LanderexStringContextData
                                                                                                                      (
                                                                                                                      id,
                                                                                                                      context
                                                                                                                          .
                                                                                                                          stStrRange
                                                                                                                          .
                                                                                                                          wMaxLen,
                                                                                                                      context
                                                                                                                          .
                                                                                                                          stStrRange
                                                                                                                          .
                                                                                                                          wMinLen);
                                                                                                          }
                                                                                                          break;
                                                                                                          case LanderexDefines.
                                                                                                              ConfigType
                                                                                                              .Password:
                                                                                                          {
                                                                                                              // Password entries read the same string overlay as
                                                                                                              // String entries and keep the same max-then-min
                                                                                                              // order.
                                                                                                              confCtx =
                                                                                                                  new
                                                                                                                      LanderexPasswordContextData
                                                                                                                      (id,
                                                                                                                       context
                                                                                                                           .
                                                                                                                           stStrRange
                                                                                                                           .
                                                                                                                           wMaxLen,
                                                                                                                       context
                                                                                                                           .
                                                                                                                           stStrRange
                                                                                                                           .
                                                                                                                           wMinLen);
                                                                                                          }
                                                                                                          break;
                                                                                                          case LanderexDefines.
                                                                                                              ConfigType
                                                                                                              .IPv4:
                                                                                                          {
                                                                                                              // IPv4, EtherAddress and IPv6 entries carry only
                                                                                                              // their ID; no range bytes are read.
                                                                                                              confCtx =
                                                                                                                  new
                                                                                                                      LanderexIpv4ContextData
                                                                                                                      (id);
                                                                                                          }
                                                                                                          break;
                                                                                                          case LanderexDefines.
                                                                                                              ConfigType
                                                                                                              .
                                                                                                              EtherAddress:
                                                                                                          {
                                                                                                              confCtx =
                                                                                                                  new
                                                                                                                      LanderexEthContextData
                                                                                                                      (id);
                                                                                                          }
                                                                                                          break;
                                                                                                          case LanderexDefines.
                                                                                                              ConfigType
                                                                                                              .IPv6:
                                                                                                          {
                                                                                                              confCtx =
                                                                                                                  new
                                                                                                                      LanderexIpv6ContextData
                                                                                                                      (id);
                                                                                                          }
                                                                                                          break;
                                                                                                          case LanderexDefines.
                                                                                                              ConfigType
                                                                                                              .Enum:
                                                                                                          {
                                                                                                              // Passes the 64-bit mask from the Enum overlay
                                                                                                              // unchanged.
                                                                                                              confCtx =
                                                                                                                  new
                                                                                                                      LanderexEnumContextData
                                                                                                                      (id,
                                                                                                                       context
                                                                                                                           .
                                                                                                                           stEnumRange
                                                                                                                           .
                                                                                                                           dwlBitmask
                                                                                                                      );
                                                                                                          }
                                                                                                          break;
                                                                                                          case LanderexDefines.
                                                                                                              ConfigType
                                                                                                              .List:
                                                                                                          {
                                                                                                              // Stays null when the list count is zero, and
                                                                                                              // LanderexListContextData then gets null.
                                                                                                              String[]
                                                                                                                  pList =
                                                                                                                      null;
                                                                                                              //StringParser
                                                                                                              if (
                                                                                                                  context
                                                                                                                      .
                                                                                                                      stListRange
                                                                                                                      .
                                                                                                                      wListCnt
                                                                                                                  > 0)
                                                                                                              {
                                                                                                                  // One slot per expected item. Slots stay null when
                                                                                                                  // the data holds fewer NUL terminators than
                                                                                                                  // wListCnt.
                                                                                                                  pList =
                                                                                                                      new
                                                                                                                          String
                                                                                                                          [
                                                                                                                          context
                                                                                                                              .
                                                                                                                              stListRange
                                                                                                                              .
                                                                                                                              wListCnt
                                                                                                                          ];
                                                                                                                  // The string block is wDataLen minus 2 bytes long.
                                                                                                                  var
                                                                                                                      all_length
                                                                                                                          =
                                                                                                                          context
                                                                                                                              .
                                                                                                                              wDataLen
                                                                                                                          -
                                                                                                                          2;
                                                                                                                  var
                                                                                                                      all =
                                                                                                                          new
                                                                                                                              byte
                                                                                                                              [
                                                                                                                              all_length
                                                                                                                              ];
                                                                                                                  // Copies the whole string block in one call before
                                                                                                                  // splitting it.
                                                                                                                  Marshal
                                                                                                                      .
                                                                                                                      Copy
                                                                                                                      (context
                                                                                                                           .
                                                                                                                           stListRange
                                                                                                                           .
                                                                                                                           pList,
                                                                                                                       all,
                                                                                                                       0,
                                                                                                                       context
                                                                                                                           .
                                                                                                                           wDataLen
                                                                                                                       -
                                                                                                                       2);
                                                                                                                  int
                                                                                                                      idx =
                                                                                                                          0;
                                                                                                                  //NullTerminalを\0単位で区切って繰り返す
                                                                                                                  for (
                                                                                                                      int
                                                                                                                          sp =
                                                                                                                              0,
                                                                                                                          ip =
                                                                                                                              0;
                                                                                                                      (idx <
                                                                                                                       all_length)
                                                                                                                      &&
                                                                                                                      ( context
                                                                                                                            .
                                                                                                                            stListRange
                                                                                                                            .
                                                                                                                            wListCnt
                                                                                                                            >
                                                                                                                        ip);
                                                                                                                      idx
                                                                                                                          ++
                                                                                                                      )
                                                                                                                  {
                                                                                                                      //\0終端
                                                                                                                      if
                                                                                                                          (all
                                                                                                                               [
                                                                                                                               idx
                                                                                                                               ]
                                                                                                                           ==
                                                                                                                           0
                                                                                                                          )
                                                                                                                      {
                                                                                                                          // Decodes the bytes from sp up to but not including
                                                                                                                          // the NUL as UTF-8. Two NULs in a row give an empty
                                                                                                                          // string.
                                                                                                                          pList
                                                                                                                              [ip] =
                                                                                                                              Encoding
                                                                                                                                  .
                                                                                                                                  UTF8
                                                                                                                                  .
                                                                                                                                  GetString
                                                                                                                                  (
                                                                                                                                      all,
                                                                                                                                      sp,
                                                                                                                                      idx
                                                                                                                                      -
                                                                                                                                      sp
                                                                                                                                  )
                                                                                                                              ;
                                                                                                                          //\0の次からコピー開始
                                                                                                                          sp =
                                                                                                                              (idx
                                                                                                                               +
                                                                                                                               1);
                                                                                                                          // Counts finished items; once it reaches wListCnt
                                                                                                                          // the loop ends, even with bytes left over.
                                                                                                                          ip
                                                                                                                              ++;
                                                                                                                      }
                                                                                                                  }
                                                                                                              }
                                                                                                              confCtx =
                                                                                                                  new
                                                                                                                      LanderexListContextData
                                                                                                                      (id,
                                                                                                                       pList);
                                                                                                          }
                                                                                                          break;
                                                                                                          case LanderexDefines.
                                                                                                              ConfigType
                                                                                                              .File:
                                                                                                          {
                                                                                                              // Passes the size from the File overlay unchanged.
                                                                                                              confCtx =
                                                                                                                  new
                                                                                                                      LanderexFileContextData
                                                                                                                      (id,
                                                                                                                       context
                                                                                                                           .
                                                                                                                           stFileRange
                                                                                                                           .
                                                                                                                           dwlSize
                                                                                                                      );
                                                                                                          }
                                                                                                          break;
                                                                                                          default:
                                                                                                          {
                                                                                                              // An Invalid or unhandled type leaves confCtx null,
                                                                                                              // so the entry is skipped.
                                                                                                              confCtx =
                                                                                                                  null;
                                                                                                          }
                                                                                                          break;
                                                                                                      }

                                                                                                      // Only entries with a recognised type are kept. The
                                                                                                      // list can therefore be shorter than dwCtxCnt.
                                                                                                      if
                                                                                                          (confCtx !=
                                                                                                           null
                                                                                                          )
                                                                                                      {
                                                                                                          contextList
                                                                                                              .Add(
                                                                                                                  confCtx);
                                                                                                      }
                                                                                                  }
                                                                                              }
                                                                                              // The tag gets the ID, the raw bytes and the decoded
                                                                                              // context list.
                                                                                              return
                                                                                                  new LanderexTagCommonContext
                                                                                                      (tagsId, tagData,
                                                                                                       contextList);
                                                                                          });
                            case TagsId.FilterCfg: //CommonConfig
                                // Turns the native config list into LanderexConfigData items, each
                                // holding its full data bytes.
                                return AnalyzeGetData<LanderexCommonConfig>(stResponse, (stCfg) =>
                                                                                         {
                                                                                             var configList = new List<LanderexConfigData>();
                                                                                             // A count of zero returns a tag with an empty config
                                                                                             // list.
                                                                                             if (stCfg.dwCfgCnt > 0)
                                                                                             {
                                                                                                 //項目反復
                                                                                                 var datas =
                                                                                                     new LanderexConfigDataStruct
                                                                                                         [stCfg.dwCfgCnt
                                                                                                         ];
                                                                                                 // Copies all dwCfgCnt entries before the analyzed
                                                                                                 // data is released.
                                                                                                 datas = LanderexHelper.
                                                                                                     IntPtrToArray(
                                                                                                         stCfg.pCfgList,
                                                                                                         datas);

                                                                                                 configList.AddRange(datas.
                                                                                                                         Select
                                                                                                                         (cfg
                                                                                                                          =>
                                                                                                                          {
                                                                                                                              // The whole 6-byte ID goes into LanderexConfId.
                                                                                                                              var confId
                                                                                                                                  =
                                                                                                                                  new LanderexConfId(cfg.bConfId);

                                                                                                                              // Sized by wDataLen, so a zero length gives an empty
                                                                                                                              // array.
                                                                                                                              byte[]
                                                                                                                                  landerexData =
                                                                                                                                      new
                                                                                                                                          byte
                                                                                                                                          [
                                                                                                                                          cfg
                                                                                                                                              .
                                                                                                                                              wDataLen
                                                                                                                                          ];
                                                                                                                              // Copies the value bytes while pData is still in use
                                                                                                                              // by this creator.
                                                                                                                              Marshal
                                                                                                                                  .
                                                                                                                                  Copy
                                                                                                                                  (cfg
                                                                                                                                       .
                                                                                                                                       pData,
                                                                                                                                   landerexData,
                                                                                                                                   0,
                                                                                                                                   cfg
                                                                                                                                       .
                                                                                                                                       wDataLen);

                                                                                                                              // Each config item keeps only its ID and raw bytes;
                                                                                                                              // it is not decoded further here.
                                                                                                                              return
                                                                                                                                  new LanderexConfigData
                                                                                                                                      (confId,
                                                                                                                                       landerexData);
                                                                                                                          }
                                                                                                                         ));
                                                                                             }
                                                                                             return new LanderexTagCommonConfig
                                                                                                 (tagsId, tagData,
                                                                                                  configList);
                                                                                         });
                            // Tags outside the known numbers and the two categories return null.
                            // CreateReponseData then stores the raw bytes instead.
                            default:
                                return null;
                        }
                }
            }

            /// <summary>
            /// Shared decode step: the library expands a tag into a native struct of type T in a
            /// temporary buffer, then creater turns the managed copy into a LanderexTagBase. It
            /// returns null when the library reports failure.
            /// </summary>
            private LanderexTagBase AnalyzeGetData<T>(LanderexTagsDataStruct stResponse, Func<T, LanderexTagBase> creater)
                where T : new()
            {
                //コマンドデータをそのまま返す場合
                T data = new T();
                // Looks T up by reflection for an Init method and calls it on data when one
                // exists.
                var init = typeof (T).GetMethod("Init");
                if (init != null)
                {
                    init.Invoke(data, null);
                }
                LanderexTagBase ret = null;

                // The unmanaged buffer is sized from T's marshaled layout, for example 540 bytes
                // for LanderexSysInfoMac.
                IntPtr ptrTag = Marshal.AllocHGlobal(Marshal.SizeOf(data));

                // The library fills ptrTag from the reply entry. A false result skips decoding,
                // and the method returns null.
                if (LanderexAnalyzeGetResponse(ref stResponse, ptrTag))
                {
                    // Copies the filled buffer into a managed T, including its arrays.
                    data = (T) Marshal.PtrToStructure(ptrTag, typeof (T));
                    // The creator runs before the analyzed data is released, so any pointer fields
                    // it follows, such as pCtxList or pCfgList, are read before that release.
                    ret = creater(data);
                    // Called only after a successful analysis, to release the data the library
                    // attached to ptrTag.
                    LanderexFreeAnalyzedTagData(ptrTag);
                }
                // The buffer itself is freed on both paths, whether analysis succeeded or not.
                Marshal.FreeHGlobal(ptrTag);
                return ret;
            }

            #endregion

            #region 制御処理

            /// <summary>
            /// Same steps as AnalyzeGetData, except that LanderexAnalyzeCtrlResponse decodes the
            /// control reply entry.
            /// </summary>
            private LanderexTagBase AnalyzeControlData<T>(LanderexCtrlResponseStruct stResponse, Func<T, LanderexTagBase> creater)
                where T : new()
            {
                //コマンドデータをそのまま返す場合
                T data = new T();
                // Calls Init on data when T declares it, as in AnalyzeGetData.
                var init = typeof (T).GetMethod("Init");
                if (init != null)
                {
                    init.Invoke(data, null);
                }
                LanderexTagBase ret = null;

                // The unmanaged buffer is sized from T's marshaled layout.
                IntPtr ptrTag = Marshal.AllocHGlobal(Marshal.SizeOf(data));

                // The creator runs only when the library reports success.
                if (LanderexAnalyzeCtrlResponse(ref stResponse, ptrTag))
                {
                    data = (T) Marshal.PtrToStructure(ptrTag, typeof (T));
                    ret = creater(data);
                    // Releases the library's analyzed data before the buffer itself is freed.
                    LanderexFreeAnalyzedTagData(ptrTag);
                }
                // The buffer is freed whether or not analysis succeeded.
                Marshal.FreeHGlobal(ptrTag);
                return ret;
            }

            #endregion

            /// <summary>
            /// Copies the control data minus its last 2 bytes when the size is above 2. A size of
            /// 10 gives an 8-byte array, and a size of 2 or less gives null.
            /// </summary>
            private LanderexTagBase AnalyzeControlResponse(LanderexCtrlResponseStruct stResponse)
            {
                //全タグデータをbyte[]形式で取得
                //byte配列の作成
                byte[] tagData = stResponse.dwTagsDataSize > 2 ? new byte[stResponse.dwTagsDataSize - 2] : null;
                if (tagData != null)
                {
                    Marshal.Copy(stResponse.pData, tagData, 0, tagData.Length);
                }

                // Returns null, so CreateReponseData stores the raw bytes for every control entry.
                return null;
            }
        }

        #endregion

        #region メンバ変数
        /// <summary>
        /// クライアントで開いたWindow＋Wordメッセージ
        /// </summary>
        private MessageForm _messageForm;
        
        /// <summary>
        /// アプリケーションインスタンスハンドル
        /// </summary>
        private IntPtr _hInstance;
        #endregion

        #endregion
    }
}
