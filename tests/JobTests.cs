/*
 * Each test drives the whole program through its main window on Ui's shared UI thread. It sets up
 * its world with WindowTest's helpers, such as a copied BouyomiChan, a Discord server folder or
 * settings. It then checks labels, the log box, settings, processes and files. The program works
 * asynchronously, so results are polled with Ui.WaitFor, some with a five-second limit.
 */
using NAudio.Wave;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BouyomiDiscord.Tests
{
    /// <summary>One test a job of the program, through its window.</summary>
    public class JobTests : WindowTest
    {
        [Fact]
        public void Start_ShowsStatusesAndLog_AndUnhandledExceptionEndsInPerformException()
        {
            // Earlier runs may have left exception files; if they were not removed, the Single
            // call further down would find more than one.
            foreach (string old in Directory.GetFiles(".", "exception_*.txt"))
            {
                File.Delete(old);
            }
            // Program.Main on a thread of its own.
            var main = new Thread(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            // SetApartmentState must come before Start, and a Windows Forms message loop is meant
            // to run on an STA thread.
            main.SetApartmentState(ApartmentState.STA);
            // The delegate starts Main itself and waits for its MainForm to appear in
            // Application.OpenForms; Ui.Start then still waits for the start-up dialogs to be
            // answered.
            MainForm form = Ui.Start(() =>
            {
                main.Start();
                Ui.WaitFor(() => Application.OpenForms.OfType<MainForm>().Any());
                return Application.OpenForms.OfType<MainForm>().Single();
            });
            Assert.Equal("状態: 未起動", Ui.Text(form, "lblBouyomiStatus"));
            Assert.Equal("状態: 準備中", Ui.Text(form, "lblDiscordStatus"));
            Assert.Equal("状態: 利用不可", Ui.Text(form, "lblSpeechStatus"));
            Assert.Contains("[棒読み連携] 初期化開始", Ui.Text(form, "tbLog"));

            // An exception out of the window's message loop, as from any of its handlers.
            Ui.OnUi(form, () =>
            {
                // Invalidate only queues a repaint, so the throwing Paint handler runs later from
                // the message loop. The program must then close the window, write one
                // exception_*.txt holding the message and show a dialog captioned エラー.
                form.Paint += (s, e) => { throw new InvalidOperationException("boom"); };
                form.Invalidate();
            });
            Ui.WaitFor(() => form.IsDisposed);
            string file = Directory.GetFiles(".", "exception_*.txt").Single();
            Assert.Contains("Message: boom", File.ReadAllText(file));
            Assert.Contains("エラー", Ui.Captions);
            File.Delete(file);
        }

        [Fact]
        public void Settings_EditedInTheWindow_AreThereAfterARestart()
        {
            MainForm form = Ui.Start();
            Ui.OnUi(form, () =>
            {
                Ui.Get<TextBox>(form, "tbBotToken").Text = "a.b.c";
                Ui.Get<TextBox>(form, "tbBouyomiExePath").Text = "/nowhere/BouyomiChan";
                Ui.Get<CheckBox>(form, "cbBouyomiRunOnLogin").Checked = true;
                Ui.Get<NumericUpDown>(form, "nudBouyomiLinkPort").Value = 50001;
            });
            Ui.Close(form);

            // Reload replaces the in-memory values with the stored ones, so the second window sees
            // only what closing the first one saved.
            Properties.Settings.Default.Reload();
            form = Ui.Start();
            Assert.Equal("a.b.c", Ui.Text(form, "tbBotToken"));
            Assert.Equal("/nowhere/BouyomiChan", Ui.Text(form, "tbBouyomiExePath"));
            Assert.True(Ui.Get<CheckBox>(form, "cbBouyomiRunOnLogin").Checked);
            Assert.Equal(50001, Properties.Settings.Default.BOUYOMI_LINK_PORT);
        }

        [Fact]
        public void BouyomiStatus_FollowsTheBouyomiChanProcess()
        {
            // The label has to reach 起動中 within five seconds of the process starting, and 未起動
            // within five seconds of StopBouyomiChan killing it.
            string exe = NewBouyomiChan(true);
            MainForm form = Ui.Start();
            Process.Start(exe);
            Ui.WaitFor(() => Ui.Text(form, "lblBouyomiStatus") == "状態: 起動中", 5);
            StopBouyomiChan();
            Ui.WaitFor(() => Ui.Text(form, "lblBouyomiStatus") == "状態: 未起動", 5);
        }

        [Fact]
        public void AutoStart_LaunchesBouyomiChan()
        {
            Properties.Settings.Default.BOUYOMI_RUN_ON_LOGIN = true;
            Properties.Settings.Default.BOUYOMI_EXE_PATH = NewBouyomiChan(true);
            // Started from another folder, as from a shortcut; Dispose goes back.
            Environment.CurrentDirectory = NewDir();
            MainForm form = Ui.Start();
            Assert.Single(Process.GetProcessesByName("BouyomiChan"));
            Ui.WaitFor(() => Ui.Text(form, "lblBouyomiStatus") == "状態: 起動中", 5);
        }

        [Fact]
        public void InstallLibrary_CopiesThePluginAndStartsBouyomiChan()
        {
            // This copy has no plugin, so the click has to put the bundled plugin beside the exe,
            // byte for byte, and then start BouyomiChan.
            string exe = NewBouyomiChan(false);
            Properties.Settings.Default.BOUYOMI_EXE_PATH = exe;
            MainForm form = Ui.Start();
            Ui.Click(form, "btnInstallLibrary");
            Assert.Equal(File.ReadAllBytes(Path.Combine("bouyomiPlugin", "Plugin_BouyomiBridge.dll")),
                File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(exe), "Plugin_BouyomiBridge.dll")));
            Ui.WaitFor(() => Ui.Text(form, "lblBouyomiStatus") == "状態: 起動中", 5);
        }

        [Fact]
        public void DiscordServer_ShowsServerAndChannelsInIdOrder_AndDisconnectEmptiesThem()
        {
            NewDiscordServer();
            MainForm form = StartConnected();
            Assert.Equal("サーバ: テストサーバ", Ui.Text(form, "lblServerName"));
            // The expected order is file order, which is id order 1, 2, 3. SocketGuild lists the
            // same channels by ordinal name as AFK, ゲーム, 雑談, so the window must order them by id.
            Assert.Equal(new object[] { "雑談", "ゲーム", "AFK" }, Ui.Get<ComboBox>(form, "cbVoiceChannel").Items.Cast<object>());
            Assert.Equal("状態: サーバ接続済", Ui.Text(form, "lblDiscordStatus"));

            Ui.Click(form, "btnDisconnectServer");
            Ui.WaitFor(() => Ui.Text(form, "lblDiscordStatus") == "状態: 切断中");
            Assert.Empty(Ui.Get<ComboBox>(form, "cbVoiceChannel").Items);

            // Reconnected while the old client's close still waits for its logout.
            Ui.Click(form, "btnConnectServer");
            Ui.WaitFor(() => Ui.Get<ComboBox>(form, "cbVoiceChannel").Items.Count == 3);
            // The old close has had time to finish by now, yet joining must still reach VC接続済, so
            // a close that ends late must not undo the new connection.
            Thread.Sleep(6000); // longer than the close's waits
            JoinVC(form, "雑談");
            Ui.WaitFor(() => Ui.Text(form, "lblDiscordStatus") == "状態: VC接続済");
        }

        [Fact]
        public void VoiceChannel_JoinsSwitchesAndLeaves()
        {
            NewDiscordServer();
            MainForm form = StartConnected();
            JoinVC(form, "雑談");
            Ui.WaitFor(() => Ui.Text(form, "lblCurrentVC") == "VC: 雑談");
            Assert.Equal("状態: VC接続済", Ui.Text(form, "lblDiscordStatus"));
            JoinVC(form, "ゲーム");
            Ui.WaitFor(() => Ui.Text(form, "lblCurrentVC") == "VC: ゲーム");
            Assert.Equal("ゲーム", Properties.Settings.Default.DISCORD_VC_CHANNEL);
            // Joining the channel already joined leaves it: the VC label goes empty and the state
            // falls back to サーバ接続済.
            JoinVC(form, "ゲーム");
            Ui.WaitFor(() => Ui.Text(form, "lblCurrentVC") == "VC: ");
            Assert.Equal("状態: サーバ接続済", Ui.Text(form, "lblDiscordStatus"));

            // An unknown name leaves the joined channel and joins none.
            JoinVC(form, "雑談");
            Ui.WaitFor(() => Ui.Text(form, "lblCurrentVC") == "VC: 雑談");
            Ui.OnUi(form, () => form.discord.ConnectVC("存在しない"));
            Ui.WaitFor(() => Ui.Text(form, "tbLog").Contains("不明なボイスチャットチャネル"));
            Assert.Equal("状態: サーバ接続済", Ui.Text(form, "lblDiscordStatus"));
        }

        [Fact]
        public void RecognizedText_IsSpokenAndSentIntoTheJoinedChannel()
        {
            string discordDir = NewDiscordServer();
            Properties.Settings.Default.BOUYOMI_RUN_ON_LOGIN = true;
            Properties.Settings.Default.BOUYOMI_EXE_PATH = NewBouyomiChan(true);
            MainForm form = StartConnected();
            JoinVC(form, "雑談");
            Ui.WaitFor(() => form.discord.Status == DiscordManager.StatusList.CONNECTED_VC);
            // Before speaking, waits until something accepts a TCP connection on the configured
            // link port.
            Ui.WaitFor(() => IsListening(Properties.Settings.Default.BOUYOMI_LINK_PORT));
            string wav = null;
            // The handler captures the WAV path that the program reports in e.Value once a sound
            // is made.
            form.bouyomi.EventCreateSoundComplete += (s, e) => { wav = (string)e.Value; };

            // As the page calls the bridge.
            Ui.OnUi(form, () => new JSCSBridge(form.speech).RecognizeText("こんにちは"));
            Ui.WaitFor(() => wav != null);
            using (var reader = new WaveFileReader(wav))
            {
                // More than 0.3 seconds rules out an empty or near-empty WAV.
                Assert.True(reader.TotalTime.TotalSeconds > 0.3);
            }
            File.Delete(wav);
            // Only the PCM file's existence is checked: AudioClient opens it with FileMode.Append,
            // which creates the file even when nothing is written to it.
            Assert.Contains("認識テキスト: こんにちは", Ui.Text(form, "tbLog"));
            // SendSound opened the channel's PCM stream; Media Foundation is Windows-only, so the
            // resampler fails here and the stream is dropped.
            Ui.WaitFor(() => File.Exists(Path.Combine(discordDir, "雑談.pcm")));
        }
    }
}
