using System;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREXCommonFileContext data
    /// </summary>
    public class LanderexFileContextData : LanderexContextData
    {
        /// <summary>
        /// Max file size
        /// </summary>
        public UInt64 MaxSize { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="confId">Configure ID</param>
        /// <param name="maxSize">Max file size</param>
        public LanderexFileContextData(LanderexConfId confId, UInt64 maxSize)
            : base(confId, LanderexDefines.ConfigType.File)
        {
            // The size limit is stored unchecked as an unsigned 64-bit value; zero is accepted as
            // given.
            MaxSize = maxSize;
        }
    }
}
