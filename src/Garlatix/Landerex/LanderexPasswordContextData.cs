using System;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREXCommonStringContext data
    /// </summary>
    public class LanderexPasswordContextData : LanderexStringContextData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="confId">Configure ID</param>
        /// <param name="max">Max length</param>
        /// <param name="min">Min length</param>
        public LanderexPasswordContextData(LanderexConfId confId, UInt16 max, UInt16 min)
            : base(confId,max,min)
        {
        }
    }
}
