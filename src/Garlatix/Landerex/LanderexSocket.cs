/*
 * Wraps a native socket handle as LanderexSocket, which re-raises receive and library events to
 * its subscribers, and defines the identifiers and values the protocol exchanges. LanderexTagsId
 * packs a tag id and an interface index into one UInt32, and LanderexConfId holds a six-byte
 * config id with an option byte first and the group, item and index in the last three bytes.
 * LanderexConfigData pairs a LanderexConfId with a value and turns both into a TLV block whose
 * length and numeric values are big-endian.
 */
using System;
using System.Text;
using System.Net;

namespace Garlatix.Landerex
{
    /// <summary>
    /// SXSMPプロトコル用ソケット
    /// </summary>
    public class LanderexSocket
    {
        #region Event declarations
        public event LanderexReceiveEventHandler Received;
        public event LanderexLibraryEventHandler Notificated;
        #endregion

        #region Property accessors
        public IntPtr SocketHandle { get; private set; }
        #endregion

        #region Construct
        public LanderexSocket(IntPtr sock)
        {
            this.SocketHandle = sock;
        }

        private LanderexSocket() { }
        #endregion

        #region Event trigger method
        /// <summary>
        /// The sender argument is not forwarded; subscribers always receive this socket as sender.
        /// </summary>
        public void OnReceived(object sender, LanderexReceiveEventArgs args)
        {
            // Read once: a command may detach its handler on another thread meanwhile.
            Received?.Invoke(this, args);
        }

        /// <summary>
        /// Same pattern as OnReceived: handlers receive this socket as sender, not the given
        /// sender.
        /// </summary>
        public void OnNotificated(object sender, LanderexLibraryEventArgs args)
        {
            Notificated?.Invoke(this, args);
        }
        #endregion
    };

    /// <summary>
    /// TAGSID情報
    /// </summary>
    public class LanderexTagsId
    {
        private UInt32 _tagsData;

        /// <summary>
        /// TagsIDと対象IFを2byteで表した情報
        /// </summary>
        public UInt32 TagsData { get { return _tagsData; } }
        /// <summary>
        /// TagsID=(Group + Item + Index)の取得
        /// </summary>
        public byte TagsIfIndex { get { return (byte)(_tagsData & 0x000000FF); } }
        /// <summary>
        /// TagsID=(Group + Item + Index)の取得
        /// </summary>
        public UInt32 TagsId { get { return (_tagsData >> 8); } }

        /// <summary>
        /// Takes an already packed value unchanged, tag id in the upper 24 bits and interface index
        /// in the low byte.
        /// </summary>
        public LanderexTagsId(UInt32 tagsData)
        {
            _tagsData = tagsData;
        }

        public LanderexTagsId(UInt32 tagsId, byte ifIndex)
        {
            // Example: tagsId 0x010203 with ifIndex 0x20 packs to 0x01020320, giving TagsId
            // 0x010203 and TagsIfIndex 0x20; bits of tagsId above the low 24 are shifted out.
            _tagsData = (tagsId << 8) | ifIndex;
        }
       
        private LanderexTagsId() { }


    }

    /// <summary>
    /// Confige TLV構造体定義
    /// </summary>
    public class LanderexConfId
    {
        /// <summary>
        /// Six bytes: [0] option, [1] and [2] zero in the constructed forms, [3] group, [4] item,
        /// [5] index.
        /// </summary>
        private byte[] _confId;

