using System;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREXCommonEnumContext data
    /// </summary>
    public class LanderexEnumContextData : LanderexContextData
    {
        /// <summary>
        /// Bit mask
        /// </summary>
        public UInt64 Bitmask { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="confId">Configure ID</param>
        /// <param name="bitMask">Bit mask</param>
        public LanderexEnumContextData(LanderexConfId confId, UInt64 bitMask)
            : base(confId, LanderexDefines.ConfigType.Enum)
        {
            // The mask is kept as a raw 64-bit value; this class does not tie any bit to a choice.
            Bitmask = bitMask;
        }
    }
}
