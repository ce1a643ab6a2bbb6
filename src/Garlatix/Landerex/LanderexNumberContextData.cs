using System;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREXCommonNumberContext data
    /// </summary>
    public class LanderexNumberContextData : LanderexContextData
    {
        /// <summary>
        /// Max value
        /// </summary>
        public Int32 MaxValue { get; private set; }

        /// <summary>
        /// Min value
        /// </summary>
        public Int32 MinValue { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="confId">Configure ID</param>
        /// <param name="max">Max value</param>
        /// <param name="min">Min value</param>
        public LanderexNumberContextData(LanderexConfId confId, Int32 max, Int32 min)
            : base(confId, LanderexDefines.ConfigType.Number)
        {
            // The constructor takes max before min and stores both as given; nothing here checks
            // that min is not above max or swaps them.
            MaxValue = max;
            MinValue = min;
        }
    }
}
