namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREXCommonIPv4Context data
    /// </summary>
    public class LanderexIpv4ContextData : LanderexContextData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="confId">Configure ID</param>
        public LanderexIpv4ContextData(LanderexConfId confId)
            : base(confId, LanderexDefines.ConfigType.IPv4)
        {
        }
    }
}
