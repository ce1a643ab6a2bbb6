/*
 * Tests private logic of the search dialog through reflection on dialogs that are built but never
 * shown. NewDialog, Get and Call are the shared helpers, and Node makes records whose MAC and IP
 * end in the same number. The address, merge and topology tests seed the dialog's lists or
 * settings and then read a field or call one private method. The reply test instead pushes built
 * responses through the socket's OnReceived, which reaches the dialog's receive handler. Each test
 * builds its own dialog, so no state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Garlatix.Landerex;
using VelteLor.Dialogs;
using VelteLor.Settings;
using VelteLor.Utilities;
using Xunit;

namespace VelteLor.Tests
{
    /// <summary>
    /// The search's rules in Dialog_SearchNode (target addresses, offline merge, topology), reached
    /// by reflection on a dialog that is built but never shown.
    /// </summary>
    public class SearchNodeTests
    {
        /// <summary>
        /// Instance and non-public flags, so Get and Call reach the dialog's private fields and
        /// methods.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        // ImageIndex values of the tree's image list.
        const int AP = 0, AP_NG = 1, Bridge = 2, Bridge_NG = 3;

        /// <summary>
        /// Unless a test passes its own settings, broadcast is off, which keeps interface broadcast
        /// addresses out of the target list. A fresh TreeView's node collection gives the topology
        /// somewhere to be built.
        /// </summary>
        static Dialog_SearchNode NewDialog(List<NodeInfo> known, TreeNodeCollection tree = null, AppSettings settings = null)
        {
            return new Dialog_SearchNode(null, new LanderexSocket(IntPtr.Zero), known,
                tree ?? new TreeView().Nodes, settings ?? new AppSettings { UseBroadcast = false });
        }

        static T Get<T>(Dialog_SearchNode dialog, string field)
        {
            return (T)typeof(Dialog_SearchNode).GetField(field, Private).GetValue(dialog);
        }

        static void Call(Dialog_SearchNode dialog, string method)
        {
            typeof(Dialog_SearchNode).GetMethod(method, Private).Invoke(dialog, null);
        }

        /// <summary>
        /// Example: Node(3, "added") has MAC 02:00:00:00:00:03 and IP 0x7F000003, which is
        /// 127.0.0.3. A parent of 0 gives an all-zero parent MAC, meaning no parent. The other
        /// fields are filled with non-empty values so the merge test can see them cleared.
        /// </summary>
        static NodeInfo Node(int last, string host, int hop = 0, int parent = 0, DeviceMode mode = DeviceMode.Bridge)
        {
            return new NodeInfo
            {
                MACAddr = new MacAddress(0x020000000000UL + (ulong)last),
                ParentMACAddr = new MacAddress(parent == 0 ? 0UL : 0x020000000000UL + (ulong)parent),
                IPAddr = new IPAddressV4(0x7F000000u + (uint)last),
                HostName = host,
                HopCount = hop,
                Mode = mode,
                Version = "1.0.0.0",
                DipSW = "0 0 0 0",
                CountryCode = "JP",
                WDSGroup = "Z",
            };
        }

        /// <summary>
        /// Matches the label the dialog gives a tree node, host name then MAC in brackets.
        /// </summary>
        static string Text(NodeInfo node)
        {
            return node.HostName + " [" + node.MACAddr + "]";
        }

        [Fact]
        public void TargetAddresses_FollowTheSearchOptions()
        {
            var list = new uint[] { 0x7F000002, 0x7F000003 };

            var both = Get<List<uint>>(NewDialog(new List<NodeInfo>(), null,
                new AppSettings { UseBroadcast = true, SearchAddress = true, IPAddressList = list }), "_targetAddressList");
            Assert.Equal(uint.MaxValue, both.First());
            Assert.Equal(list, both.Skip(both.Count - 2).ToArray());
            // Then the broadcast address of each interface's subnet.
            Assert.Contains(0x7FFFFFFFu, both);   // loopback 127.0.0.1/8: its subnet broadcast

            var broadcastOnly = Get<List<uint>>(NewDialog(new List<NodeInfo>(), null,
                new AppSettings { UseBroadcast = true, SearchAddress = false, IPAddressList = list }), "_targetAddressList");
            Assert.Equal(uint.MaxValue, broadcastOnly.First());
            // With SearchAddress off, the configured addresses are left out even though a list is
            // set.
            Assert.DoesNotContain(0x7F000002u, broadcastOnly);

            var listOnly = Get<List<uint>>(NewDialog(new List<NodeInfo>(), null,
                new AppSettings { UseBroadcast = false, SearchAddress = true, IPAddressList = list }), "_targetAddressList");
            // With broadcast off, the list holds the configured addresses and nothing else.
            Assert.Equal(list, listOnly);

            // A null address list gives an empty target list rather than an error.
            Assert.Empty(Get<List<uint>>(NewDialog(new List<NodeInfo>(), null,
                new AppSettings { UseBroadcast = false, SearchAddress = true, IPAddressList = null }), "_targetAddressList"));
            Assert.Empty(Get<List<uint>>(NewDialog(new List<NodeInfo>(), null,
                new AppSettings { UseBroadcast = false, SearchAddress = false, IPAddressList = list }), "_targetAddressList"));
        }

        [Fact]
        public void Merge_SilentNodesGoOffline_KnownKeepTheirPlace_NewAreAppended()
        {
            // Known before the search but absent from the answers, so it must turn offline.
            var gone = Node(1, "gone", hop: 2, parent: 2, mode: DeviceMode.Bridge);
            var stays = Node(2, "stays-old", hop: 1, parent: 3);
            var known = new List<NodeInfo> { gone, stays };
            var dialog = NewDialog(known);

            // Same MAC as stays (ending 2) but a new host name. The newer record must take the old
            // one's slot.
            var staysNow = Node(2, "stays-new", hop: 1, parent: 3);
            var added = Node(3, "added", hop: 0, mode: DeviceMode.AP);
            var answered = Get<List<NodeInfo>>(dialog, "_tmpNodeInfoList");
            answered.Add(added);
            answered.Add(staysNow);

            // Merges the answered list (_tmpNodeInfoList) into the known list.
            Call(dialog, "Order_NodeInfoList");

            // The known list is changed in place, so the caller that passed it sees the result.
            Assert.Same(known, Get<List<NodeInfo>>(dialog, "_nodeInfoList"));
            // Known nodes keep their order even though the new node answered first. New nodes go
            // after them.
            Assert.Equal(new[] { gone, staysNow, added }, known);

            // An offline node keeps its name, MAC and mode. Its address, hop, parent and text
            // fields are reset.
            Assert.Equal(NodeStatus.Offline, gone.Status);
            Assert.Equal("gone", gone.HostName);
            Assert.Equal("02:00:00:00:00:01", gone.MACAddr.ToString());
            Assert.Equal(DeviceMode.Bridge, gone.Mode);
            Assert.Equal(0u, gone.IPAddr.Address);
            Assert.Equal(0, gone.HopCount);
            Assert.Equal(0UL, gone.ParentMACAddr.i64);
            Assert.Equal("", gone.Version);
            Assert.Equal("", gone.DipSW);
            Assert.Equal("", gone.CountryCode);
            Assert.Equal("", gone.WDSGroup);

            // A node that answered carries status None.
            Assert.Equal(NodeStatus.None, staysNow.Status);
            Assert.Equal("stays-new", known[1].HostName);
        }

        [Fact]
        public void Topology_OnlineRootsThenOfflineThenParentlessGroupsByHop()
        {
            var root = Node(1, "root", hop: 0, mode: DeviceMode.AP);
            var hop1 = Node(2, "hop1", hop: 1, parent: 1);
            var hop2 = Node(3, "hop2", hop: 2, parent: 2);
            var offline = Node(4, "offline", hop: 0, mode: DeviceMode.Bridge);
            offline.Status = NodeStatus.Offline;
            var offlineAP = Node(5, "offline-ap", hop: 0, mode: DeviceMode.None);
            offlineAP.Status = NodeStatus.Offline;
            var orphan1 = Node(6, "orphan1", hop: 1, parent: 4);        // parent offline
            var orphan2a = Node(7, "orphan2a", hop: 2, parent: 40);     // parent never seen
            var orphan2b = Node(8, "orphan2b", hop: 2, parent: 40);
            var orphan2c = Node(9, "orphan2c", hop: 2, parent: 41);
            var orphan3 = Node(10, "orphan3", hop: 3, parent: 42);
            var tree = new TreeView().Nodes;
            // The input order is shuffled, so any order in the tree must come from status, hop and
            // parent.
            var dialog = NewDialog(new List<NodeInfo> { orphan3, orphan2a, hop2, offline, orphan1, hop1, orphan2c, root, orphan2b, offlineAP }, tree);

            Call(dialog, "Set_TreeNode");

            // The top level holds the online root, then the offline nodes in input order, then
            // four blank groups. These are one for orphan1, one for each missing hop-2 parent (40
            // and 41), and one for orphan3.
            Assert.Equal(new[] { Text(root), Text(offline), Text(offlineAP), "", "", "", "" }, tree.Cast<TreeNode>().Select(n => n.Text).ToArray());

            Assert.Equal(AP, tree[0].ImageIndex);
            Assert.Equal(Text(hop1), tree[0].Nodes.Cast<TreeNode>().Single().Text);
            Assert.Equal(Bridge, tree[0].Nodes[0].ImageIndex);
            Assert.Equal(Text(hop2), tree[0].Nodes[0].Nodes.Cast<TreeNode>().Single().Text);

            Assert.Equal(Bridge_NG, tree[1].ImageIndex);
            Assert.Equal(AP_NG, tree[2].ImageIndex);
            // The offline node gets no children, so orphan1, whose parent it is, goes under a
            // blank group.
            Assert.Empty(tree[1].Nodes);

            // Hop 1 without parent: a blank AP, then the node.
            Assert.Equal(AP_NG, tree[3].ImageIndex);
            Assert.Equal(Text(orphan1), tree[3].Nodes.Cast<TreeNode>().Single().Text);
            Assert.Equal(Bridge, tree[3].Nodes[0].ImageIndex);

            // Hop 2 without parent: one group per missing parent, blank AP and blank hop-1 bridge.
            Assert.Equal("", tree[4].Nodes.Cast<TreeNode>().Single().Text);
            // Blank intermediate levels use the not-found bridge image.
            Assert.Equal(Bridge_NG, tree[4].Nodes[0].ImageIndex);
            // Orphans sharing the same missing parent (40) share one group, in input order.
            Assert.Equal(new[] { Text(orphan2a), Text(orphan2b) }, tree[4].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            Assert.Equal(new[] { Text(orphan2c) }, tree[5].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

            // Hop 3 without parent: three blank levels above the node.
            Assert.Equal(Text(orphan3), tree[6].Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
            Assert.Equal("", tree[6].Nodes[0].Nodes[0].Text);
        }

        /// <summary>
        /// Builds a get response with a system-info tag, a DIP switch tag and, unless group is
        /// null, a connect-status tag. It then raises the socket's receive event as if the response
        /// had arrived.
        /// </summary>
        static void Reply(LanderexSocket socket, byte last, string product, string host, byte dip, string group, byte dipBits = 4)
        {
            var sys = new LanderexTagsId((uint)LanderexTag.SysInfoMac, 0);
            var dsw = new LanderexTagsId((uint)LanderexTag.IfDipswBst, 0);
            var mrt = new LanderexTagsId((uint)LanderexTag.MrtConnectStatus, 0);
            var tags = new List<LanderexGetData>
            {
                new LanderexGetData(sys, 0, 0, new LanderexTagSysInfoMac(sys, new byte[0], null, product, 0x01020304u, "-b", "", host, "JP")),
                new LanderexGetData(dsw, 0, 0, new LanderexTagIfDipswBst(dsw, new byte[0], dipBits, new[] { dip })),
            };
            if (group != null)
            {
                // The connect status carries hop 1 and a parent MAC ending in 9, which the test
                // reads back as HopCount and ParentMACAddr.
                tags.Add(new LanderexGetData(mrt, 0, 0, new LanderexTagMrtConnectStatus(mrt, new byte[0], 1, new byte[] { 2, 0, 0, 0, 0, 9 }, group)));
            }
            // The sender's IP is 127.0.0.last and its MAC is 02:00:00:00:00:last.
            var response = new LanderexResponseData(socket, 0x7F000000u + last, new byte[] { 2, 0, 0, 0, 0, last }, 0, 0, 0,
                (byte)LanderexDefines.Command.GetResponse, new byte[2], new LanderexGetResponse(tags));
            socket.OnReceived(socket, new LanderexReceiveEventArgs(response));
        }

        [Fact]
        public void Reply_IsDecodedIntoNodeInfo_OnlyForThisModelWithAWdsGroup()
        {
            var socket = new LanderexSocket(IntPtr.Zero);
            var dialog = new Dialog_SearchNode(null, socket, new List<NodeInfo>(), new TreeView().Nodes, new AppSettings { UseBroadcast = false });
            var answered = Get<List<NodeInfo>>(dialog, "_tmpNodeInfoList");

            // Worked case: DIP value 5 over 4 bits is binary 0101, shown as "0 1 0 1", and comes
            // out as AP mode. DIP 4 below comes out as Bridge.
            Reply(socket, 2, "AP-415AN", "ap-root", 5, "Z");
            var node = answered.Single();
            Assert.Equal("02:00:00:00:00:02", node.MACAddr.ToString());
            Assert.Equal("127.0.0.2", node.IPAddr.ToString());
            Assert.Equal("ap-root", node.HostName);
            Assert.Equal("JP", node.CountryCode);
            // The version is the four bytes of 0x01020304 joined by dots, followed by the "-b"
            // text.
            Assert.Equal("1.2.3.4-b", node.Version);
            Assert.Equal(DeviceMode.AP, node.Mode);
            Assert.Equal("0 1 0 1", node.DipSW);
            Assert.Equal(1, node.HopCount);
            Assert.Equal("02:00:00:00:00:09", node.ParentMACAddr.ToString());
            Assert.Equal("Z", node.WDSGroup);

            // A newer answer from the same MAC replaces the older one.
            Reply(socket, 2, "AP-415AN", "renamed", 4, "Z");
            // The second answer replaces the first by MAC, so the list still holds one entry.
            Assert.Equal("renamed", answered.Single().HostName);
            Assert.Equal(DeviceMode.Bridge, answered.Single().Mode);

            // Another model, or no WDS group, is not listed.
            Reply(socket, 3, "AP-999XX", "other", 1, "Z");
            Reply(socket, 4, "AP-415AN", "nogroup", 1, null);
            Reply(socket, 5, "AP-415AN", "emptygroup", 1, "");
            // Another model, a null group and an empty group are all dropped, leaving only the
            // first node.
            Assert.Single(answered);

            // A DIP value above 15 does not fit four switches.
            Reply(socket, 6, "AP-415AN", "wide", 16, "Z", dipBits: 8);
            // DIP value 16 needs more than four switches, so DipSW falls back to "-".
            Assert.Equal("-", answered.Single(n => n.HostName == "wide").DipSW);

            dialog.Close();
        }
    }
}
