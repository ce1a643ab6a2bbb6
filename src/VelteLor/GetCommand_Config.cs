/*
 * Event arguments carrying status-config and range-config lists, handed in through the constructor
 * and read back through two getter-only properties.
 */
using System.Collections.Generic;
using System;

using VelteLor.Command;


namespace VelteLor
{
    public class GetCommand_Config : EventArgs
    {
        private List<NodeConfig_Status> _configStatusList;
        private List<NodeConfig_Range> _configRangeList;

        /// <summary>
        /// Stores the given list references without copying or null checks, so later edits to those
        /// lists appear through the properties.
        /// </summary>
        public GetCommand_Config(List<NodeConfig_Status> statusList, List<NodeConfig_Range> rangeList)
        {
            _configStatusList = statusList;
            _configRangeList = rangeList;
        }

        public List<NodeConfig_Status> StatusList
        {
            get
            {
                return _configStatusList;
            }
        }

        public List<NodeConfig_Range> RangeList
        {
            get
            {
                return _configRangeList;
            }
        }
    }
}
