using System;
using System.Collections.Generic;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LANDEREXCommonListContext data
    /// </summary>
    public class LanderexListContextData : LanderexContextData
    {
        /// <summary>
        /// List data
        /// </summary>
        private List<String> _listData;

        /// <summary>
        /// List data (Read only)
        /// </summary>
        public List<String> ListData
        {
            // This returns the live list, so callers can still add or remove items despite the
            // read-only label.
            get { return _listData; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="confId">Configure ID</param>
        /// <param name="list">List data</param>
        public LanderexListContextData(LanderexConfId confId, String[] list)
            :base (confId,LanderexDefines.ConfigType.List)
        {
            // The list is always created, so a null array gives an empty list rather than a null
            // ListData.
            _listData = new List<string>();
            if (list != null)
            {
                _listData.AddRange(list);
            }
        }
    }
}
