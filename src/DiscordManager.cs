/*
 * Drives a Discord bot through Discord.Net. It logs in with the stored token, joins a voice
 * channel on the first guild the client reports, and streams audio files into that channel as 48
 * kHz, 16-bit stereo PCM. ConnectServer and the resulting Ready event must come before ConnectVC,
 * and a voice connection must exist before SendSound, because each step uses the object the
 * previous one stored in a field. Status changes made through UpdateStatus are announced by
 * EventUpdateStatus, while the other events report server and voice-channel connects. Teardown
 * closes the stream, then the audio client, then the voice channel, then the socket client; this
 * reset runs on errors, on DisconnectServer, and from the finalizer.
 */
using Discord;
using Discord.Audio;
using Discord.WebSocket;
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BouyomiDiscord
{
    public class DiscordManager
    {
        /// <summary>
        /// TRY_CONNECT_SERVER is set when login begins, CONNECTED_SERVER on Ready or after leaving
        /// a voice channel, CONNECTED_VC after a voice connect, and DISCONNECTED on failure,
        /// disconnect or logout.
        /// </summary>
        public enum StatusList
        {
            NOT_INITIALIZED,
            TRY_CONNECT_SERVER,
            CONNECTED_SERVER,
            TRY_CONNECT_VC,
            CONNECTED_VC,
            DISCONNECTED,
        }

        // Discord の出力フォーマット
        private static readonly WaveFormat DiscordOutputFormat = new WaveFormat(/* サンプリング周波数 */48000, /* 量子化ビット数 */16, /* チャンネル数 */2);

        // メインフォームの参照
        private MainForm parent;

        // Discordクライアントオブジェクト
        private DiscordSocketClient dc;

        // ボイスチャットチャンネルオブジェクト
        private IVoiceChannel vc;

        // オーディオクライアントオブジェクト
        private IAudioClient ac;

        // Discord送信ストリームオブジェクト
        private AudioOutStream daStream;

        // ログイン失敗検知フラグ
        private bool isFailureLoginFromLog;

        /// <summary>
        /// Value carries the new StatusList.
        /// </summary>
        public event EventHandler<GenericEventArgs> EventUpdateStatus;
        /// <summary>
        /// Value is a dictionary holding "serverName" (a string) and "voiceChannels" (a
        /// SocketVoiceChannel array sorted by ascending Id).
        /// </summary>
        public event EventHandler<GenericEventArgs> EventConnectServer;
        public event EventHandler<GenericEventArgs> EventDisconnectServer;
        public event EventHandler<GenericEventArgs> EventConnectVC;
        public event EventHandler<GenericEventArgs> EventDisconnectVC;

        public StatusList Status { get; set; }

        public DiscordManager(MainForm parent)
        {
            this.parent = parent;

            this.Status = StatusList.NOT_INITIALIZED;
        }

        /// <summary>
        /// Runs the full reset from the finalizer thread, at a time the garbage collector chooses.
        /// </summary>
        ~DiscordManager()
        {
            ResetDiscordClient();
        }

        public void Initialize()
        {
            parent.Log("Discord連携", "初期化開始");

            // EXE起動時に接続する設定の場合、接続を試みる 
            if (Properties.Settings.Default.DISCORD_CONNECT_ON_LOGIN)
            {
                ConnectServer();
            }
        }

        /// <summary>
        /// async void: the caller gets control back at the first await and cannot observe
        /// completion or exceptions, so the outcome shows only through Status, events and the log.
        /// </summary>
        public async void ConnectServer()
        {
            string BotToken = Properties.Settings.Default.DISCORD_BOT_TOKEN;
            if (string.IsNullOrEmpty(BotToken))
            {
                parent.Log("Discord", "BOTトークンが指定されていません。");
                return;
            }

            parent.Log("Discord連携", "サーバへの接続を試行");
            try
            {
                UpdateStatus(StatusList.TRY_CONNECT_SERVER);
                dc = new DiscordSocketClient();

                // Log時のイベントを登録
                dc.Log += Dc_Log;

                // Reset before each login. Dc_Log sets it when the library logs an invalid-token
                // message, which is how a bad token is caught here even when LoginAsync returns
                // without throwing.
                isFailureLoginFromLog = false;
                await dc.LoginAsync(TokenType.Bot, BotToken);
                if (isFailureLoginFromLog)
                {
                    UpdateStatus(StatusList.DISCONNECTED);
                    parent.Log("Discord連携", "ログインに失敗しました。トークンの値が正しいか確認してください。",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    try
                    {
                        // Errors during disposal are ignored, since the login has already failed.
                        dc.Dispose();
                        dc = null;
                    }
                    catch (Exception) { }
                    return;
                }

                // These handlers are attached only after login has passed, so a rejected token
                // never triggers them.
                dc.Ready += Dc_Ready;
                dc.Disconnected += Dc_Disconnected;
                dc.LoggedOut += Dc_LoggedOut;

                // CONNECTED_SERVER is set later by Dc_Ready, not when this await finishes.
                await dc.StartAsync();
            }
            catch (Exception ex)
            {
                // Any exception from login or start ends in DISCONNECTED and a full reset, which
                // also clears dc.
                UpdateStatus(StatusList.DISCONNECTED);
                parent.Log("Discord連携", "Discord接続に失敗しました。トークンの値が正しいか確認してください。",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Console.WriteLine(ex.Message);
                ResetDiscordClient();
            }
        }

        // 接続完了時のイベント処理
        private Task Dc_Ready()
        {
            System.Console.WriteLine("[Discord] event: Dc_Ready");

            UpdateStatus(StatusList.CONNECTED_SERVER);

            // Uses only the first guild in the client's list; First throws if the bot belongs to
            // no guild.
            var ServerList = dc.Guilds;
            var TargetServer = ServerList.First();

            var VcList = TargetServer.VoiceChannels.ToArray();

            // id (たぶん登録された時間) で 昇順ソート
            Array.Sort(VcList, delegate (SocketVoiceChannel a, SocketVoiceChannel b)
            {
                // Sorts by ascending Id, so ids 300, 100, 200 come out as 100, 200, 300. ConnectVC
                // uses the same order, so its name lookup matches the list sent to handlers.
                return a.Id.CompareTo(b.Id);
            });

            if (EventConnectServer != null)
            {
                EventConnectServer(this, new GenericEventArgs(
                    new Dictionary<string, object>()
                    {
                        { "serverName", TargetServer.Name },
                        { "voiceChannels", VcList }
                    }));
            }

            return Task.CompletedTask;
        }

        // 切断時のイベント処理
        private Task Dc_Disconnected(Exception arg)
        {
            // Only Status and the event change here; vc, ac and the stream are left as they are.
            UpdateStatus(StatusList.DISCONNECTED);

            if (EventDisconnectServer != null)
            {
                EventDisconnectServer(this, new GenericEventArgs());
            }

            return Task.CompletedTask;
        }

        // ログアウト時のイベント処理
        private Task Dc_LoggedOut()
        {
            UpdateStatus(StatusList.DISCONNECTED);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Works as a toggle. When already in a voice channel, that connection is closed first;
        /// asking for the same name leaves the bot disconnected, and a different name moves it to
        /// that channel. dc must be set, meaning ConnectServer has succeeded.
        /// </summary>
        public async void ConnectVC(string vcName)
        {
            var ServerList = dc.Guilds;
            var TargetServer = ServerList.First();

            if (vc != null)
            {
                // The name is read before closing, because CloseDiscordVoiceChannel sets vc to
                // null.
                bool IsDifferentVC = (vc.Name != vcName);

                // 既に接続済みのVC接続をクローズする
                CloseDiscordAudioStream();
                CloseDiscordAudioClient();
                // The old voice disconnect is awaited, so it is over before the new connect starts.
                await CloseDiscordVoiceChannel();
                UpdateStatus(StatusList.CONNECTED_SERVER);

                // 別チャンネル接続への切替でない場合はここで終了
                if ( ! IsDifferentVC )
                {
                    return;
                }
            }

            // VC チャンネルオブジェクトの取得
            var VcList = TargetServer.VoiceChannels.ToArray();

            // id (たぶん登録された時間) で 昇順ソート
            Array.Sort(VcList, delegate (SocketVoiceChannel a, SocketVoiceChannel b)
            {
                return a.Id.CompareTo(b.Id);
            });

            // 要求されたVC名のチャンネルオブジェクトを検索
            foreach (var tvc in VcList)
            {
                // Names are compared exactly and case-sensitively; when names repeat, the channel
                // with the smallest Id wins because the loop stops at the first match.
                if (tvc.Name == vcName)
                {
                    vc = tvc;
                    break;
                }
            }
            // vc is null here whenever the loop found nothing, since any earlier channel was
            // cleared above.
            if (vc == null)
            {
                parent.Log("Discord連携", "不明なボイスチャットチャネルが指定されました。");
                return;
            }

            // テキスト・音声チャンネルに接続する
            try
            {
                // SendSound later uses ac to create its PCM stream.
                ac = await vc.ConnectAsync();
                UpdateStatus(StatusList.CONNECTED_VC);

                // 接続完了
                if (EventConnectVC != null)
                {
                    EventConnectVC(this, new GenericEventArgs());
                }
            }
            catch (Exception ex)
            {
                parent.Log("Discord連携", "サーバへの接続に失敗しました。: " + ex.Message);
                // A failed voice connect resets everything, including the server login, so
                // ConnectServer must be called again.
                ResetDiscordClient();
            }
        }

        // 音声送信
        public void SendSound(string wavFilePath)
        {
            // Discord送信用ストリームが未生成の場合は生成を行う
            if (daStream == null)
            {
                // AudioApplication とは
                //   "Mixed"    各言語の少数と、オーディオファイルの組み合わせ、その他：指定が無い場合はこれ
                //   "Music"    サウンドはオーケストラからソロ楽器の音楽
                //   "Voice"    話された信号（会話や歌）

                // bitrate	
                //  48000~128000 (128kbbs)
                //  48000~256000 (256kbbs)
                //  48000~384000 (384kbbs)
                daStream = ac.CreatePCMStream(AudioApplication.Voice, 128 * 1024, 200, 30);
            }

            // The stream is created once from ac and reused across calls; it is dropped after a
            // failed write or a close, and the next call then creates a new one.
            try
            {
                WriteAudioStream(daStream, wavFilePath);
                daStream.FlushAsync();
                daStream.Flush();
            }
            catch (Exception ex)
            {
                parent.Log("Discord連携", "音声の送信に失敗しました。: " + ex.Message);
                if (daStream != null)
                {
                    try { daStream.Close(); }
                    catch (Exception) { }
                    try { daStream.Dispose(); }
                    catch (Exception) { }
                    daStream = null;
                }
            }
        }

        // Discord送信ストリームへの出力
        private void WriteAudioStream(AudioOutStream ao, string wavFilePath)
        {
            // AudioFileReader decodes the file to float samples and the resampler converts them to
            // DiscordOutputFormat, so files of any sample rate or channel count work as long as
            // they can be opened.
            using (var WavReader = new AudioFileReader(wavFilePath))
            {
                using (var Resampler = new MediaFoundationResampler(WavReader, DiscordOutputFormat))
                {
                    Resampler.ResamplerQuality = 60; // best
                    // 48000 Hz × 2 bytes × 2 channels gives 192000 bytes per second, and dividing
                    // by 50 gives 3840 bytes.
                    int bufferBytes = DiscordOutputFormat.AverageBytesPerSecond / 50; // = 20ms
                    byte[] buffer = new byte[bufferBytes];

                    int readByte = 0;
                    while ((readByte = Resampler.Read(buffer, 0, bufferBytes)) > 0)
                    {
                        // A short final read is padded with zeros to a full frame. For example, if
                        // 1000 bytes are read, bytes 1000–3839 are zeroed and all 3840 bytes are
                        // still written.
                        if (readByte < bufferBytes)
                        {
                            for (int i = readByte; i < bufferBytes; i++)
                            {
                                buffer[i] = 0;
                            }
                        }
                        ao.Write(buffer, 0, buffer.Length);
                    }
                }
            }
        }

        // DiscordのVCチャンネルの現在接続を取得する
        public string GetCurrentVCName()
        {
            // Empty string when no voice channel is held.
            var ret = "";
            if (vc != null)
            {
                ret = vc.Name;
            }

            return ret;
        }

        // サーバから切断する
        public void DisconnectServer()
        {
            // Status is not set here.
            ResetDiscordClient();
        }

        // Discord関連のオブジェクト強制リセット
        private void ResetDiscordClient()
        {
            // The stream and audio-client fields are cleared at once. vc is cleared only after its
            // disconnect finishes, which this method does not wait for before closing the socket
            // client.
            CloseDiscordAudioStream();
            CloseDiscordAudioClient();
            // The reset does not wait for the voice disconnect.
            _ = CloseDiscordVoiceChannel();
            CloseDiscordSocketClient();
        }

        private void CloseDiscordAudioStream()
        {
            if (daStream == null)
            {
                return;
            }
            try { daStream.Close(); }
            catch (Exception e) { System.Console.Write(e.Message); }
            try { daStream.Dispose(); }
            catch (Exception e) { System.Console.Write(e.Message); }
            daStream = null;
        }

        private async void CloseDiscordAudioClient()
        {
            // Only drops the reference; the audio client itself is not closed or disposed here.
            ac = null;
        }

        /// <summary>
        /// Errors from DisconnectAsync are printed, and vc is cleared either way.
        /// </summary>
        private async Task CloseDiscordVoiceChannel()
        {
            if (vc == null)
            {
                return;
            }
            try { await vc.DisconnectAsync(); }
            catch (Exception e) { System.Console.WriteLine(e.Message); }
            vc = null;
        }

        /// <summary>
        /// Stops the client, waits for Disconnected, logs out, waits for LoggedOut, then disposes.
        /// Each step catches its own exception so the later steps still run.
        /// </summary>
        private async void CloseDiscordSocketClient()
        {
            // The client is taken out of the field at once, so a client created by a reconnect
            // meanwhile is not closed here.
            DiscordSocketClient client = dc;
            dc = null;
            if (client == null)
            {
                return;
            }

            try { await client.StopAsync(); }
            catch (Exception e) { System.Console.WriteLine(e.Message); }

            int count = 0;
            // Waits at most about 500 × 10 ms = 5 seconds for the disconnect.
            while (true)
            {
                count++;
                if (count > 500)
                {
                    break;
                }
                if (client.ConnectionState == ConnectionState.Disconnected)
                {
                    break;
                }
                await Task.Delay(10);
            }

            // The counter restarts, giving the logout wait its own limit of 500 polls.
            count = 0;
            try { await client.LogoutAsync(); }
            catch (Exception e) { System.Console.WriteLine(e.Message); }

            while (true)
            {
                count++;
                if (count > 500)
                {
                    break;
                }
                if (client.LoginState == LoginState.LoggedOut)
                {
                    break;
                }
                await Task.Delay(10);
            }

            try { client.Dispose(); }
            catch (Exception e) { System.Console.WriteLine(e.Message); }
        }

        // LOGのイベント処理
        private Task Dc_Log(LogMessage message)
        {
            // The as-cast gives null when there is no exception or it is another type, which sends
            // the message to the general branch.
            var ex = message.Exception as Discord.Commands.CommandException;
            if (ex != null)
            {
                System.Console.WriteLine($"[DLOG::Command/{message.Severity}] {ex.Command.Aliases.First()}"
                     + $" failed to execute in {ex.Context.Channel}.");
                System.Console.WriteLine(ex);
            }
            else
            {
                System.Console.WriteLine($"[DLOG::General/{message.Severity}] {message}");

                // ConnectServer relies on this case-sensitive substring match to detect a rejected
                // token.
                if (message.Message != null && message.Message.Contains("A supplied token was invalid."))
                {
                    isFailureLoginFromLog = true;
                }
            }

            return Task.CompletedTask;
        }

        // 状態の更新
        private void UpdateStatus(StatusList stat)
        {
            // Raises EventUpdateStatus even when the new value equals the old one.
            this.Status = stat;

            // 状態変更イベントを発行
            if (EventUpdateStatus != null)
            {
                EventUpdateStatus(this, new GenericEventArgs() { Value = this.Status });
            }
        }

        // 状態を文字で返す
        public string GetStatusText()
        {
            // NOT_INITIALIZED, and any value not checked below, shows the preparing text.
            string ret = "準備中";
            if (StatusList.TRY_CONNECT_SERVER == Status)
            {
                ret = "サーバ接続中";
            }
            else if (StatusList.CONNECTED_SERVER == Status)
            {
                ret = "サーバ接続済";
            }
            else if (StatusList.TRY_CONNECT_VC == Status)
            {
                ret = "VC接続中";
            }
            else if (StatusList.CONNECTED_VC == Status)
            {
                ret = "VC接続済";
            }
            else if (StatusList.DISCONNECTED == Status)
            {
                ret = "切断中";
            }

            return ret;
        }
    }
}
