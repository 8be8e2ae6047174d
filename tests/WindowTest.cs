/*
 * The static helpers make temp folders that are recorded for deletion, copies of BouyomiChan, and
 * a Discord server folder with its token. They also connect or join through the window's buttons,
 * and IsListening probes a TCP port.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;

namespace BouyomiDiscord.Tests
{
    /// <summary>
    /// A test of the window: each starts from the default settings and ends with its windows closed,
    /// the BouyomiChan stand-in stopped and its folders deleted.
    /// </summary>
    public abstract class WindowTest : IDisposable
    {
        /// <summary>
        /// The list is static and shared by all tests, which holds up because test parallelization
        /// is off for the assembly; Dispose empties it.
        /// </summary>
        static readonly List<string> dirs = new List<string>();

        /// <summary>
        /// It has three non-empty dot-separated parts with a numeric first part, so the client's
        /// IsBotToken accepts it.
        /// </summary>
        public const string ValidToken = "MTIzNDU2Nzg5.abc.def"; // base64 of "123456789"

        protected WindowTest()
        {
            foreach (SettingsProperty setting in Properties.Settings.Default.Properties)
            {
                // DefaultValue holds the default as the settings declare it, so ChangeType turns
                // it into the property's type; nothing is saved.
                Properties.Settings.Default[setting.Name] = Convert.ChangeType(setting.DefaultValue, setting.PropertyType);
            }
        }

        public void Dispose()
        {
            // ToArray comes first because closing a form removes it from OpenForms while the loop
            // runs.
            foreach (MainForm form in Application.OpenForms.OfType<MainForm>().ToArray())
            {
                Ui.Close(form);
            }
            StopBouyomiChan();
            // Relative paths such as bouyomiPlugin and BouyomiChan resolve against this folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string dir in dirs)
            {
                Directory.Delete(dir, true);
            }
            dirs.Clear();
        }

        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "BouyomiDiscordTest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            dirs.Add(dir);
            return dir;
        }

        /// <summary>The BouyomiChan stand-in copied into an install folder of its own.</summary>
        public static string NewBouyomiChan(bool withPlugin)
        {
            string dir = NewDir();
            File.Copy(Path.Combine("BouyomiChan", "BouyomiChan"), Path.Combine(dir, "BouyomiChan"));
            if (withPlugin)
            {
                File.Copy(Path.Combine("bouyomiPlugin", "Plugin_BouyomiBridge.dll"), Path.Combine(dir, "Plugin_BouyomiBridge.dll"));
            }
            return Path.Combine(dir, "BouyomiChan");
        }

        public static void StopBouyomiChan()
        {
            foreach (Process process in Process.GetProcessesByName("BouyomiChan"))
            {
                // WaitForExit makes sure the process is gone before the next test counts processes
                // by name.
                process.Kill();
                process.WaitForExit();
            }
        }

        /// <summary>A Discord stand-in server with three voice channels, ids in file order.</summary>
        public static string NewDiscordServer()
        {
            string dir = NewDir();
            // Ids follow this order: 雑談 1, ゲーム 2, AFK 3.
            File.WriteAllLines(Path.Combine(dir, "guild.txt"), new[] { "テストサーバ", "雑談", "ゲーム", "AFK" });
            // The variable applies to the whole process, and StartAsync reads it to find
            // guild.txt.
            Environment.SetEnvironmentVariable("DISCORD_STANDIN_DIR", dir);
            Properties.Settings.Default.DISCORD_BOT_TOKEN = ValidToken;
            return dir;
        }

        public static MainForm StartConnected()
        {
            MainForm form = Ui.Start();
            Ui.Click(form, "btnConnectServer");
            Ui.WaitFor(() => Ui.Get<ComboBox>(form, "cbVoiceChannel").Items.Count == 3);
            return form;
        }

        public static void JoinVC(MainForm form, string name)
        {
            Ui.OnUi(form, () => { Ui.Get<ComboBox>(form, "cbVoiceChannel").SelectedItem = name; });
            Ui.Click(form, "btnConnectVC");
        }

        public static bool IsListening(int port)
        {
            try
            {
                // A completed connection means something listens on the port; a refused one throws
                // SocketException.
                using (new TcpClient("localhost", port)) { return true; }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
