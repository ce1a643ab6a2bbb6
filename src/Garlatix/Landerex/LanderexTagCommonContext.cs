using System.Collections.Generic;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LandeRex_TAGS_COMMON_CONTEXT tag
    /// </summary>
    public class LanderexTagCommonContext : LanderexTagBase
    {
        /// <summary>
        /// Context data list
        /// </summary>
        private List<LanderexContextData> _contextList;

        /// <summary>
        /// Context data list (Read only)
        /// </summary>
        public IList<LanderexContextData> ContextList
        {
            get { return _contextList; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tagsId">Tags ID</param>
        /// <param name="data">Raw data</param>
        /// <param name="contextList">Context data list</param>
        public LanderexTagCommonContext(LanderexTagsId tagsId, byte[] data, IEnumerable<LanderexContextData> contextList)
            : base(tagsId, data)
        {
            // The list is always created, so a null input yields an empty ContextList rather than
            // null.
            _contextList = new List<LanderexContextData>();
            if (contextList != null)
            {
                _contextList.AddRange(contextList);
            }
        }
    }
}
