using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace VelteLor.Tests
{
    [Collection("program")]
    public class MainWindowTests
    {
        private readonly ProgramFixture app;
        public MainWindowTests(ProgramFixture app) { this.app = app; }

        [Fact]
        public void Reload_ListsTheAccessPointsInBothViews()
        {
            Assert.True(app.Call(() => app.Main.Visible));
            app.Reload();

            NodeInfo root = app.Node("ap-root"), bridge = app.Node("ap-bridge1");
            Assert.Equal("02:00:00:00:00:01", root.MACAddr.ToString());
            Assert.Equal("127.0.0.2", root.IPAddr.ToString());
            Assert.Equal(DeviceMode.AP, root.Mode);
            Assert.Equal(DeviceMode.Bridge, bridge.Mode);
            Assert.Equal(1, bridge.HopCount);
            Assert.Equal(root.MACAddr, bridge.ParentMACAddr);

            // The topology view shows the bridges under the root AP.
            TreeNodeCollection tree = app.Call(() => ((TreeView)ProgramFixture.Get(app.Main, "_topologyTreeView")).Nodes);
            TreeNode top = app.Call(() => tree.Cast<TreeNode>().Single());
            Assert.Contains("ap-root", app.Call(() => top.Text));
            Assert.Contains("ap-bridge1", app.Call(() => top.Nodes[0].Text));
        }
    }
}
