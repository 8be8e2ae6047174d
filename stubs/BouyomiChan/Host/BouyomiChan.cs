// Stand-in for the BouyomiChan text-to-speech program, a Windows program that cannot be had here.
// Like the real host, it loads the plugins (Plugin_*.dll) in its own folder at start and keeps
// them running until the process ends; without a plugin it serves nothing. The build bundles it
// into the native executable BouyomiChan, so that Mono lists the process under that name.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace BouyomiChan
{
    /// <summary>プラグインが実装するインターフェース</summary>
    public interface IPlugin
    {
        void Begin();
    }

    static class Program
    {
        static void Main()
        {
            // The executable's own folder: a bundled host's base directory is the working directory.
            string dir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            foreach (string file in Directory.GetFiles(dir, "Plugin_*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
                {
                    if (typeof(IPlugin).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        ((IPlugin)Activator.CreateInstance(type)).Begin();
                        Console.WriteLine("[BouyomiChan] plugin started: " + type.FullName);
                    }
                }
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
