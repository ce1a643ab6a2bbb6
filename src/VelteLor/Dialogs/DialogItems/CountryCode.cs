using System.Windows.Forms;

using Garlatix.Landerex;
using System.ComponentModel.Design;

namespace VelteLor.Dialogs.DialogItems
{
    /// <summary>
    /// Explicit values start at 1, so 0 names no country; Unknown is 99, apart from the listed
    /// codes, so new codes fit in between.
    /// </summary>
    public enum CountryCode : int
    {
        /// <summary>
        /// IN(INDIA)
        /// </summary>
        IN = 1,
        /// <summary>
        /// ID(Indonesia)
        /// </summary>
        ID = 2,
        /// <summary>
        /// CN(China)
        /// </summary>
        CN = 3,
        /// <summary>
        /// JP(Japan)
        /// </summary>
        JP = 4,
        /// <summary>
        /// US(United States)
        /// </summary>
        US = 5,
        /// <summary>
        /// DE(German)
        /// </summary>
        DE = 6,
        /// <summary>
        /// なぞの国々
        /// </summary>
        Unknown = 99
    }
}
