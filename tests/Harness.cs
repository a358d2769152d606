/*
 * Runs the program as a player does: the stand-in server in its own process (ports of its own,
 * next-result commands on its standard input) and the start's scene builders with the engine
 * stand-in, its clock ten times faster than real time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Harness
{
    static Process server;
    static readonly List<string> serverLog = new List<string>();
    public static readonly List<string> Log = new List<string>();
    public static readonly Host.Screen Screen = new Host.Screen { Print = s => { lock (Log) Log.Add(s); } };

    /// <summary>The server's ports: 21000 and up, or from TEST_PORT_BASE (runs side by side).</summary>
    static readonly int Base = int.Parse(Environment.GetEnvironmentVariable("TEST_PORT_BASE") ?? "21000");

    /// <summary>The games whose scene runs in the NoNetwork mode (the start's --nonetwork).</summary>
    public static string NoNetwork = "";

    public static Host.Settings Settings
    {
        get { return new Host.Settings { Ip = "127.0.0.1", Port = Base.ToString(), HttpPort = Base + 80, NoNetwork = NoNetwork }; }
    }

    /// <summary>The built program of a project folder ("stubs/GameServer", "example/Host"), in this run's configuration.</summary>
    public static string Dll(string project)
    {
        var d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "Platform.slnx"))) d = d.Parent;
        string config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
        return Path.Combine(d.FullName, project, "bin", config, "net10.0", Path.GetFileName(project) + ".dll");
    }

    /// <summary>Starts the stand-in server once for the whole run.</summary>
    public static void Server()
    {
        if (server != null) return;
        string dll = Dll("stubs/GameServer");
        var psi = new ProcessStartInfo("dotnet", "\"" + dll + "\" --platform " + Base + " --chat " + (Base + 1) + " --http " + (Base + 80)
            + " --g40 " + (Base + 40) + " --g47 " + (Base + 47) + " --g49 " + (Base + 49) + " --g50 " + (Base + 50))
        { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        server = Process.Start(psi);
        server.OutputDataReceived += (s, e) => { if (e.Data != null) lock (serverLog) serverLog.Add(e.Data); };
        server.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (serverLog) serverLog.Add(e.Data); };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch { } };
        var until = DateTime.Now.AddSeconds(30);
        while (DateTime.Now < until && !ServerSaid("listening on 127.0.0.1:" + (Base + 50))) Thread.Sleep(50);
    }

    public static bool ServerSaid(string text) { lock (serverLog) return serverLog.Any(l => l.Contains(text)); }
    /// <summary>The last line of the server's log that holds the text (null: none).</summary>
    public static string ServerLine(string text) { lock (serverLog) return serverLog.LastOrDefault(l => l.Contains(text)); }
    public static int ServerCount(string text) { lock (serverLog) return serverLog.Count(l => l.Contains(text)); }

    /// <summary>A line on the server's standard input, such as "next 40 free".</summary>
    public static void Tell(string line) { server.StandardInput.WriteLine(line); server.StandardInput.Flush(); }

    /// <summary>Tells the server the result mode of a game's next spin and waits until it says it took it.</summary>
    public static void Next(int game, string mode)
    {
        string taken = "next spin of game " + game + ": " + mode;
        int before = ServerCount(taken);
        Tell("next " + game + " " + mode);
        Xunit.Assert.True(ServerCounted(taken, before + 1), taken);
    }

    /// <summary>Waits in real time, running no frames, until the server has logged that text count times.</summary>
    public static bool ServerCounted(string text, int count) { return SpinWait.SpinUntil(() => ServerCount(text) >= count, 30000); }

    /// <summary>A fresh engine with the start's scenes registered and the Login scene loaded.</summary>
    public static void Start()
    {
        Server();
        Engine.Reset();
        lock (Log) Log.Clear();
        Engine.Log = s => { lock (Log) Log.Add(s); };
        Host.Scenes.Register(Settings);
        Engine.LoadScene("Login");
    }

    /// <summary>Runs frames of 0.05 s game time (5 ms real) until the condition holds.</summary>
    public static bool Until(Func<bool> done, float seconds = 60f)
    {
        for (float t = 0; t < seconds; t += 0.05f)
        {
            if (done()) return true;
            Engine.Frame(0.05f);
            Thread.Sleep(5);
        }
        return done();
    }

    public static void Run(float seconds) { Until(() => false, seconds); }

    /// <summary>The active object whose path ends in the given one (null: none).</summary>
    public static GameObject Find(string path)
    {
        return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && ("/" + Engine.PathOf(g)).EndsWith("/" + path));
    }

    public static bool Logged(string text) { lock (Log) return Log.Any(l => l.Contains(text)); }

    /// <summary>Waits until the Login scene has read its tables (the game list is in, the loading bar gone).</summary>
    public static bool Ready()
    {
        return Until(() => PlatformData.instance.gamescene?.GameNo != null && !P_GameCtrl.instance.loadingBar.gameObject.activeSelf);
    }

    /// <summary>Types an account and password into the Login form and waits for the lobby.</summary>
    public static void Login(string account, string password = "pw")
    {
        Ready();
        Screen.Type("accountInput", account);
        Screen.Type("passwordInput", password);
        Screen.Click("loginBtn");
        Until(() => Engine.Objects.Any(g => g.name == "Lobby" && g.activeInHierarchy));
    }

    /// <summary>Clicks a game's tile in the lobby and waits until its scene is loaded.</summary>
    public static bool EnterGame(int gameNo, float seconds = 60f)
    {
        Until(() => GameObject.Find(gameNo.ToString())?.GetComponent<UnityEngine.UI.Button>().interactable == true
            && GameObject.Find(gameNo + "/LOCK") == null                // hidden once Start has bound the tile's click
            && GameObject.Find("Lobby/PlayerUI/TopBG") != null);       // and the HUD is on the lobby
        Screen.Click(gameNo.ToString());
        string scene = PlatformData.instance.gamescene.Scene[PlatformData.instance.gamescene.GameNo.IndexOf(gameNo)];
        return Until(() => Application.loadedLevelName == scene, seconds);
    }
}
