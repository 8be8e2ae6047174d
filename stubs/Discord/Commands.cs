// Stand-in for Discord.Net's command exception (namespace Discord.Commands), which
// DiscordManager's log handler reads; the stand-in client never raises it.
using System;
using System.Collections.Generic;

namespace Discord.Commands
{
    public class CommandInfo
    {
        public IReadOnlyList<string> Aliases { get; set; }
    }

    public interface ICommandContext
    {
        object Channel { get; }
    }

    public class CommandException : Exception
    {
        public CommandInfo Command { get; set; }
        public ICommandContext Context { get; set; }
    }
}
