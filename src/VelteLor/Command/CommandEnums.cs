/*
 * Defines int-backed option enums with explicit values, so each name keeps a fixed number even if
 * members are reordered.
 */
namespace VelteLor.Command
{
    // チャネル帯域幅
    public enum ChannelBand : int
    {
        _20MHz = 0,
        _40MHz = 1,
    }

    // 暗号化方式
    public enum Encryption : int
    {
        TKIP = 0,
        AES = 1,
        AUTO = 2,
    }

    // 拡張チャネル
    public enum ExChannel : int
    {
        Lower = 0,
        Upper = 1,
    }

    // ネットワーク認証
    public enum NetworkAuth : int
    {
        OPEN = 0,
        Shared = 1,
        WPA_PSK = 2,
        WPA2_PSK = 3,
        _802_1X = 4,
        WPA_ENTERPRISE = 5,
        WPA2_ENTERPRISE = 6,
        WPA_WPA2_ENTERPRISE = 7,
    }

    // ステルスモード
    public enum StealthMode : int
    {
        /// <summary>
        /// ENABLE is 0 and DISABLE is 1, the reverse of a boolean cast, where true gives 1.
        /// </summary>
        ENABLE = 0,
        DISABLE = 1,
    }

    // 無線モード
    public enum Wireless_Mode : int
    {
        _11B = 0,
        _11G = 1,
        _11BG = 2,
        _11NBG = 3,
        _11A = 4,
        _11NA = 5,
    }
}
