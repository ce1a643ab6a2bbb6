namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREX tag base
    /// </summary>
    public abstract class LanderexTagBase
    {
        /// <summary>
        /// Tags ID
        /// </summary>
        public LanderexTagsId TagsId { get; private set; }

        /// <summary>
        /// Data
        /// </summary>
        private byte[] _data;

        /// <summary>
        /// Tag data (Read only)
        /// </summary>
        public byte[] Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tagsId">Tags ID</param>
        /// <param name="data">Data</param>
        protected LanderexTagBase(LanderexTagsId tagsId, byte[] data)
        {
            TagsId = tagsId;
            // The array is held by reference, not copied, so later changes to the caller's array
            // show through Data.
            _data = data;
        }
    }
}
