/*
 * Defines uint message tags per module, plus FilterMask and Filter values that sort a tag by kind.
 * Masking a tag with 0x0E00 yields the Filter constant for its kind, and each tag here follows
 * that: Context tags give FilterCtx, Config tags FilterCfg, status tags FilterSt, Info tags
 * FilterInfo and Control tags FilterCtrl. The tag shifted right by 16 marks the module: 0x10 for
 * System, 0x20 for IF, 0x30 for Net and 0xE0 for OEM.
 */
namespace Garlatix.Landerex
{
    #region TAG
    public static class TagsId
    {
        /// <summary>
        /// For example, 0x202A01 &amp; 0x0E00 = 0x0A00, which is FilterCtx, and 0x208401 &amp;
        /// 0x0E00 = 0x0400, which is FilterSt.
        /// </summary>
        public const uint FilterMask = 0x0E00;
        /// <summary>
        /// FilterCtrl is zero, so control tags are the ones with none of the mask bits set. Compare
        /// (tag &amp; FilterMask) == FilterCtrl rather than testing for a nonzero result.
        /// </summary>
        public const uint FilterCtrl =     0x0;
        public const uint FilterInfo =   0x200;
        public const uint FilterSt =     0x400;
        public const uint FilterStEx =   0x600;
        public const uint FilterStSp =   0x800;
        public const uint FilterCtx =    0xA00;
        public const uint FilterCfg =    0xc00;
        //-------------------モジュール別
        #region IF
        public static class IF
        {
            #region DIPSW
            public static class DIPSW
            {
                public const uint BasicStatus = 0x208401;   //2130945        
            }
            #endregion

            #region HAL
            public static class HAL
            {
                public const uint Context = 0x202A01;   //2107905        
                public const uint Config = 0x202C01;   //2108417         
            }
            #endregion

            #region VAP
            public static class VAP
            {
                /// <summary>
                /// Each Ctx/Cfg pair differs only by 0x0A00 versus 0x0C00 under the mask, and the
                /// low byte keeps the base pair (01) apart from the security pair (02).
                /// </summary>
                public const uint Context = 0x203A01;   //2112001        
                public const uint Config = 0x203C01;   //2112513         
                public const uint SecurityCtx = 0x203A02;   //2112002        
                public const uint SecurityCfg = 0x203C02;   //2112514      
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
                public const uint Context = 0x302A01;   //3156481    
                public const uint Config = 0x302C01;   //3156993
            }
            #endregion

            #region Service
            public static class Service
            {
                public const uint ServerCtx = 0x305A03;   //3168771   
                public const uint ServerCfg = 0x305C03;   //3169283   
            }
            #endregion

        }
        #endregion
        #region OEM
        public static class OEM
        {
            #region Belvovia
            public static class Belvovia
            {
                /// <summary>
                /// ConnectStatus masks to FilterSt, and the System and Wireless pairs differ only
                /// in the low byte, 01 and 02.
                /// </summary>
                public const uint ConnectStatus = 0xE02401;   //14689281
                public const uint SystemCtx = 0xE02A01;   //14690817
                public const uint SystemCfg = 0xE02C01;   //14691329
                public const uint WirelessCtx = 0xE02A02;   //14690818
                public const uint WirelessCfg = 0xE02C02;   //14691330
            }
            #endregion
        }
        #endregion
        #region System
        /// <summary>
        /// Within TagsId, an unqualified System binds to this class rather than to the framework
        /// namespace.
        /// </summary>
        public static class System
        {


            #region Config
            public static class Config
            {
                public const uint BaseCtx = 0x103A01;   //1063425   
                public const uint BaseCfg = 0x103C01;   //1063937
            }
            #endregion
            #region Info
            public static class Info
            {
                /// <summary>
                /// The four Info tags share 0x1012 and step the low byte from 01 to 04.
                /// </summary>
                public const uint Interface = 0x101201;    //1053185 
                public const uint MachineInfo = 0x101202;    //1053186 
                public const uint SmpInfo = 0x101203;        //1053187 
                public const uint IfIndexList = 0x101204;    //1053188
            }
            #endregion

            #region Control
            public static class Control
            {
                public const uint System = 0x104001;   //1064961
                public const uint Firmware = 0x104002;   //1064962
            }
            #endregion
            #region Status
            public static class Status
            {
                public const uint Basic = 0x102401;   //1057793
                public const uint Error = 0x102402;   //1057794
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
