using System;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREX_TAGS_MRT_CONNECT_STATUS tag
    /// </summary>
    public class LanderexTagMrtConnectStatus : LanderexTagBase
    {
        /// <summary>
        /// Hop count
        /// </summary>
        public Byte? HopCount { get; private set; }

        /// <summary>
        /// Parent
        /// </summary>
        private Byte[] _parent;

        /// <summary>
        /// Parent (Read only)
        /// </summary>
        public Byte[] Parent
        {
            get { return _parent; }
        }
        /// <summary>
        /// Group id
        /// </summary>
        public String GroupId { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tagsId">Tags ID</param>
        /// <param name="data">Raw data</param>
        /// <param name="hopCnt">Hop count</param>
        /// <param name="parent">Parent</param>
        /// <param name="groupId">Group id</param>
        public LanderexTagMrtConnectStatus(LanderexTagsId tagsId, byte[] data, byte? hopCnt, byte[] parent, String groupId)
            : base(tagsId, data)
        {
            HopCount = hopCnt;
            // A null parent leaves Parent null; a non-null one is kept by reference, not copied.
            if (parent != null)
            {
                _parent = parent;
            }
            GroupId = groupId;
        }
    }
}
