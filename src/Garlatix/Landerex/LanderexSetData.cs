using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Garlatix.Landerex
{
    /// <summary>
    /// A LanderexSetData is a class which has data for the LanderexRequestData of a Set.
    /// </summary>
    public class LanderexSetData
    {
        /// <summary>
        /// Configure data list
        /// </summary>
        private List<LanderexConfigData> _configList;

        /// <summary>
        /// Configure data list (Read only)
        /// </summary>
        public List<LanderexConfigData> ConfigList
        {
            get { return _configList; }
        }

        /// <summary>
        /// Tags ID of tag
        /// </summary>
        public LanderexTagsId TagsId { get; private set; }

        /// <summary>
        /// A capability flag of command option.
        /// </summary>
        public UInt32 Capability { get; private set; }

        /// <summary>
        /// The LanderexRequestData data size of binary
        /// </summary>
        public UInt32 DataSize
        {
            get {
                UInt32 size = 4; // for Config Data Number. (Network byte order)
                if (_configList != null)
                {
                    // Each entry adds its data length plus an 8-byte header, for example two
                    // entries of 4 and 10 bytes give 4 + 12 + 18 = 34.
                    size += (UInt32)_configList.Sum(data => { return data.DataLength + 6 + 2; });
                    // add on the header of configure data. (Config ID(2Byte) + Config data length (4Byte) = 6Byte , Padding(2byte))  
                }
                return size;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tagsId">Tags ID of tag</param>
        /// <param name="confList">Configure data list</param>
        public LanderexSetData(LanderexTagsId tagsId, IEnumerable<LanderexConfigData> confList)
        {
            TagsId = tagsId;
            // Capability is always zero from this constructor, and nothing else here sets it.
            Capability = 0;
            // A null confList throws here, so every instance holds a non-null list.
            _configList = new List<LanderexConfigData>(confList);
        }

        /// <summary>
        /// Get data of binary
        /// </summary>
        /// <returns></returns>
        public byte[] GetBinaryData()
        {
            List<Byte> binary = new List<Byte>();

            // The count is sent as a big-endian 4-byte value; BitConverter alone would follow host
            // order.
            byte[] configNum = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(_configList.Count));
            binary.AddRange(configNum);

            for (UInt32 i = 0; i < _configList.Count; i++)
            {
                // Each entry contributes its own encoded bytes in list order, so the output length
                // should match DataSize only if those bytes include the header and padding counted
                // there.
                byte[] configData = _configList[(int)i].GetBinaryBytes();
                binary.AddRange(configData);
            }

            return binary.ToArray();
        }
    }
}
