/*
 * Names unsigned configuration item IDs, grouped into nested static classes by module and area, so
 * callers can write paths such as ConfID.IF.VAP.Config.WpaPsk instead of raw numbers. It holds
 * only compile-time constants, with no state, methods or call order. Values recur across groups:
 * for example, 0x00020101 is both HAL UseChannel and VAP SSID. An ID therefore means something
 * only together with the class path it was taken from.
 */
namespace Garlatix.Landerex
{
    #region ConfID
    /// <summary>
    /// Root class; it and every nested class are static, so nothing here can be instantiated.
    /// </summary>
    public static class ConfID
    {
        #region IF
        /// <summary>
        /// Interface items are split into HAL and VAP, and their values overlap, so a single table
        /// keyed only by value would collide.
        /// </summary>
        public static class IF
        {
            #region HAL
            public static class HAL
            {
                #region Config
                /// <summary>
                /// Here the 0x00FF0000 byte groups items and the 0x0000FF00 byte numbers them
                /// within the group. NetworkMode and WirelessMode share group 0x0001 as items 01
                /// and 02, while the seven channel items share group 0x0002 as items 01 to 07.
                /// </summary>
                public static class Config
                {
                    #region NetworkMode (0x00010101-0x00010101)
                    /// <summary>
                    /// The decimal in each trailing comment is the same value as the hex literal,
                    /// for example 0x00010101 = 65793, so the two must be changed together.
                    /// </summary>
                    public const uint NetworkMode = 0x00010101; // 65793                   
                    #endregion

                    #region WirelessMode (0x00010201-0x00010201)
                    public const uint WirelessMode = 0x00010201; // 66049
                    #endregion

                    #region UseChannel (0x00020101-0x00020101)
                    public const uint UseChannel = 0x00020101; // 131329
                    #endregion

                    #region ChannelWidth (0x00020201-0x00020201)
                    public const uint ChannelWidth = 0x00020201; // 131585
                    #endregion

                    #region ExChannel (0x00020301-0x00020301)
                    public const uint ExChannel = 0x00020301; // 131841
                    #endregion

                    #region DfsChannelW53 (0x00020401-0x00020401)
                    public const uint DfsChannelW53 = 0x00020401; // 132097
                    #endregion

                    #region DfsChannelW56 (0x00020501-0x00020501)
                    public const uint DfsChannelW56 = 0x00020501; // 132353
                    #endregion

                    #region UseChannel24 (0x00020601-0x00020601)
                    public const uint UseChannel24 = 0x00020601; // 132609
                    #endregion

                    #region UseChannel5 (0x00020701-0x00020701)
                    public const uint UseChannel5 = 0x00020701; // 132865
                    #endregion
                }
                #endregion
            }
            #endregion

            #region VAP
            public static class VAP
            {
                #region Config
                /// <summary>
                /// VAP settings start at group 0x0002 rather than 0x0001, so SSID equals
                /// HAL.Config.UseChannel and is told apart only by its class path.
                /// </summary>
                public static class Config
                {
                    #region SSID (0x00020101-0x00020101)
                    public const uint SSID = 0x00020101; // 131329
                    #endregion

                    #region NetworkAuth (0x00030101-0x00030101)
                    public const uint NetworkAuth = 0x00030101; // 196865                    
                    #endregion

                    #region WepUse (0x00040101-0x00040101)
                    public const uint WepUse = 0x00040101; // 262401
                    #endregion

                    #region WepIndex (0x00040201-0x00040201)
                    public const uint WepIndex = 0x00040201; // 262657
                    #endregion

                    #region WepKey (0x00040301-0x00040304)
                    /// <summary>
                    /// The four WEP keys differ only in the lowest byte, 01 to 04, so key n is
                    /// WepKey1 + (n - 1). For n = 3 that gives 0x00040301 + 2 = 0x00040303, which
                    /// is WepKey3. Every other ID in this class ends in 01.
                    /// </summary>
                    public const uint WepKey1 = 0x00040301; // 262913
                    public const uint WepKey2 = 0x00040302; // 262914
                    public const uint WepKey3 = 0x00040303; // 262915
                    public const uint WepKey4 = 0x00040304; // 262916
                    #endregion

                    #region WpaEncType (0x00050101-0x00050101)
                    public const uint WpaEncType = 0x00050101; // 327937                    
                    #endregion

                    #region WpaPsk (0x00050201-0x00050201)
                    public const uint WpaPsk = 0x00050201; // 328193
                    #endregion