        /// <summary>
        /// ConfId=(Group + Item + Index)の取得
        /// </summary>
        public UInt32 ConfId
        {
            // Reads bytes 2 to 5 as a big-endian number on any host: group 0x01, item 0x02, index
            // 0x03 give 0x00010203, because byte 2 is the high byte.
            get { return (UInt32)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_confId, 2)); }
        }

        /// <summary>
        /// Option(CW_SEC_TLV_OPT_UPDATE_RUNNING など)
        /// </summary>
        public byte Option { get { return _confId[0]; } }

        public byte[] RawData { get { return _confId; } }

        public LanderexConfId(byte[] confId)
        {
            if (confId == null || confId.Length != 6)
            {
                throw new ArgumentException("confId が異常です。", "confId");
            }
            // Kept by reference, so RawData returns the caller's array and later changes to it
            // change ConfId and Option.
            _confId = confId;
        }

        public LanderexConfId(byte option, byte group, byte item, byte idx)
        {
            _confId = new byte[6];
            _confId[0] = option;
            _confId[3] = group;
            _confId[4] = item;
            _confId[5] = idx;
        }

        public LanderexConfId(UInt32 confId, byte option = 0)
        {
            _confId = new byte[6];
            _confId[0] = option;
            for (int i = 0; i < 3; i++)
            {
                // Writes the low three bytes big-endian into slots 5, 4 and 3: 0x010203 gives
                // [3]=0x01, [4]=0x02, [5]=0x03; the top byte of confId is dropped.
                _confId[5 - i] = (byte)((confId >> (i * 8)) & 0xff);
            }
        }

        public LanderexConfId()
        {
        }

        public override string ToString()
        {
            // Shows only group, item and index, for example "0x010203"; the option byte is not
            // printed.
            return string.Format("0x{0:X2}{1:X2}{2:X2}", _confId[3], _confId[4], _confId[5]);
        }
    }

    /// <summary>
    /// コンフィグデータ構造体定義
    /// </summary>
    public class LanderexConfigData
    {
        private byte[] _data;

        /// <summary>
        /// Set only by the int and short constructors, whose bytes come from BitConverter in host
        /// order and must be re-encoded as big-endian on output.
        /// </summary>
        private bool _needConvertByteOrder;

        /// <summary>
        /// ConfId
        /// </summary>
        public LanderexConfId ConfId { get; private set; }

        /// <summary>
        /// データ長
        /// </summary>
        public UInt16 DataLength { get { return (UInt16)(_data != null ? _data.Length : 0); } }

        /// <summary>
        /// データ
        /// </summary>
        public byte[] Data { get { return _data; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="confId"></param>
        private LanderexConfigData(LanderexConfId confId, bool needConvertByteOrder)
        {
            ConfId = confId;
            _needConvertByteOrder = needConvertByteOrder;
        }

        public LanderexConfigData(LanderexConfId confId, byte[] data)
            : this(confId, false)
        {
            _data = data;
        }

        public LanderexConfigData(LanderexConfId confId, string data)
            : this(confId, false)
        {
            // Stores the UTF-8 bytes with no terminator; a null string makes GetBytes throw
            // ArgumentNullException.
            _data = Encoding.UTF8.GetBytes(data);
        }

        public LanderexConfigData(LanderexConfId confId, int data)
            : this(confId, true)
        {
            _data = BitConverter.GetBytes(data);
        }

        public LanderexConfigData(LanderexConfId confId, short data)
            : this(confId, true)
        {
            _data = BitConverter.GetBytes(data);
        }

        public LanderexConfigData(LanderexConfId confId, byte data)
            : this(confId, false)
        {
            _data = new byte[1];
            _data[0] = data;
        }

        /// <summary>
        /// RawData参照用
        /// </summary>
        /// <returns></returns>
        public byte[] GetBinaryBytes()
        {
            // Layout: 6 bytes of config id, 2 bytes of big-endian length, then the value.
            byte[] binaryData = new byte[8 + this.DataLength];
            int idx = 0;

            // TLVのIDの書き込み
            Array.Copy(this.ConfId.RawData, binaryData, 6);
            idx += 6;

            // データ の書き込み
            Array.Copy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)this.DataLength)), 0, binaryData, idx, 2);
            idx += 2;

            // With null or empty data the block is just the 8-byte header carrying length 0.
            if (this.DataLength > 0)
            {
                // Example: int 0x12345678 is written as length 00 04 followed by 12 34 56 78 on
                // any host.
                if (_needConvertByteOrder)
                {
                    if (_data.Length == 2)
                    {
                        var value = BitConverter.ToInt16(_data, 0);
                        var networkBytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));
                        Array.Copy(networkBytes, 0, binaryData, idx, 2);
                    }
                    else if (_data.Length == 4)
                    {
                        var value = BitConverter.ToInt32(_data, 0);
                        var networkBytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));
                        Array.Copy(networkBytes, 0, binaryData, idx, 4);
                    }
                }
                else
                {
                    // Byte, byte-array and string values are copied in their stored order without
                    // conversion.
                    Array.Copy(_data, 0, binaryData, idx, this.DataLength);
                }
            }

            return binaryData;
        }
    }

    /// <summary>
    /// Base for typed config values: pairs a config id with the ConfigType that says how its data
    /// is read.
    /// </summary>
    public abstract class LanderexContextData
    {
        public LanderexConfId ConfId { get; private set; }
        public LanderexDefines.ConfigType Type { get; private set; }

        protected LanderexContextData(LanderexConfId confId, LanderexDefines.ConfigType type)
        {
            ConfId = confId;
            Type = type;
        }

        private LanderexContextData() { }
    }

}
