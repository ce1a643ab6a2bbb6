namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREXCommonIPv6Context data
    /// </summary>
    public class LanderexIpv6ContextData : LanderexContextData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="confId">Configure ID</param>
        public LanderexIpv6ContextData(LanderexConfId confId)
            : base(confId, LanderexDefines.ConfigType.IPv6)
        {
        }
    }
}
