namespace Garlatix.Landerex
{
    /// <summary>
    /// The tags that the wrapper decodes into their own tag classes.
    /// </summary>
    public enum LanderexTag : uint
    {
        SysInfoMac = TagsId.System.Info.MachineInfo,
        IfDipswBst = TagsId.IF.DIPSW.BasicStatus,
        MrtConnectStatus = TagsId.OEM.Belvovia.ConnectStatus,
    }

    /// <summary>
    /// Interface indexes of a tag request.
    /// </summary>
    public enum LanderexIfid : byte
    {
        Default = LanderexDefines.IfIndexSystem,
        NeverApply = LanderexDefines.IfIndexWildcard,
    }
}
