namespace VelteLor
{
    // 動作状態
    public enum ViewerState : int
    {   // ﾘｽﾄﾋﾞｭｰ
        /// <summary>
        /// Values are explicit ints so the view kind stays stable if it is stored or compared as a
        /// number.
        /// </summary>
        ListView = 0,
        // ﾄﾎﾟﾛｼﾞﾋﾞｭｰ
        TopologyView = 1,
    }

    // 状態遷移
    public enum Process_Status : int
    {   // ｱｲﾄﾞﾙ
        /// <summary>
        /// None is zero, so a default-initialized status reads as idle.
        /// </summary>
        None = 0,
        // 実行中
        Running = 1,
        // ｷｬﾝｾﾙ
        Canceled = 2,
        // 終了
        Complete = 3,
        // ｴﾗｰ終了
        Failed = 4,
        // タイムアウト
        Timeout = 5,
    }

    // 動作モード
    public enum DeviceMode : int
    {   // 未設定(空欄)
        /// <summary>
        /// None is zero, so an unset field shows an empty mode rather than AP.
        /// </summary>
        None = 0,
        // ap
        AP = 1,
        // ﾌﾞﾘｯｼﾞ
        Bridge = 2,
    }

    // ステータス
    public enum NodeStatus : int
    {
        /// <summary>
        /// Values are grouped by high nibble: 0x10 success, 0x20 link or auth failure, 0x30 device
        /// side, 0x40 file; keep new codes in their group.
        /// </summary>
        None = 0,

        // 0x00
        // 実行中
        Running = 1,
        // ｷｬﾝｾﾙ
        Canceled = 2,

        // 0x10
        Complete = 16,
        /// <summary>
        /// 17 (0x11) stays in the 0x10 success group.
        /// </summary>
        AuthComplete = 17,

        // 0x20
        ConnectionFail = 32,
        Timeout = 33,
        NetworkErr = 34,
        SendFail = 35,
        AuthFail = 36,

        // 0x30
        DeviceBusy = 48,
        /// <summary>
        /// 49 (0x31) belongs to the device-side 0x30 group.
        /// </summary>
        InternalErr = 49,

        // 0x40
        FileErr = 64,

        // Offline
        Offline = 254,

        // 失敗
        Fail = 255
    }
}
