/*
 * Plain holder of one device's identity and status fields, all kept as strings, with no behaviour.
 */
using VelteLor.Utilities;

namespace VelteLor
{
    // Package Configuration Structure
    public class DummyConfig
    {
        public string HostName;
        public string MACAddr;
        public string IPAddr;
        public string Version;
        public string Mode;
        public string HopCnt;
    }
}
