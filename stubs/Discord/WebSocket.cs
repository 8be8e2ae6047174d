// Stand-in for Discord.Net's gateway client (namespace Discord.WebSocket) together with the
// Discord service, which cannot be reached from here. The bot's server is read from guild.txt in
// the folder named by the environment variable DISCORD_STANDIN_DIR, else the working directory:
// its first line is the server's name, each further line a voice channel's name.
using Discord.Audio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Discord.WebSocket
{
    public class DiscordSocketClient : IDisposable
    {
        public event Func<LogMessage, Task> Log;
        public event Func<Task> Ready;
        public event Func<Exception, Task> Disconnected;
        public event Func<Task> LoggedOut;

        public ConnectionState ConnectionState { get; private set; }
        public LoginState LoginState { get; private set; }
        public IReadOnlyCollection<SocketGuild> Guilds { get; private set; } = new SocketGuild[0];

        public async Task LoginAsync(TokenType tokenType, string token)
        {
            if (!IsBotToken(token))
            {
                await Raise(Log, h => h(new LogMessage(LogSeverity.Warning, "A supplied token was invalid.")));
                return;
            }
            LoginState = LoginState.LoggedIn;
        }

        /// <summary>
        /// Reads guild.txt at once on the calling thread and throws if the file is missing or has
        /// no non-blank line; Discord.Net's StartAsync connects to the gateway in the background
        /// instead.
        /// </summary>
        public Task StartAsync()
        {
            string dir = Environment.GetEnvironmentVariable("DISCORD_STANDIN_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Environment.CurrentDirectory;
            }
            string[] lines = File.ReadAllLines(Path.Combine(dir, "guild.txt")).Where(l => l.Trim() != "").ToArray();
            // チャンネルの id はファイルの並び順に昇順
            var channels = lines.Skip(1).Select((name, i) => new SocketVoiceChannel((ulong)(i + 1), name, dir));
            Guilds = new[] { new SocketGuild(lines[0], channels.ToArray()) };
            ConnectionState = ConnectionState.Connected;

            // ゲートウェイと同じく、Ready は接続後に別スレッドから通知する
            Task.Run(() => Raise(Ready, h => h()));
            return Task.CompletedTask;
        }

        public async Task StopAsync()
        {
            ConnectionState = ConnectionState.Disconnected;
            await Raise(Disconnected, h => h(null));
        }

        public async Task LogoutAsync()
        {
            LoginState = LoginState.LoggedOut;
            await Raise(LoggedOut, h => h());
            // サービスへの要求と同じく、完了の応答には時間がかかる
            await Task.Delay(500);
        }

        public void Dispose()
        {
            ConnectionState = ConnectionState.Disconnected;
            LoginState = LoginState.LoggedOut;
        }

        // ボットトークンの形: "<base64 の数値 id>.<...>.<...>"
        private static bool IsBotToken(string token)
        {
            string[] parts = token.Split('.');
            if (parts.Length != 3 || parts.Any(p => p == ""))
            {
                return false;
            }
            try
            {
                string id = parts[0].PadRight((parts[0].Length + 3) / 4 * 4, '=');
                return ulong.TryParse(Encoding.UTF8.GetString(Convert.FromBase64String(id)), out _);
            }
            catch (FormatException)
            {
                return false;
            }
        }

        // ハンドラの例外は呼び出し元へ投げず、警告としてログに出す
        private async Task Raise<T>(T handler, Func<T, Task> invoke) where T : class
        {
            if (handler == null)
            {
                return;
            }
            try
            {
                await invoke(handler);
            }
            catch (Exception ex)
            {
                if (Log != null)
                {
                    await Log(new LogMessage(LogSeverity.Warning, "A handler threw an exception.", ex));
                }
            }
        }
    }

    public class SocketGuild
    {
        public string Name { get; }
        public IReadOnlyCollection<SocketVoiceChannel> VoiceChannels { get; }

        /// <summary>
        /// Fixes the order to ordinal name, which Discord.Net does not promise: for the channels
        /// 雑談, ゲーム and AFK, with ids 1, 2 and 3, the list runs AFK, ゲーム, 雑談.
        /// </summary>
        public SocketGuild(string name, SocketVoiceChannel[] voiceChannels)
        {
            Name = name;
            // サービスはチャンネルを順不同で返す
            VoiceChannels = voiceChannels.OrderBy(c => c.Name, StringComparer.Ordinal).ToArray();
        }
    }

    public class SocketVoiceChannel : IVoiceChannel
    {
        private string dir;

        public ulong Id { get; }
        public string Name { get; }

        public SocketVoiceChannel(ulong id, string name, string dir)
        {
            Id = id;
            Name = name;
            this.dir = dir;
        }

        public Task<IAudioClient> ConnectAsync()
        {
            return Task.FromResult<IAudioClient>(new AudioClient(Path.Combine(dir, Name + ".pcm")));
        }

        public async Task DisconnectAsync()
        {
            // サービスからの切断と同じく、完了には時間がかかる
            await Task.Delay(100);
        }
    }
}
