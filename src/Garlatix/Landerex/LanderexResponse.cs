/*
 * Holds decoded device replies: the Get, Control and Set response types derive from
 * LanderexCommandResponseBase, which records an entry count in Size and a status word in Option.
 * LanderexResponseData wraps one such object together with the sending socket, device address,
 * host id, slot and command byte. Per-tag results are LanderexTagsData records, extended by
 * LanderexGetData with an optional parsed LanderexTagBase and by the Control and Set result types
 * with per-tag error codes. Readers choose the typed response through GetResponse,
 * ControlResponse, SetResponse or AuthResponse, each of which checks CommandType and casts the
 * shared _data field. Raw numeric status codes are mapped to enums, and any undefined value is
 * reported as Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garlatix.Landerex
{
    /// <summary>
    /// Common base for the command responses; Size and Option can only be set through the protected
    /// constructor, so they never change after construction.
    /// </summary>
    public abstract class LanderexCommandResponseBase
    {
        /// <summary>
        /// データサイズ
        /// </summary>
        public UInt32 Size { get; private set; }

        /// <summary>
        /// オプションパラメータ(正常応答時はResponseErrorCode)
        /// </summary>
        public UInt32 Option { get; private set; }

        /// <summary>
        /// Derived types pass the number of entries as size, not a byte length: a Get response
        /// built from three LanderexGetData items gets Size 3.
        /// </summary>
        protected LanderexCommandResponseBase(UInt32 size, UInt32 option)
        {
            this.Size = size;
            this.Option = option;
        }

        private LanderexCommandResponseBase()
        {
        }
    }

    /// <summary>
    /// Get応答(Get)
    /// </summary>
    public class LanderexGetResponse : LanderexCommandResponseBase
    {
        /// <summary>
        /// Stored by reference, not copied, so TagsDataList and the list passed to the constructor
        /// are the same object and changes through either are seen by both.
        /// </summary>
        private List<LanderexGetData> _data;

        public IList<LanderexGetData> TagsDataList
        {
            get { return _data; }
        }

        /// <summary>
        /// tagsDatas.Count is evaluated for the base call before the body runs, so a null list
        /// throws NullReferenceException here; Option is always 0 for Get responses.
        /// </summary>
        public LanderexGetResponse(List<LanderexGetData> tagsDatas)
            : base((UInt32)tagsDatas.Count, 0x00)
        {
            _data = tagsDatas;
        }
    }


    /// <summary>
    /// One tag's result as received: tag id, capability word, declared size and raw bytes.
    /// </summary>
    public class LanderexTagsData
    {
        #region Property

        /// <summary>
        /// 取得したTAGSID
        /// </summary>
        public LanderexTagsId TagsId { get; private set; }

        /// <summary>
        /// このTAGSIDのCapability値
        /// </summary>
        public UInt32 Capability { get; private set; }

        /// <summary>
        /// データサイズ
        /// </summary>
        public UInt32 DataSize { get; private set; }

        /// <summary>
        /// データ
        /// </summary>
        public byte[] Data { get { return _data; } }
        #endregion

        #region Constructor
        /// <summary>
        /// DataSize is kept as passed and is not compared with data.Length, so the two can differ.
        /// </summary>
        public LanderexTagsData(LanderexTagsId tagsId, UInt32 capability, UInt32 dataSize, byte[] data)
        {
            this.TagsId = tagsId;
            this.Capability = capability;
            this.DataSize = dataSize;
            // The array is kept by reference, so later writes by the caller show through Data.
            _data = data;
        }
        private LanderexTagsData() { }
        #endregion

        #region private
        private byte[] _data;
        #endregion
    }

    /// <summary>
    /// Tagsデータ
    /// </summary>
    public class LanderexGetData : LanderexTagsData
    {
        // Dataを構成体にしたデータへのアクセサ
        public LanderexTagBase TagData { get; private set; }

        /// <summary>
        /// The raw bytes come from data.Data, so a null data argument throws NullReferenceException
        /// while the base arguments are evaluated.
        /// </summary>
        public LanderexGetData(LanderexTagsId tagsId, UInt32 capability, UInt32 dataSize, LanderexTagBase data)
            : base(tagsId, capability, dataSize, data.Data)
        {
            this.TagData = data;
        }

        /// <summary>
        /// Raw-bytes variant: TagData stays null, so code reading TagData must handle null.
        /// </summary>
        public LanderexGetData(LanderexTagsId tagsId, UInt32 capability, UInt32 dataSize, byte[] data)
            : base(tagsId, capability, dataSize, data)
        {
            this.TagData = null;
        }
    }

    /// <summary>
    /// Control応答時のTAGSデータ
    /// </summary>
    public class LanderexControlResponseData : LanderexGetData
    {
        /// <summary>
        /// Control処理のエラーコード
        /// </summary>
        public LanderexDefines.TagsErrorCode TagsErrorCode { get; private set; }

        public LanderexControlResponseData(LanderexTagsId tagsId,
                                        UInt32 capability,
                                        UInt32 dataSize,
                                        UInt16 tagsErr,
                                        LanderexTagBase tagData)
                                         : base(tagsId, capability, dataSize, tagData)
        {
            // Enum.IsDefined needs a value of the enum's underlying type; TagsErrorCode is ushort,
            // matching UInt16. For example tagsErr 0x0302 parses to InvalidCheckSum, while an
            // unlisted 0x0999 falls to the else branch.
            if (Enum.IsDefined(typeof(LanderexDefines.TagsErrorCode), tagsErr))
            {
                this.TagsErrorCode = (LanderexDefines.TagsErrorCode)Enum.Parse(
                                        typeof(LanderexDefines.TagsErrorCode), tagsErr.ToString());
            }
            else
            {
                // Any code not listed in TagsErrorCode is reported as Success, so an unknown
                // device error cannot be told apart from success here.
                this.TagsErrorCode = LanderexDefines.TagsErrorCode.Success;
            }
        }

        public LanderexControlResponseData(LanderexTagsId tagsId,
                                        UInt32 capability,
                                        UInt32 dataSize,
                                        UInt16 tagsErr,
                                        byte[] tagData)
                                         : base(tagsId, capability, dataSize, tagData)
        {
            // Same mapping as the other constructor; only the form of the tag data differs.
            if (Enum.IsDefined(typeof(LanderexDefines.TagsErrorCode), tagsErr))
            {
                this.TagsErrorCode = (LanderexDefines.TagsErrorCode)Enum.Parse(
                                        typeof(LanderexDefines.TagsErrorCode), tagsErr.ToString());
            }
            else
            {
                this.TagsErrorCode = LanderexDefines.TagsErrorCode.Success;
            }
        }
    }

    /// <summary>
    /// Control応答(Control)
    /// </summary>
    public class LanderexControlResponse : LanderexCommandResponseBase
    {
        private List<LanderexControlResponseData> _tagsList;

        /// <summary>
        /// Maps Option to ResponseErrorCode; the uint Option matches the enum's underlying uint, as
        /// IsDefined requires. Option 0x0201 yields DeviceBusy; an unlisted 0x0105 yields Success.
        /// </summary>
        public LanderexDefines.ResponseErrorCode ResponseCode
        {
            get
            {
                if (Enum.IsDefined(typeof(LanderexDefines.ResponseErrorCode), this.Option))
                {
                    return (LanderexDefines.ResponseErrorCode)Enum.Parse(
                        typeof(LanderexDefines.ResponseErrorCode), this.Option.ToString());
                }
                else
                {
                    return LanderexDefines.ResponseErrorCode.Success;
                }
            }
        }

        /// <summary>
        /// 取得したTags情報一覧
        /// </summary>
        public IList<LanderexControlResponseData> TagsList
        {
            get
            {
                return _tagsList;
            }
        }

        /// <summary>
        /// A null tagsList gives Size 0 and leaves TagsList null rather than empty.
        /// </summary>
        public LanderexControlResponse(List<LanderexControlResponseData> tagsList, UInt32 responseCode)
            : base((tagsList != null) ? (UInt32)tagsList.Count : 0, responseCode)
        {
            this._tagsList = tagsList;
        }
    }

    /// <summary>
    /// Result of a Set for one tag: the tag, its tag-level error, and a list of per-config errors.
    /// </summary>
    public class LanderexSetResponseData
    {
        /// <summary>
        /// Pairs one config id with the error the device reported for it.
        /// </summary>
        public struct LanderexConfErrorData
        {
            public LanderexConfId confId;
            public LanderexDefines.ConfigErrorCode errCode;
        }

        private List<LanderexConfErrorData> _confData;

        /// <summary>
        /// 確認したいTags
        /// </summary>
        public LanderexTagsId TagsId { get; private set; }

        /// <summary>
        /// このTags情報のエラーコード
        /// </summary>
        public LanderexDefines.TagsErrorCode TagsErrorCode { get; private set; }

        /// <summary>
        /// ConfErrorData配列数
        /// </summary>
        public int ConfErrorCount { get { return _confData.Count; } }

        /// <summary>
        /// エラーデータ配列
        /// </summary>
        public IList<LanderexConfErrorData> ConfData { get { return _confData; } }

        public LanderexSetResponseData(LanderexTagsId tagsId, UInt16 tagsErr, IEnumerable<LanderexConfErrorData> errData)
        {
            this.TagsId = tagsId;
            if (Enum.IsDefined(typeof(LanderexDefines.TagsErrorCode), tagsErr))
            {
                this.TagsErrorCode = (LanderexDefines.TagsErrorCode)Enum.Parse(
                    typeof(LanderexDefines.TagsErrorCode), tagsErr.ToString());
            }
            else
            {
                this.TagsErrorCode = LanderexDefines.TagsErrorCode.Success;
            }

            // Copies errData into a new list, so later changes to the source sequence do not
            // affect ConfData; a null errData throws ArgumentNullException.
            _confData = new List<LanderexConfErrorData>(errData);

        }

        private LanderexSetResponseData() { }
    }

    /// <summary>
    /// Set応答(Set)
    /// </summary>
    public class LanderexSetResponse : LanderexCommandResponseBase
    {
        private List<LanderexSetResponseData> _tagsData;

        /// <summary>
        /// Same mapping as LanderexControlResponse.ResponseCode: listed codes parse to their
        /// member, unlisted ones become Success.
        /// </summary>
        public LanderexDefines.ResponseErrorCode ResponseCode
        {
            get
            {
                if (Enum.IsDefined(typeof(LanderexDefines.ResponseErrorCode), this.Option))
                {
                    return (LanderexDefines.ResponseErrorCode)Enum.Parse(
                        typeof(LanderexDefines.ResponseErrorCode), this.Option.ToString());
                }
                else
                {
                    return LanderexDefines.ResponseErrorCode.Success;
                }
            }
        }

        public IList<LanderexSetResponseData> TagsSetData
        {
            get
            {
                return _tagsData;
            }
        }

        /// <summary>
        /// As with Control responses, a null list gives Size 0 and a null TagsSetData.
        /// </summary>
        public LanderexSetResponse(List<LanderexSetResponseData> tagsList, UInt32 responseCode)
            : base((tagsList != null) ? (UInt32)tagsList.Count : 0, responseCode)
        {
            this._tagsData = tagsList;
        }
    }

    /// <summary>
    /// Shares the Set layout; a separate type lets AuthResponse cast to it and keeps Set and Auth
    /// replies distinguishable.
    /// </summary>
    public class LanderexAuthResponse : LanderexSetResponse
    {
        public LanderexAuthResponse(List<LanderexSetResponseData> tagsList, UInt32 responseCode)
            : base(tagsList, responseCode)
        {
        }
    }

    /// <summary>
    /// 各コマンド応答時に渡される情報
    /// </summary>
    public class LanderexResponseData
    {
        #region Property

        /// <summary>
        /// 応答受信したソケット
        /// </summary>
        public LanderexSocket Socket { get; private set; }

        /// <summary>
        /// 応答受信したアドレス
        /// </summary>
        public UInt32 DeviceIp { get; private set; }

        /// <summary>
        /// 応答受信したHostID
        /// </summary>
        public byte[] HostId { get { return _hostId; } }

        /// <summary>
        /// 応答受信したVID
        /// </summary>
        public UInt16 VID { get; private set; }

        /// <summary>
        /// 応答受信したHash
        /// </summary>
        public UInt16 Hash { get; private set; }

        /// <summary>
        /// Setting Manager内で待受しているスロット
        /// </summary>
        public byte Slot { get; private set; }

        /// <summary>
        /// 追加受信したコマンド
        /// </summary>
        public LanderexDefines.Command Command { get; private set; }

        /// <summary>
        /// 追加受信したコマンド
        /// </summary>
        public LanderexDefines.Command CommandType
        {
            get
            {
                // Folds a response code onto its request code by subtracting 0x10: GetResponse
                // (0x13) becomes Get (0x03). Values up to 0x10, including ResponseMask itself, are
                // returned unchanged, so request and response commands select the same typed
                // accessor.
                if ((byte)Command > (byte)LanderexDefines.Command.ResponseMask)
                {
                    return (LanderexDefines.Command)(Command - LanderexDefines.Command.ResponseMask);
                }
                else
                {
                    return Command;
                }
            }
        }

        /// <summary>
        /// コマンドパラメータ。今のところ未使用
        /// </summary>
        public byte[] CommandParam { get { return _cmdParam; } }
    
        /// <summary>
        /// Getレスポンス情報。LanderexDataReceiveEventArgsのLib情報を介さずアクセスすると
        /// データ解凍前のデータが得られる可能性がある
        /// </summary>
        public LanderexGetResponse GetResponse
        {
            get
            {
                // A _data of a different response type makes this cast throw InvalidCastException;
                // a null _data is returned as null.
                if (CommandType == LanderexDefines.Command.Get)
                {
                    return (LanderexGetResponse)this._data;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Controlレスポンス情報。LanderexDataReceiveEventArgsのLib情報を介さずアクセスすると
        /// データ解凍前のデータが得られる可能性がある
        /// </summary>
        public LanderexControlResponse ControlResponse
        {
            get
            {
                if (CommandType == LanderexDefines.Command.Control)
                {
                    return (LanderexControlResponse)this._data;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Setレスポンス情報。LanderexDataReceiveEventArgsのLib情報を介さずアクセスすると
        /// データ解凍前のデータが得られる可能性がある
        /// </summary>
        public LanderexSetResponse SetResponse
        {
            get
            {
                if (CommandType == LanderexDefines.Command.Set)
                {
                    return (LanderexSetResponse)this._data;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Authレスポンス情報。LanderexDataReceiveEventArgsのLib情報を介さずアクセスすると
        /// データ解凍前のデータが得られる可能性がある
        /// </summary>
        public LanderexAuthResponse AuthResponse
        {
            get
            {
                if (CommandType == LanderexDefines.Command.Auth)
                {
                    // LanderexAuthResponse derives from LanderexSetResponse, but an Auth command must
                    // still carry an LanderexAuthResponse object, or this cast throws.
                    return (LanderexAuthResponse)this._data;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// パケットサイズ
        /// </summary>
        public UInt32 Size
        {
            get
            {
                // This is the entry count held by the response object, not a packet byte length;
                // it is 0 when no response object was given.
                if (_data == null)
                {
                    return 0;
                }
                else
                {
                    return _data.Size;
                }
            }
        }
        #endregion

        #region Construct
        /// <summary>
        /// SXSMPソケットから受信した各種コマンド・サイズ・TAGSから
        /// 応答構造体を生成する
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="vid"></param>
        /// <param name="hash"></param>
        /// <param name="slot"></param>
        /// <param name="cmd"></param>
        /// <param name="param"></param>
        /// <param name="data"></param>
        public LanderexResponseData(LanderexSocket sock,
                                 UInt32 ip,
                                 byte[] hostId,
                                 UInt16 vid,
                                 UInt16 hash,
                                 byte slot,
                                 byte cmd,
                                 byte[] param,
                                 LanderexCommandResponseBase data)
        {
            this.Socket = sock;
            this.DeviceIp = ip;
            // Copies into this object's own six-byte buffer, so the caller can reuse hostId; a
            // null or shorter array throws.
            Array.Copy(hostId, this._hostId, 6); 
            this.VID = vid;
            this.Hash = hash;
            this.Slot = slot;
            
            // A byte with no Command member becomes None, and then every typed response accessor
            // returns null.
            if(Enum.IsDefined(typeof(LanderexDefines.Command), cmd))
            {
                this.Command = (LanderexDefines.Command)Enum.
                                Parse(typeof(LanderexDefines.Command), cmd.ToString());
            }
            else
            {
                this.Command = LanderexDefines.Command.None;
            }
            // param must hold at least two bytes; only the first two are kept.
            Array.Copy(param, this._cmdParam, 2);
            this._data = data;
        }

        private LanderexResponseData() { }
        #endregion

        #region Alteration
        public override string ToString()
        {
            // IP is printed as unpadded uppercase hex and each host id byte as two uppercase hex
            // digits joined by colons; Command is shown through CommandType, so a response code
            // prints as its request name.
            return string.Format("Details:\nCommand:\t[{0}]\nIP Add:\t\t[{1:X}]\nSize:\t\t[{2}]\nHost Id:\t[{3}]",
                CommandType,
                DeviceIp,
                Size,
                string.Join(":", _hostId.Select(b => b.ToString("X02")).ToArray())
            );

        }
        #endregion


        #region Private variables
        /// <summary>
        /// Single slot read by all four typed accessors; which one returns it is decided only by
        /// CommandType.
        /// </summary>
        private LanderexCommandResponseBase _data ;
        private byte[] _hostId = new byte[6];
        private byte[] _cmdParam = new byte[2];
        #endregion

    }

}
