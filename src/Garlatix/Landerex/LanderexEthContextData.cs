namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREXCommonEthContext data
    /// </summary>
    public class LanderexEthContextData : LanderexContextData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="confId">Configure ID</param>
        public LanderexEthContextData(LanderexConfId confId)
            : base(confId, LanderexDefines.ConfigType.EtherAddress)
        {
        }
    }
}
