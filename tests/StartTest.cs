/*
 * Starts the program the way a user would and checks what a first and a later start leave behind.
 * The first test deletes all saved state. It then checks the version in the title and in the
 * article, the enabled commands, and the created folders and database file. A second Run then
 * reuses that database. The other test launches the built program as its own process with no
 * working network and expects it to keep running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FullRead.Tests
{
    public class StartTest
    {
        [Fact]
        public void FirstStartGetsReadyAndSecondStartReadsTheDatabase()
        {
            Ui.Run(form =>
            {
                // Application.ProductVersion names the calling assembly where the test host has no entry one.
                string version = typeof(MainForm).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
                // The version must be only digits and dots, so it can be matched verbatim in the
                // title and the text.
                Assert.Matches("^[0-9.]+$", version);
                Assert.Contains("Easy全文朗读" + version + "版", form.Text);
                // The article text fills in after the ready state, so this polls, and it shows the
                // text on failure.
                Assert.True(Ui.WaitFor(() => form.txtarticle.Text.Contains(version)), form.txtarticle.Text);
                Assert.True(Ui.Get<Control>(form, "btnplay").Enabled);
                foreach (string item in new[] { "menuopen", "menusave", "menuexport" })
                {
                    Assert.True(Ui.Get<ToolStripItem>(form, item).Enabled, item);
                }
                Assert.True(Directory.Exists(Path.Combine(Application.StartupPath, "mp3")));
                Assert.True(Directory.Exists(Path.Combine(Application.StartupPath, "img")));
                Assert.True(File.Exists(DataBaseHelper.DataBase.dbfile));
            });
            // With firstStart false nothing is deleted, and the file from the first run must still
            // be there.
            Ui.Run(form => Assert.True(File.Exists(DataBaseHelper.DataBase.dbfile)), false);
        }

        [Fact]
        public void StartWithoutTheNetworkKeepsRunning()
        {
            // A proxy port that nothing listens on: every request of the program fails.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port. Stopping right away leaves it closed, so
            // connections are refused.
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FullRead.exe");
            // The path is quoted for spaces, and stderr is redirected so a crash's output appears
            // in the failure message.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(exe) };
            info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + port;
            using (Process program = Process.Start(info))
            {
                // Exiting within ten seconds counts as a crash. A program still running is killed
                // and passes.
                bool ended = program.WaitForExit(10000);
                if (!ended) program.Kill();
                Assert.False(ended, program.StandardError.ReadToEnd());
            }
        }
    }
}
