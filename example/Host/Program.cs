/*
 * The start: a console program that does the engine's part and no more. It points the settings at
 * this machine, registers the scene builders and prefabs, loads the Login scene and runs the
 * player loop at real speed, printing Debug.Log lines. Typed commands (one a line):
 *   show [path]      the active texts, input fields, toggles and scroll positions under a path (all when
 *                    omitted, with OnGUI's texts); for the object the path names its transform and state
 *   click NAME[#N]   clicks the active button or toggle whose path ends in NAME (the N-th of them),
 *                    else the OnGUI button of that text
 *   hold NAME SECONDS   holds the pointer down on a control (a scroll arrow) for that long
 *   type NAME TEXT   fills the active input field whose path ends in NAME, then ends the edit
 *   key KEY          presses a key (UnityEngine.KeyCode name) for one frame
 *   wait SECONDS     lets the game run before the next command
 *   quit
 * Options: --ip 127.0.0.1 --port 20000 --http 20080 --assets <repo>/assets
 *          --nonetwork 40,47,49,50   the games whose scene is set to the NoNetwork mode
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = Settings.Parse(args);
            var commands = new BlockingCollection<string>();
            var input = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.CompleteAdding();
            }) { IsBackground = true };
            input.Start();

            Scenes.Start(settings);
            var screen = new Screen();
            var clock = Stopwatch.StartNew();
            double last = 0, resumeAt = 0;
            const double frame = 1.0 / 30;
            while (!Engine.QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                Engine.Frame((float)Math.Min(now - last, 0.1));
                last = now;
                if (now >= resumeAt)
                {
                    screen.Release();
                    string cmd;
                    if (commands.TryTake(out cmd))
                    {
                        double wait = screen.Run(cmd);
                        if (wait < 0) break;
                        resumeAt = now + wait;
                    }
                    else if (commands.IsCompleted) break;
                }
                double sleep = frame - (clock.Elapsed.TotalSeconds - now);
                if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
            }
            return 0;
        }
    }

    /// <summary>Where the program finds its server and data (this machine by default).</summary>
    public sealed class Settings
    {
        public string Ip = "127.0.0.1";
        public string Port = "20000";
        public int HttpPort = 20080;
        public string Assets = FindAssets();
        /// <summary>Game numbers whose scene runs in the inspector's NoNetwork mode.</summary>
        public string NoNetwork = "";

        public static Settings Parse(string[] args)
        {
            var s = new Settings();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--ip": s.Ip = args[i + 1]; break;
                    case "--port": s.Port = args[i + 1]; break;
                    case "--http": s.HttpPort = int.Parse(args[i + 1]); break;
                    case "--assets": s.Assets = args[i + 1]; break;
                    case "--nonetwork": s.NoNetwork = args[i + 1]; break;
                }
            }
            return s;
        }

        static string FindAssets()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "assets", "tables.unity3d"))) return Path.Combine(d.FullName, "assets");
            return "assets";
        }
    }
}
