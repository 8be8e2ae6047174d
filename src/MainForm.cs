/*
 * Builds the main window, creates the Bouyomi, Discord and speech managers, and chains them
 * together. Recognized text goes to bouyomi.CreateSound, and each finished sound file's name goes
 * to discord.SendSound, but only while Discord is in a voice channel. Handlers that touch controls
 * go through RunOnUIThread, so they also work when raised off the UI thread. Bound settings and
 * the chosen voice channel live in Properties.Settings.Default and are saved on close.
 */
using Discord.WebSocket;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BouyomiDiscord
{
    /// <summary>
    /// メイン画面。各連携マネージャーを生成して設定・状態・ログを表示し、
    /// 音声認識 → サウンドファイル生成 → Discord 送信 の連携をつなぐ。
    /// </summary>
    public partial class MainForm : Form
    {
        // 棒読み連携
        internal BouyomiManager bouyomi;
        // Discord連携
        internal DiscordManager discord;
        // 音声認識
        internal SpeechRecognizeManager speech;

        // 音声送信を 1 件ずつ行うためのロック
        private readonly object sendLock = new object();

        public MainForm()
        {
            InitializeComponent();

            // Each manager gets the form itself; none is initialized here, only in MainForm_Shown,
            // once the window exists.
            bouyomi = new BouyomiManager(this);
            discord = new DiscordManager(this);
            speech = new SpeechRecognizeManager(this);

            // Mono では WebView2 コントロールが描画時に user32.dll を呼び出して落ちるため、表示しない
            if (Type.GetType("Mono.Runtime") != null)
            {
                wv.Visible = false;
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Handlers are attached before any Initialize call so that status events raised during
            // initialization already reach the labels.
            bouyomi.EventUpdateStatus += Bouyomi_EventUpdateStatus;
            bouyomi.EventCreateSoundComplete += Bouyomi_EventCreateSoundComplete;
            discord.EventUpdateStatus += Discord_EventUpdateStatus;
            discord.EventConnectServer += Discord_EventConnectServer;
            discord.EventDisconnectServer += Discord_EventDisconnectServer;
            speech.EventUpdateStatus += Speech_EventUpdateStatus;
            speech.EventRecognizeText += Speech_EventRecognizeText;

            bouyomi.Initialize();
            discord.Initialize();
            speech.Initialize();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disconnects from Discord first, then saves settings, which by now hold the bound
            // control values and any voice channel chosen in btnConnectVC_Click.
            discord.DisconnectServer();
            Properties.Settings.Default.Save();
        }

        /// <summary>ログ出力 (どのスレッドからでも呼び出し可)</summary>
        public void Log(string category, string message)
        {
            RunOnUIThread(() =>
            {
                // Each entry is one line: for example, category Discord and message connected at
                // 9:05:03 give 09:05:03 [Discord] connected.
                tbLog.AppendText(DateTime.Now.ToString("HH:mm:ss") + " [" + category + "] " + message + Environment.NewLine);
            });
        }

        /// <summary>ログ出力とメッセージボックス表示</summary>
        public void Log(string category, string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Log(category, message);
            // From a worker thread both the log line and the dialog are queued, log line first,
            // and the caller returns at once.
            RunOnUIThread(() => { MessageBox.Show(this, message, category, buttons, icon); });
        }

        // UIスレッドでの実行
        private void RunOnUIThread(MethodInvoker action)
        {
            // Off the UI thread the action is queued with BeginInvoke and this method returns
            // without waiting; on the UI thread it runs immediately.
            if (InvokeRequired)
            {
                BeginInvoke(action);
                return;
            }
            action();
        }

        private void Bouyomi_EventUpdateStatus(object sender, GenericEventArgs e)
        {
            RunOnUIThread(() => { lblBouyomiStatus.Text = "状態: " + bouyomi.GetStatusText(); });
        }

        private void Discord_EventUpdateStatus(object sender, GenericEventArgs e)
        {
            RunOnUIThread(() =>
            {
                lblDiscordStatus.Text = "状態: " + discord.GetStatusText();
                lblCurrentVC.Text = "VC: " + discord.GetCurrentVCName();
            });
        }

        private void Speech_EventUpdateStatus(object sender, GenericEventArgs e)
        {
            RunOnUIThread(() => { lblSpeechStatus.Text = "状態: " + speech.GetStatusText(); });
        }

        // サーバ接続完了: サーバ名とボイスチャンネル一覧の表示
        private void Discord_EventConnectServer(object sender, GenericEventArgs e)
        {
            // The value must be a dictionary with a string under serverName and a
            // SocketVoiceChannel array under voiceChannels; it is cast here, on the raising
            // thread.
            var info = (Dictionary<string, object>)e.Value;
            RunOnUIThread(() =>
            {
                lblServerName.Text = "サーバ: " + (string)info["serverName"];
                cbVoiceChannel.Items.Clear();
                foreach (SocketVoiceChannel channel in (SocketVoiceChannel[])info["voiceChannels"])
                {
                    cbVoiceChannel.Items.Add(channel.Name);
                }
                // Reselects the channel last saved by btnConnectVC_Click; if that name is not in
                // the new list, nothing is selected, since the list was just cleared.
                cbVoiceChannel.SelectedItem = Properties.Settings.Default.DISCORD_VC_CHANNEL;
            });
        }

        private void Discord_EventDisconnectServer(object sender, GenericEventArgs e)
        {
            RunOnUIThread(() =>
            {
                lblServerName.Text = "サーバ: ";
                // Clearing the items also clears the selection, so btnConnectVC_Click returns
                // early until the next server connection.
                cbVoiceChannel.Items.Clear();
            });
        }

        // 音声認識 → サウンドファイル生成
        private void Speech_EventRecognizeText(object sender, GenericEventArgs e)
        {
            bouyomi.CreateSound((string)e.Value);
        }

        // サウンドファイル生成完了 → VC へ送信 (書き込み中は待たされるため UI スレッド外で行う)
        private void Bouyomi_EventCreateSoundComplete(object sender, GenericEventArgs e)
        {
            // The status is checked when the file is ready, so files made while not in a voice
            // channel are dropped rather than queued.
            if (DiscordManager.StatusList.CONNECTED_VC != discord.Status)
            {
                return;
            }
            string fileName = (string)e.Value;
            // Sending runs on a pool thread so this handler returns at once; the lock lets only
            // one SendSound run at a time.
            Task.Run(() =>
            {
                lock (sendLock)
                {
                    discord.SendSound(fileName);
                }
            });
        }

        private void btnConnectServer_Click(object sender, EventArgs e)
        {
            discord.ConnectServer();
        }

        private void btnDisconnectServer_Click(object sender, EventArgs e)
        {
            discord.DisconnectServer();
        }

        // 選択したVCへの接続 (接続中のVCを選んだ場合は切断)
        private void btnConnectVC_Click(object sender, EventArgs e)
        {
            if (cbVoiceChannel.SelectedItem == null)
            {
                return;
            }
            string vcName = (string)cbVoiceChannel.SelectedItem;
            Properties.Settings.Default.DISCORD_VC_CHANNEL = vcName;
            discord.ConnectVC(vcName);
        }

        private void btnBrowseBouyomiExe_Click(object sender, EventArgs e)
        {
            // Cancelling leaves the path as it was; setting Text updates BOUYOMI_EXE_PATH through
            // the designer binding.
            if (DialogResult.OK == ofdBouyomiExe.ShowDialog(this))
            {
                tbBouyomiExePath.Text = ofdBouyomiExe.FileName;
            }
        }

        private void btnInstallLibrary_Click(object sender, EventArgs e)
        {
            bouyomi.InstallLibrary();
        }

        private void btnStartRecognize_Click(object sender, EventArgs e)
        {
            speech.StartRecognize();
        }

        private void btnStopRecognize_Click(object sender, EventArgs e)
        {
            speech.StopRecognize();
        }
    }
}
