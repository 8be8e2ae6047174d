// Stand-in for the core types of the Discord.Net library (namespace Discord): only the members
// that DiscordManager uses.
using Discord.Audio;
using System;
using System.Threading.Tasks;

namespace Discord
{
    public enum TokenType
    {
        Bot,
    }

    public enum LogSeverity
    {
        Critical,
        Error,
        Warning,
        Info,
        Verbose,
        Debug,
    }

    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
    }

    public enum LoginState
    {
        LoggedOut,
        LoggingIn,
        LoggedIn,
        LoggingOut,
    }

    public struct LogMessage
    {
        public LogSeverity Severity { get; }
        public string Message { get; }
        public Exception Exception { get; }

        public LogMessage(LogSeverity severity, string message, Exception exception = null)
        {
            Severity = severity;
            Message = message;
            Exception = exception;
        }

        /// <summary>
        /// Gives only the message and the exception; Discord.Net's LogMessage.ToString puts a
        /// timestamp and the source first.
        /// </summary>
        public override string ToString()
        {
            return Message + (Exception != null ? " " + Exception : "");
        }
    }

    public interface IVoiceChannel
    {
        string Name { get; }
        Task<IAudioClient> ConnectAsync();
        Task DisconnectAsync();
    }
}
