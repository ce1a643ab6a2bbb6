using System;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREXCommonStringContext data
    /// </summary>
    public class LanderexStringContextData : LanderexContextData
    {
        /// <summary>
        /// Max string length
        /// </summary>
        public UInt16 MaxLength { get; private set; }

        /// <summary>
        /// Min string length
        /// </summary>
        public UInt16 MinLength { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="confId">Configure ID</param>
        /// <param name="max">Max length</param>
        /// <param name="min">Min length</param>
        public LanderexStringContextData(LanderexConfId confId, UInt16 max, UInt16 min)
            : base(confId, LanderexDefines.ConfigType.String)
        {
            // Lengths are unsigned 16-bit, so each limit lies in 0 to 65535. The order is max then
            // min, and no check ensures min is not above max.
            MaxLength = max;
            MinLength = min;
        }
    }
}
