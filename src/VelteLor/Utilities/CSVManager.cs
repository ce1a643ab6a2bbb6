/*
 * Asks the user for a save path and writes a header line from the resources. It then writes one
 * CSV row for each list view item whose third column parses as a MAC address matching a node in
 * nodeList. Returns false when the dialog is cancelled or any exception occurs while writing, and
 * true otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VelteLor.Properties;

namespace VelteLor.Utilities
{
    class CSVManager
    {
        public static bool Write(List<NodeInfo> nodeList, List<ListViewItem> itemList)
        {
            String saveFilename;

            using (var dialog = new SaveFileDialog())
            {
                dialog.DefaultExt = ".CSV";
                // The suggested name is the current local time in yyyyMMdd_HHmmss form, and the
                // dialog adds the default .CSV extension.
                dialog.FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                dialog.Filter = Resources.Filter_CSV;
                if (dialog.ShowDialog() == DialogResult.Cancel)
                {
                    return false;
                }
                saveFilename = dialog.FileName;
            }
            try
            {
                using (var streamWriter = new StreamWriter(saveFilename, false, Encoding.UTF8))
                {
                    streamWriter.WriteLine(Resources.CSVHeader);

                    foreach (ListViewItem item in itemList)
                    {
                        MacAddress mac = null;
                        if (!MacAddress.TryParse(item.SubItems[2].Text, out mac))
                        {
                            continue;
                        }

                        // Matching goes through MacAddress.Equals, so only the first node whose
                        // MACAddr compares equal is written. An item with no matching node
                        // produces no row.
                        var nodes = nodeList.Where(list => mac.Equals(list.MACAddr));
                        if (nodes.Any())
                        {
                            var node = nodes.First();
                            // Fields are joined with bare commas and no quoting.
                            streamWriter.WriteLine(
                                node.HostName + "," +
                                node.MACAddr + "," +
                                node.IPAddr + "," +
                                node.CountryCode + "," +
                                node.DipSW + "," +
                                node.ParentMACAddr + "," +
                                node.HopCount + "," +
                                node.WDSGroup);
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;

        }
    }
}
