using System.Collections.Generic;
using System.Windows.Forms;
using Garlatix.Landerex;
namespace VelteLor.Dialogs
{
    public class Dialog_FactoryDefault : BaseDialog { public Dialog_FactoryDefault(LanderexWrapper w, LanderexSocket s, List<NodeInfo> l) : base(w, s, l) { } }
    public class Dialog_FirmwareUpdate : BaseDialog { public Dialog_FirmwareUpdate(LanderexWrapper w, LanderexSocket s, List<NodeInfo> l) : base(w, s, l) { } }
    public class Dialog_SetConfig : Form { public Dialog_SetConfig(LanderexWrapper w, LanderexSocket s, NodeInfo n, LanderexSetRequest r) { } }
    public class Dialog_ReloadCheck : Form { }
    public class Dialog_VersionInfo : Form { }
}
