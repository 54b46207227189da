/*
 * Base for the game tests: each test gets a fresh temp folder, a free loopback port, environment
 * variables pointing the preferences file and server URL there, and a running MemberServer, with
 * console output captured in `output` and restored on Dispose. Helpers drive the game through Host
 * and Engine and read scene objects by name. Parallel runs are turned off because environment
 * variables, Console.Out and the engine's static state are shared across the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: its own PlayerPrefs file, and the server stand-in on a free loopback port with its own members file.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string folder = Path.Combine(Path.GetTempPath(), "mathdunk-" + Guid.NewGuid());
    readonly int port;
    MemberServer server;

    protected GameTest()
    {
        // Port 0 lets the system pick a free port. The probe is closed at the end of the using
        // block so the server can bind that port.
        using (var probe = new TcpListener(IPAddress.Loopback, 0))
        {
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
        }
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("MATHDUNK_PREFS", Path.Combine(folder, "prefs.txt"));
        Environment.SetEnvironmentVariable("MATHDUNK_SERVER", "http://localhost:" + port + "/");
        // Time is static, so a pause left by an earlier test would otherwise carry over.
        Time.timeScale = 1;
        StartServer();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        server.Dispose();
        Directory.Delete(folder, true);
    }

    protected void StartServer(params string[] members)
    {
        server?.Dispose();
        string file = Path.Combine(folder, "members.txt");
        // With no members given, the file is left as it is, so restarting after StopServer keeps
        // whatever the previous server saved.
        if (members.Length > 0) File.WriteAllLines(file, members);
        server = new MemberServer(port, file);
        server.Start();
    }

    protected void StopServer() => server.Dispose();

    protected static void Launch() => Host.Start();

    // 새 아이디로 가입 -> Main
    protected static void SignUp(string id)
    {
        Launch();
        Host.Play("type " + id);
        Host.Play("OnClickJoinMain");
    }

    protected static void LoadScene(string name)
    {
        Scenes.Register();
        Engine.Load(name);
        Engine.RunUntilIdle();
    }

    /// <summary>
    /// First throws when no object of that name exists in the scene, active or not.
    /// </summary>
    protected static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    protected static bool Shown(string name) => Find(name).activeInHierarchy;
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// The client's own HTTP class is used so tests read and change server state through the same
    /// calls the game makes.
    /// </summary>
    protected static string Server(Func<Zalranex_Http.ZalranexHttpCallServlet, string> call) => call(new Zalranex_Http.ZalranexHttpCallServlet());
}
