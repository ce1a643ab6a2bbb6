namespace Garlatix.Landerex {
    using System ;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq ;

    
    /// <summary>
    /// 定数、構成体、Enum定義
    /// </summary>
    public static class LanderexDefines
    {
        #region コマンド関連
        /// <summary>
        /// コマンド定義
        /// </summary>
        public enum Command : byte
        {
            /// <summary>
            /// 無効値
            /// </summary>
            None = 0,

            /// <summary>
            /// 通知
            /// </summary>
            Announce = 0x01,
            /// <summary>
            /// 検索
            /// </summary>
            Query = 0x02,
            /// <summary>
            /// 取得
            /// </summary>
            Get = 0x03,
            /// <summary>
            /// 設定
            /// </summary>
            Set = 0x04,
            /// <summary>
            /// 制御
            /// </summary>
            Control = 0x05,
            /// <summary>
            /// 認証
            /// </summary>
            Auth = 0x06,

            /// <summary>
            /// A response code is its request code plus this value, for example Get 0x03 gives
            /// GetResponse 0x13. The value 0x10 on its own is not a real command.
            /// </summary>
            ResponseMask = 0x10,

            /// <summary>
            /// 通知応答
            /// </summary>
            AnnounceResponse = 0x11,
            /// <summary>
            /// 検索応答
            /// </summary>
            QueryResponse = 0x12,
            /// <summary>
            /// 取得応答
            /// </summary>
            GetResponse = 0x13,
            /// <summary>
            /// 設定応答
            /// </summary>
            SetResponse = 0x14,
            /// <summary>
            /// 制御応答
            /// </summary>
            ControlResponse = 0x15,
            /// <summary>
            /// 認証応答
            /// </summary>
            AuthResponse = 0x16,
        };

        /// <summary>
        /// コマンドオプション
        /// </summary>
        [Flags]
        public enum CommandOption : byte
        {
            /// <summary>
            /// These flags take bits 3 to 7 only, so they can be ORed together, for example
            /// Encrypted|TripleRes = 0x88, without touching bits 0 to 2.
            /// </summary>
            None = 0x00,
            /// <summary>
            /// データ暗号化フラグ
            /// </summary>
            Encrypted = 0x08,
            /// <summary>
            /// 本コマンドの応答を暗号化
            /// </summary>
            EncryptRes = 0x10,
            /// <summary>
            /// 本コマンドの結果を ブロードキャストで返すようにする
            /// </summary>
            BCastRes = 0x20,
            /// <summary>
            /// 応答タイミングをランダム化
            /// </summary>
            RandomDelay = 0x40,
            /// <summary>
            /// 応答タイミングを 3回にする指定
            /// </summary>
            TripleRes = 0x80,
        };


        /// <summary>
        /// Set コマンドモード
        /// </summary>
        public enum SetMode : byte
        {
            /// <summary>
            /// データ変更あり
            /// </summary>
            Change = 0x00,
            /// <summary>
            /// Runningのみ更新(Runningの変更あり)
            /// </summary>
            Running = 0x01,
            /// <summary>
            /// RAMのみ更新(Running/Bootの変更あり)
            /// </summary>
            RamOnly = 0x02,
        };

        #endregion

        #region コマンドエラー・イベント
        /// <summary>
        /// コマンド応答時のエラーコード群
        /// </summary>
        public enum ResponseErrorCode : uint
        {
            /// <summary>
            /// 成功
            /// </summary>
            Success = 0x00,
            /// <summary>
            /// 未対応コマンド
            /// </summary>
            UnsupportedCommand = 0x0101,
            /// <summary>
            ///  未対応パラメータ
            /// </summary> 
            UnsupportedParam = 0x0102,
            /// <summary>
            /// 不正なパラメータ
            /// </summary> 
            InvalidParam = 0x0103,
            /// <summary>
            /// データ整合性エラー
            /// </summary>
            InvalidCheckSum = 0x0104,
            /// <summary>
            /// デバイスビジー状態(Setting/Upgrade Restoreなど)
            /// </summary>
            DeviceBusy = 0x0201,
            /// <summary>
            /// データ解凍エラー
            /// </summary>
            DecodeFailed = 0x0202,
            /// <summary>
            /// アクセス権限の無い操作
            /// </summary>
            PermissionDenied = 0x0203,
            /// <summary>
            /// 他からアクセス中のため実行不能
            /// </summary>
            OtherLogined = 0x0204,
            /// <summary>
            /// サーバ内部処理中のエラー
            /// </summary>
            InternalError = 0x0205,
            /// <summary>
            /// 指定にマップされるデータがない
            /// </summary>
            EmptyData = 0x0301,
            /// <summary>
            /// コマンド応答失敗
            /// </summary>
            CommandFialed = 0x0302,
        }
        
        /// <summary>
        /// ライブラリイベントで返されるイベントコード群
        /// </summary>
        public enum EventCode : ushort
        {
            /// <summary>
            /// The values are implicit, 0 to 4 in this order; inserting a member in the middle
            /// renumbers every member after it.
            /// </summary>
            None,
            Progress,
            TcpConnected,
            TcpDisconnected,
            TcpTimeout,
        }
        #endregion

        #region デバイス種別
        /// <summary>
        /// デバイスカテゴリ定義
        /// </summary>
        [Flags]
        public enum ProductCategory : uint
        {
            /// <summary>
            /// 未使用・不明
            /// </summary>
            Unknwon	= 0x0,
            /// <summary>
            /// プリントサーバー
            /// </summary>
            PrintServer	= 0x1,
            /// <summary>
            /// デバイスサーバ
            /// </summary>
            DeviceServer = 0x2,
            /// <summary>
            /// NetDA
            /// </summary>
            NetDA = 0x4,
            /// <summary>
            /// アクセスポイント
            /// </summary>
            AccessPoint = 0x8,
            /// <summary>
            /// ブリッジ
            /// </summary>
            Bridge = 0x10,
            /// <summary>
            /// ＭＤＳ
            /// </summary>
            MDS = 0x20,
        }
        #endregion

        #region Confige、Tags頻出定義

        /// <summary>
        /// The interface index is the low byte of LanderexTagsId.TagsData; 0xFF covers every
        /// interface.
        /// </summary>
        public const byte IfIndexSystem = 0x00;     // システム TAGS(OperationConfigなど)
        public const byte IfIndexHAL	= 0x20;     // HAL TAGS
        public const byte IfIndexVAP	= 0x30;     // VAP TAGS
        public const byte IfIndexWildcard = 0xFF;   // ワイルドカード TAGS指定


        /// <summary>
        /// コンフィグタイプ定義
        /// </summary>
        public enum ConfigType : ushort
        {
            /// <summary>
            /// 無効
            /// </summary>
            Invalid = 0,
            /// <summary>
            /// 数値
            /// </summary>
            Number = 1,
            /// <summary>
            /// 文字列
            /// </summary>
            String = 2,
            /// <summary>
            /// パスワード文字列
            /// </summary>
            Password	= 3,
            /// <summary>
            /// IPv4アドレス
            /// </summary>
            IPv4		= 4,
            /// <summary>
            /// MACアドレス
            /// </summary>
            EtherAddress	= 5,
            /// <summary>
            /// IPv6アドレス
            /// </summary>
            IPv6		= 6,
            /// <summary>
            /// 列挙型
            /// </summary>
            Enum		= 7,
            /// <summary>
            /// リスト型
            /// </summary>
            List		= 8,
            /// <summary>
            /// ファイルデータ型
            /// </summary>
            File		= 9,
        };

        /// <summary>
        /// コンフィグ応答エラー定義
        /// </summary>
        public enum ConfigErrorCode : ushort
        {
            /// <summary>
            /// 成功
            /// </summary>
            Success		= 0x0000,		
            /// <summary>
            /// 未定義コンフィグ
            /// </summary>
            UnknownConfId	= 0x0101,		
            /// <summary>
            /// 即時反映未対応
            /// </summary>
            CannotImmediate	= 0x0102,		
            /// <summary>
            /// 未対応コンフィグ
            /// </summary>
            Unsupported	= 0x0103,		
            /// <summary>
            /// 不正な設定値
            /// </summary>
            InvalidValue	= 0x0201,		
            /// <summary>
            /// データ不足
            /// </summary>
            ValueShortage	= 0x0202,		
            /// <summary>
            /// 値が大きすぎる
            /// </summary>
            ValueExceeded	= 0x0203,		
            /// <summary>
            /// 不正な設定値の組み合わせ
            /// </summary>
            InvalidCombi	= 0x0204,		
            /// <summary>
            /// 不正なユーザ名
            /// </summary>
            InvalidUser	= 0x0301,		
            /// <summary>
            /// 不正なパスワード
            /// </summary>
            InvalidPassword	= 0x0302,		
            /// <summary>
            /// サーバ内部処理中のエラー
            /// </summary>
            InternalError	= 0x0401,		
        }
        #endregion

        /// <summary>
        /// Tags取得時の応答エラーコード
        /// </summary>
        public enum TagsErrorCode : ushort
        {
            /// <summary>
            /// Values have the form 0xCCNN, with the high byte giving the class: 01 ID, 02 config,
            /// 03 file, 04 interface state.
            /// </summary>
            Success			= 0x0000,	//!< 成功
            InvalidId			= 0x0101,	//!< TAGS ID 値無効
            Unsupported		= 0x0102,	//!< サポートしていない または インタフェース未実装
            InvalidConfig		= 0x0201,	//!< 不正なコンフィグ情報
            InvalidFileType	= 0x0301,	//!< ファイルタイプが未サポートです
            InvalidCheckSum	= 0x0302,	//!< チェックサムが一致しません
            InvalidFileSize	= 0x0303,	//!< ファイルサイズが制限値を超えています
            InvalidFile		= 0x0304,	//!< 破壊されたファイル
            InvalidProduct		= 0x0305,	//!< 製品固有の条件が一致しない
            DisabledInterface	= 0x0401,	//!< 機能無効状態なのでエラー
            UnsupportSetting	= 0x0402,	//!< サポート対象外の設定値
        }

        /// <summary>
        /// 時間設定用情報構成体
        /// </summary>
        public struct TimeSet
        {
            /// <summary>
            /// When unit is Minute, the 0x8000 flag is meant to be ORed into a 16-bit time word, so
            /// on the wire the time value itself must stay below 0x8000.
            /// </summary>
            public ushort time;
            public TimeUnit unit;

            public TimeSet(ushort time, TimeUnit unit)
            {
                this.time = time;
                this.unit = unit;
            }
        };

        /// <summary>
        /// 時間の単位定義
        /// </summary>
        [Flags]
        public enum TimeUnit : ushort
        {
            /// <summary>
            /// Seconds is 0, so HasFlag(Seconds) is always true; test for Minute instead.
            /// </summary>
            Seconds = 0x0000, // 秒单位
            Minute = 0x8000, // 分单位
        }
    }



    /// <summary>
    /// ライブラリイベントデータ
    /// </summary>
    public class LanderexEventData
    {

        #region Property

        /// <summary>
        /// 状態変化したソケット
        /// </summary>
        public LanderexSocket Socket { get; private set; }

        /// <summary>
        /// イベントコード
        /// </summary>
        public LanderexDefines.EventCode EventCode { get; private set; }

        /// <summary>
        /// アドレス
        /// </summary>
        public UInt32 IpAddress { get; private set; }

        /// <summary>
        /// HOST ID
        /// </summary>
        public byte[] HostId { get { return _hostId; } }

        /// <summary>
        /// コマンド
        /// </summary>
        public LanderexDefines.Command Command { get; private set; }

        /// <summary>
        /// 進捗度
        /// </summary>
        public float Progress { get; private set; }

        /// <summary>
        /// エラーコード
        /// </summary>
        public int ErrorCode { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// 正常応答時(現状Gerパケット受信のみが対象)
        /// </summary>
        /// <param name="sock"></param>
        /// <param name="ipAddress"></param>
        /// <param name="hostId"></param>
        /// <param name="cmd"></param>
        public LanderexEventData(LanderexSocket sock,
                                LanderexDefines.EventCode evCode,
                                UInt32 ipAddress, 
                                byte[] hostId,
                                LanderexDefines.Command cmd,
                                float progress
                                )
        {
            // hostId is stored by reference, not copied, so a caller who reuses the buffer changes
            // this event's HostId too.
            this.Socket     = sock ;
            this.EventCode  = evCode ;
            this.IpAddress  = ipAddress;
            this._hostId    = hostId ;
            this.Command    = cmd ;
            this.Progress   = progress ;
            this.ErrorCode  = 0;
        }

        /// <summary>
        /// Mainプロセス間通信での通信エラー
        /// </summary>
        /// <param name="sock"></param>
        /// <param name="evCode"></param>
        /// <param name="errNo"></param>
        public LanderexEventData(LanderexSocket sock,
                                LanderexDefines.EventCode evCode,
                                UInt32 ipAddress,
                                byte[] hostId,
                                LanderexDefines.Command cmd,
                                char errNo)
        {
            this.Socket     = sock;
            this.EventCode  = evCode;
            this.IpAddress  = ipAddress ;
            this._hostId    = hostId;
            this.Command    = cmd ;
            this.Progress   = 0f;
            // The char is widened to its numeric code, so errNo should hold a numeric code rather
            // than a printable character.
            this.ErrorCode  = errNo;
        }
        #endregion

        #region Private 
        /// <summary>
        /// The initializer runs before either public constructor body, which then replaces this
        /// array with the caller's one, even a null one.
        /// </summary>
        private byte[] _hostId = new byte[6];
        private LanderexEventData() { }
        #endregion

    }

    public class LanderexGetRequest
    {
        // 要求リスト
        private List<LanderexTagsId> _tagsList;

        /// <summary>
        /// 要求数
        /// </summary>
        public int Count
        {
            get
            {
                if (_tagsList == null)
                {
                    return 0;
                }

                return _tagsList.Count;
            }
        }

        public IList<LanderexTagsId> TagsIdList
        {
            get
            {
                // Returns a copy, so changes to the returned list do not reach the request; Add
                // and Remove must be used instead.
                return new List<LanderexTagsId>(_tagsList);
            }
        }

        /// <summary>
        /// A null list gives an empty request, never a null list inside.
        /// </summary>
        public LanderexGetRequest(IList<LanderexTagsId> tagsList)
        {
            if (tagsList != null)
            {
                _tagsList = new List<LanderexTagsId>(tagsList);
            }
            else
            {
                _tagsList = new List<LanderexTagsId>();
            }
        }

        private LanderexGetRequest() { }
        
        /// <summary>
        /// 要求リストを空にする
        /// </summary>
        public void Clear()
        {
            if (_tagsList != null)
            {
                _tagsList.Clear();
            }
        }

        /// <summary>
        /// 増し処理
        /// </summary>
        /// <param name="tagsId"></param>
        public void Add(LanderexTagsId tagsId)
        {
            if(_tagsList == null)
            {
                _tagsList = new List<LanderexTagsId>();
            }

            // Duplicates are found by the 32-bit TagsData value, not by object reference, so
            // adding the same tag and interface twice keeps only the first.
            if (_tagsList.All(tag => (tag.TagsData != tagsId.TagsData)))
            {
                _tagsList.Add(tagsId);
            }
        }
        
        /// <summary>
        /// 削除処理
        /// </summary>
        /// <param name="tagsId"></param>
        public void Remove(LanderexTagsId tagsId)
        {
            if (_tagsList != null)
            {
                // Matching is by value, so a different LanderexTagsId instance with the same TagsData
                // removes the stored entry.
                LanderexTagsId target = _tagsList.Find(tags => (tags.TagsData == tagsId.TagsData));

                if (target != null)
                {
                    _tagsList.Remove(target);
                }
            }
        }
    }

    public class LanderexSetRequest
    {
        // 発信情報リスト
        private List<LanderexSetData> _setData;
        
        public IList<LanderexSetData> SetDataList
        {
            // Returns the internal list itself, or null when the constructor was given null; Count
            // treats null as 0.
            get { return _setData; }
        }
        /// <summary>
        /// 要求数
        /// </summary>
        public int Count
        {
            get
            {
                if (_setData == null)
                {
                    return 0;
                }

                return _setData.Count;
            }
        }

        public LanderexSetRequest(IEnumerable<LanderexSetData> setData)
        {
            if (setData != null)
            {
                _setData = new List<LanderexSetData>(setData);
            }
        }
    }
}
