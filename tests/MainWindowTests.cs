using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DbViewer.Forms;
using Xunit;

namespace DbViewer.Tests
{
    [Collection("UI")]
    public class MainWindowTests
    {
        private static void Click(Form1 form, string itemName)
        {
            ToolStripItem item = TestUtil.Field<ToolStripItem>(form, itemName);
            item.PerformClick();
        }

        [Fact]
        public void MainWindowOpensWithTreeAndCustomToolsMenu()
        {
            // The tools list is shared, so the entry is added before the form builds its menu and
            // is removed in finally.
            var tools = DbViewer.CustomToolsForm.CustomToolsXml.Instance;
            var script = new DbViewer.CustomToolsForm.Script("Count rows", "writeln(1);");
            tools.CustomToolsEntry.Add(script);
            Form1 form = TestUtil.NewMainForm();
            try
            {
                TreeView tree = TestUtil.Field<TreeView>(form, "treeView1");
                Assert.Equal("Data Sources", tree.Nodes[0].Text);
                Assert.Equal("DBF Files", tree.Nodes[0].Nodes["DBFFilesNode"].Text);
                ToolStripMenuItem custom = TestUtil.Field<ToolStripMenuItem>(form, "CustomToolsToolStripMenuItem");
                Assert.Contains(custom.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "Count rows");
            }
            finally
            {
                tools.CustomToolsEntry.Remove(script);
                form.Dispose();
            }
        }

        [Fact]
        public void AboutOpens()
        {
            Form1 form = TestUtil.NewMainForm();
            try
            {
                var seen = TestUtil.AutoAnswer(DialogResult.OK, () => Click(form, "aboutToolStripMenuItem"));
                Assert.Contains(seen, s => s.StartsWith("About Desktop DP"));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ProcessingInfoEmailReachesTheSmtpServer()
        {
            // A minimal SMTP listener on the port App.config names for the test run.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 25250);
            listener.Start();
            string received = null;
            Thread server = new Thread(() =>
            {
                // Only one client connection is served.
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                    // The client waits for this greeting before sending commands.
                    writer.WriteLine("220 localhost");
                    StringBuilder data = new StringBuilder();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string cmd = line.ToUpperInvariant();
                        if (cmd.StartsWith("DATA"))
                        {
                            writer.WriteLine("354 go on");
                            while ((line = reader.ReadLine()) != null && line != ".") data.AppendLine(line);
                            writer.WriteLine("250 queued");
                        }
                        else if (cmd.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                        else writer.WriteLine("250 ok");
                    }
                    received = data.ToString();
                }
            });
            // A background thread does not keep the process alive if no client connects.
            server.IsBackground = true;
            server.Start();
            try
            {
                Hashtable license = new Hashtable();
                license["Name"] = "Tester";
                Hashtable env = new Hashtable();
                env["HOME"] = "/home/tester";
                Hashtable info = new Hashtable();
                info["License Information"] = license;
                info["Enviroment Variables"] = env;

                Assert.True(RenveZa.RenveZa.Tools.SendProcessingInfoEmail(info, "DesktopDP"));
                // Joining ensures received is set before it is read.
                Assert.True(server.Join(20000));
                Assert.Contains("Subject: DesktopDP processed on date", received);
                Assert.Contains("License Information:", received);
                // Entries appear as "key - value" under a "section:" heading.
                Assert.Contains("Name - Tester", received);
                Assert.Contains("Enviroment Variables:", received);
                Assert.Contains("HOME - /home/tester", received);
            }
            finally
            {
                // Frees the port for the next run.
                listener.Stop();
            }
        }
    }
}
