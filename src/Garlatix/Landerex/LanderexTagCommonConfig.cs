using System.Collections.Generic;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LandeRex_TAGS_COMMON_CONFIG tag
    /// </summary>
    public class LanderexTagCommonConfig : LanderexTagBase
    {
        /// <summary>
        /// Configure data list
        /// </summary>
        private List<LanderexConfigData> _configList;

        /// <summary>
        /// Configure data list (Read only)s
        /// </summary>
        public IList<LanderexConfigData> ConfigList
        {
            get { return _configList; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tagsId">Tags ID</param>
        /// <param name="data">Raw data</param>
        /// <param name="configList">Configure data list</param>
        public LanderexTagCommonConfig(LanderexTagsId tagsId, byte[] data, IEnumerable<LanderexConfigData> configList)
            : base(tagsId, data)
        {
            // A null input leaves ConfigList null, unlike the context tag, which always holds a
            // list; callers must check for null here.
            if (configList != null)
            {
                // Copying the input means later changes to the caller's sequence do not affect
                // this tag.
                _configList = new List<LanderexConfigData>(configList);
            }
        }

    }
}
