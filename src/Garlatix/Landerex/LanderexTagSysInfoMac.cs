using System;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LandeRex_TAGS_SYSTEM_INFO_MAC tag
    /// </summary>
    public class LanderexTagSysInfoMac : LanderexTagBase
    {
        /// <summary>
        /// Product category
        /// </summary>
        public LanderexDefines.ProductCategory ProductCategory { get; private set; }

        /// <summary>
        /// Product name
        /// </summary>
        public String ProductName { get; private set; }

        /// <summary>
        /// Version (Normalized)
        /// </summary>
        public UInt32? Version { get; private set; }

        /// <summary>
        /// Version (String)
        /// </summary>
        public String VersionString { get; private set; }

        /// <summary>
        /// Campany
        /// </summary>
        public String CampanyName { get; private set; }

        /// <summary>
        /// Host name
        /// </summary>
        public String HostName { get; private set; }

        /// <summary>
        /// Country code
        /// </summary>
        public String CountryCode { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tagsId">Tags ID</param>
        /// <param name="data">Raw data</param>
        /// <param name="category">Product category</param>
        /// <param name="name">Product name</param>
        /// <param name="version">Version (normalized)</param>
        /// <param name="versionString">Version (String)</param>
        /// <param name="campany">Campany</param>
        /// <param name="hostname">Host name</param>
        /// <param name="countryCode">Country code</param>
        public LanderexTagSysInfoMac(LanderexTagsId tagsId, byte[] data, UInt32? category, String name, UInt32? version, String versionString, String campany, String hostname, String countryCode)
            : base(tagsId, data)
        {
            // When category is null, ProductCategory keeps the enum's default value rather than
            // Unknwon.
            if (category != null)
            {
                // The check comes first because Enum.Parse on a numeric string accepts values with
                // no named member; without it, an undefined code would become a nameless enum
                // value.
                if (Enum.IsDefined(typeof(LanderexDefines.ProductCategory), category.Value))
                {
                    ProductCategory = (LanderexDefines.ProductCategory)Enum.Parse(typeof(LanderexDefines.ProductCategory), category.Value.ToString());
                }
                else
                {
                    // Any defined-looking but unlisted category code maps to Unknwon, so consumers
                    // only ever see named members once a category is given.
                    ProductCategory = LanderexDefines.ProductCategory.Unknwon;
                }
            }
            // The remaining fields are stored as given, including nulls, with no trimming or
            // validation.
            ProductName = name;
            Version = version;
            VersionString = versionString;
            CampanyName = campany;
            HostName = hostname;
            CountryCode = countryCode;
        }
    }
}
