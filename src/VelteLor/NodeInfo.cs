using VelteLor.Utilities;

namespace VelteLor
{
    /// <summary>
    /// Holds one discovered device; every field is set to a non-null default by the constructor.
    /// </summary>
    public class NodeInfo
    {
        public string HostName;                     // HostName
        public MacAddress MACAddr;                  // MAC Address
        public MacAddress ParentMACAddr;            // Parent MAC Address
        public IPAddressV4 IPAddr;                  // IP Address
        public int HopCount = 0;
        public string Version;                      // F/W Version
        public DeviceMode Mode;                     // Device Status
        public string DipSW;                        // DIP SW Status
        public string CountryCode;                  // Country Code
        public string WDSGroup;                     // WDS Group

        public NodeStatus Status;

        public NodeInfo()
        {
            HostName = "";
            // A zero MAC is used as the "no device" value for both this and ParentMACAddr.
            MACAddr = new MacAddress("00:00:00:00:00");
            ParentMACAddr = new MacAddress("00:00:00:00:00"); ;
            IPAddr = new IPAddressV4(0);
            HopCount = 0;
            Version = "";
            Mode = DeviceMode.None;
            DipSW = "";
            CountryCode = "";
            WDSGroup = "";
            Status = NodeStatus.None;
        }


        /// <summary>
        /// Keeps HostName, MACAddr and Mode, and resets everything else to the constructor's
        /// defaults.
        /// </summary>
        public void Set_OfflineStatus()
        {
            // HostName 과 MAC Address는 OffLine 상태에서도 유지 해야 하므로 초기화 하지 않음

            ParentMACAddr = new MacAddress("00:00:00:00:00"); ;
            // An address of zero stands for "no address" in this class.
            IPAddr = new IPAddressV4(0);
            HopCount = 0;
            Version = "";
            DipSW = "";
            CountryCode = "";
            WDSGroup = "";
            Status = NodeStatus.None;
        }
    }
}
