using System;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LandeRex_TAGS_IF_DIPSW_BITSTRING tag
    /// </summary>
    public class LanderexTagIfDipswBst : LanderexTagBase
    {
        /// <summary>
        /// Bit count
        /// </summary>
        public Byte? BitCount { get; private set; }

        /// <summary>
        /// Bit data
        /// </summary>
        private Byte[] _bitValue;

        /// <summary>
        /// Bit data
        /// </summary>
        public Byte[] BitValue
        {
            get
            {
                return _bitValue;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tagsId">Tags ID</param>
        /// <param name="data">Raw data</param>
        /// <param name="bitCnt">Bit count</param>
        /// <param name="bitValue">Bit data</param>
        public LanderexTagIfDipswBst(LanderexTagsId tagsId, byte[] data, byte? bitCnt, byte[] bitValue)
            : base(tagsId, data)
        {
            BitCount = bitCnt;
            // With a null bit count, BitValue stays null even if bitValue was given.
            if (bitCnt != null)
            {
                // This rounds the bit count up to whole bytes, for example 10 bits gives 1 + 1 = 2
                // bytes and 16 bits gives exactly 2.
                var byteLen = (((int)bitCnt) / 8) + ((bitCnt % 8) == 0 ? 0 : 1);
                _bitValue = new byte[byteLen];
                // bitValue must hold at least byteLen bytes, or Array.Copy throws; extra bytes
                // beyond byteLen are dropped.
                Array.Copy(bitValue, _bitValue, byteLen);
            }
        }
    }
}