                    #region WpaInterval (0x00050301-0x00050301)
                    public const uint WpaInterval = 0x00050301; // 328449
                    #endregion
                }
                #endregion

                #region Security
                /// <summary>
                /// Security items restart at 0x00010101 and 0x00010201, the same values as
                /// HAL.Config NetworkMode and WirelessMode.
                /// </summary>
                public static class Security
                {
                    #region Stealth (0x00010101-0x00010101)
                    public const uint Stealth = 0x00010101; // 65793                    
                    #endregion

                    #region PrivSeparator (0x00010201-0x00010201)
                    public const uint PrivSeparator = 0x00010201; // 66049                    
                    #endregion
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region Net
        public static class Net
        {
            #region IP
            public static class IP
            {
                #region Config
                /// <summary>
                /// DhcpClient through Gateway share group 0x0001 as items 01 to 04, while Primary
                /// and Secondary share group 0x0002 as items 01 and 02.
                /// </summary>
                public static class Config
                {
                    #region DhcpClient (0x00010101-0x00010101)
                    public const uint DhcpClient = 0x00010101; // 65793                    
                    #endregion

                    #region IpAddress (0x00010201-0x00010201)
                    public const uint IpAddress = 0x00010201; // 66049
                    #endregion

                    #region NetMask (0x00010301-0x00010301)
                    public const uint NetMask = 0x00010301; // 66305
                    #endregion

                    #region Gateway (0x00010401-0x00010401)
                    public const uint Gateway = 0x00010401; // 66561
                    #endregion

                    #region Primary (0x00020101-0x00020101)
                    public const uint Primary = 0x00020101; // 131329
                    #endregion

                    #region Secondary (0x00020201-0x00020201)
                    public const uint Secondary = 0x00020201; // 131585
                    #endregion
                }
                #endregion
            }
            #endregion

            #region Service
            public static class Service
            {
                #region Server
                /// <summary>
                /// HttpPassword is this class's only item; it sits in group 0x0004 and is equal in
                /// value to VAP.Config.WepUse.
                /// </summary>
                public static class Server
                {
                    #region HttpPassword (0x00040101-0x00040101)
                    public const uint HttpPassword = 0x00040101; // 262401
                    #endregion
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region OEM
        /// <summary>
        /// Vendor-specific items live under OEM.Belvovia, split into System and Wireless, and each
        /// of those restarts numbering at group 0x0001.
        /// </summary>
        public static class OEM
        {
            #region Belvovia
            public static class Belvovia
            {
                #region System
                public static class System
                {
                    #region LedTimeout (0x00010101-0x00010101)
                    /// <summary>
                    /// Reuses 0x00010101 within the Belvovia System group.
                    /// </summary>
                    public const uint LedTimeout = 0x00010101; // 65793                    
                    #endregion
                }
                #endregion

                #region Wireless
                /// <summary>
                /// WdsGroupId repeats the 0x00010101 of LedTimeout in the sibling System class, and
                /// MCastFilStart and MCastFilEnd repeat the values of HAL.Config UseChannel and
                /// ChannelWidth.
                /// </summary>
                public static class Wireless
                {
                    #region WdsGroupId (0x00010101-0x00010101)
                    public const uint WdsGroupId = 0x00010101; // 65793                    
                    #endregion

                    #region MaxHopCount (0x00010201-0x00010201)
                    public const uint MaxHopCount = 0x00010201; // 66049                    
                    #endregion

                    #region RssiThreshold (0x00010301-0x00010301)
                    public const uint RssiThreshold = 0x00010301; // 66305                    
                    #endregion

                    #region MCastFilStart (0x00020101-0x00020101)
                    public const uint MCastFilStart = 0x00020101; // 131329
                    #endregion

                    #region MCastFilEnd (0x00020201-0x00020201)
                    public const uint MCastFilEnd = 0x00020201; // 131585
                    #endregion
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region System
        /// <summary>
        /// Within ConfID, an unqualified System binds to a nested System class rather than to the
        /// framework namespace, so framework types referenced there need a global::System prefix.
        /// </summary>
        public static class System
        {
            #region Config
            /// <summary>
            /// HostName and Password are each item 01, in groups 0x0001 and 0x0002 respectively.
            /// </summary>
            public static class Config
            {
                #region HostName (0x00010101-0x00010101)
                public const uint HostName = 0x00010101; // 65793                    
                #endregion

                #region Password (0x00020101-0x00020101)
                public const uint Password = 0x00020101; // 131329
                #endregion
            }
            #endregion
        }
        #endregion

    }
    #endregion
}
