/*
 * Checks the smaller rules behind the jobs one at a time: status events fire only on a change,
 * each precondition stops auto-start with its own log message, bad states or tokens are refused,
 * and speech recognition moves only between allowed states.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BouyomiDiscord.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests : WindowTest
    {
        [Fact]
        public void BouyomiStatus_IsRaisedOnlyOnAChange()
        {
            MainForm form = Ui.Start();
            int events = 0;
            form.bouyomi.EventUpdateStatus += (s, e) => events++;
            // No BouyomiChan runs before or during the sleep, so the poll sees no change; starting
            // a copy must then bring the count to one within five seconds.
            Thread.Sleep(3500); // a poll that finds the same state
            Assert.Equal(0, events);
            Process.Start(NewBouyomiChan(false));
            Ui.WaitFor(() => events == 1, 5);
        }

        [Theory]
        [InlineData("no path", "棒読みちゃんEXEファイルのパスが未指定、または不正")]
        [InlineData("running", "既に起動済")]
        [InlineData("no plugin", "連携プラグインが導入されていないため")]
        [InlineData("other size", "連携プラグインが古い可能性があります")]
        [InlineData("other version", "連携プラグインが古い可能性があります")]
        [InlineData("no bundled plugin", "連携プラグインが古い可能性があります")]
        public void AutoStart_IsStoppedByItsChecks(string setup, string message)
        {
            // "no path" leaves the path empty, "no plugin" copies BouyomiChan without the plugin,
            // and every other setup copies it with the plugin.
            string exe = setup == "no path" ? "" : NewBouyomiChan(setup != "no plugin");
            string plugin = exe + "/../Plugin_BouyomiBridge.dll";
            if (setup == "running")
            {
                Process.Start(exe);
            }
            else if (setup == "other size")
            {
                File.AppendAllText(plugin, " ");
            }
            else if (setup == "other version")
            {
                // Same size, another file version.
                byte[] bytes = File.ReadAllBytes(plugin);
                byte[] version = Encoding.Unicode.GetBytes("1.0.0.0");
                for (int i = 0; i + version.Length <= bytes.Length; i++)
                {
                    if (bytes.Skip(i).Take(version.Length).SequenceEqual(version))
                    {
                        bytes[i + version.Length - 2] = (byte)'9';
                    }
                }
                File.WriteAllBytes(plugin, bytes);
            }
            Properties.Settings.Default.BOUYOMI_RUN_ON_LOGIN = true;
            Properties.Settings.Default.BOUYOMI_EXE_PATH = exe;

            string bundled = Path.Combine("bouyomiPlugin", "Plugin_BouyomiBridge.dll");
            if (setup == "no bundled plugin")
            {
                // The bundled plugin is moved away only around start-up and moved back in the
                // finally block, even if Ui.Start throws, so later tests still find it.
                File.Move(bundled, bundled + ".away");
            }
            MainForm form;
            try
            {
                form = Ui.Start();
            }
            finally
            {
                if (setup == "no bundled plugin")
                {
                    File.Move(bundled + ".away", bundled);
                }
            }
            Assert.Contains(message, Ui.Text(form, "tbLog"));
            // A BouyomiChan process may exist only in the running case, where this test started
            // it; every other check has to keep auto-start from launching one.
            Assert.Equal(setup == "running" ? 1 : 0, Process.GetProcessesByName("BouyomiChan").Length);
        }

        [Fact]
        public void CreateSound_IsRefusedUnlessBouyomiChanRuns()
        {
            MainForm form = Ui.Start();
            // No BouyomiChan process runs, so the request must be refused with a log line and a
            // dialog captioned 棒読み連携.
            Ui.OnUi(form, () => form.bouyomi.CreateSound("テスト"));
            Assert.Contains("棒読みちゃんが起動していないため", Ui.Text(form, "tbLog"));
            Assert.Contains("棒読み連携", Ui.Captions);
        }

        [Fact]
        public void DiscordLogin_WithoutOrWithAMalformedToken_Fails()
        {
            MainForm form = Ui.Start();
            Ui.Click(form, "btnConnectServer");
            Assert.Contains("BOTトークンが指定されていません", Ui.Text(form, "tbLog"));

            // With no dots, this token fails IsBotToken, so LoginAsync only logs a warning and
            // returns. The program must still report a failed login, fall back to 切断中 and show a
            // Discord連携 dialog.
            Ui.OnUi(form, () => { Ui.Get<TextBox>(form, "tbBotToken").Text = "not-a-token"; });
            Ui.Click(form, "btnConnectServer");
            Ui.WaitFor(() => Ui.Text(form, "tbLog").Contains("ログインに失敗しました"));
            Assert.Equal("状態: 切断中", Ui.Text(form, "lblDiscordStatus"));
            Ui.WaitFor(() => Ui.Captions.Contains("Discord連携"));
        }

        [Fact]
        public void Speech_StartsAndStopsOnlyFromTheirStates_AndDropsEmptyText()
        {
            MainForm form = Ui.Start();
            var bridge = new JSCSBridge(form.speech);
            int texts = 0;
            form.speech.EventRecognizeText += (s, e) => texts++;

            // The speech manager is in DISABLE here, a state from which StartRecognize is refused
            // and the state stays unchanged.
            Ui.OnUi(form, () => bridge.StartRecognize());
            Assert.Contains("音声認識を開始できるステータスではありません", Ui.Text(form, "tbLog"));
            Assert.Equal(SpeechRecognizeManager.StatusList.DISABLE, form.speech.Status);

            // The Notify calls report the page's state: starting moves the label to 音声認識実行中, and
            // an empty recognized text raises no event.
            Ui.OnUi(form, () => bridge.NotifyStartRecognize());
            Assert.Equal("状態: 音声認識実行中", Ui.Text(form, "lblSpeechStatus"));
            Ui.OnUi(form, () => bridge.RecognizeText(""));
            Assert.Equal(0, texts);

            // After the stop notice the state is 開始待ち, a state from which StopRecognize is
            // refused.
            Ui.OnUi(form, () => bridge.NotifyStopRecognize());
            Ui.OnUi(form, () => bridge.StopRecognize());
            Assert.Contains("音声認識を停止できるステータスではありません", Ui.Text(form, "tbLog"));
            Assert.Equal("状態: 開始待ち", Ui.Text(form, "lblSpeechStatus"));
        }
    }
}
