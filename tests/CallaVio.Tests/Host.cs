using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test class shares one game server stand-in, started before the first test; the engine's state is static.
/// </summary>
[CollectionDefinition("App")]
public class AppCollection : ICollectionFixture<GameServer>
{
}

/// <summary>
/// Starts the built game server stand-in on a free port and points the addresses fixed in the code at it
/// through http_proxy (set before the first WWW); stops it at the end.
/// </summary>
public class GameServer : IDisposable
{
    public static readonly string Root = FindRoot();
    public readonly int Port;
    private readonly Process process;

    public GameServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
        string config = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
        string dll = Path.Combine(Root, "stubs", "GameServer", "bin", config, "net10.0", "GameServer.dll");
        process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + Port) { RedirectStandardOutput = true, UseShellExecute = false });
        // Nothing connects before the server says it answers: the listener fails when a client comes during its Start
        // (dotnet/corefx#35191).
        ManualResetEventSlim answering = new ManualResetEventSlim();
        process.OutputDataReceived += (_s, _e) => { if (_e.Data != null && _e.Data.StartsWith("GameServer answering")) answering.Set(); };
        process.BeginOutputReadLine();
        if (!answering.Wait(30000))
        {
            throw new InvalidOperationException("the game server did not start");
        }
    }

    public string BaseURL
    {
        get { return "http://127.0.0.1:" + Port + "/"; }
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }

    private static string FindRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "CallaVio.sln")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }
}

/// <summary>
/// A fresh persistent data folder for one test class, set before anything reads Application.persistentDataPath.
/// </summary>
public class DataFolder : IDisposable
{
    public readonly string Path = Directory.CreateTempSubdirectory("callavio-test").FullName;

    public DataFolder()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(Path, true);
    }
}

/// <summary>
/// A script that only hosts coroutines.
/// </summary>
public class Shell : MonoBehaviour
{
}

public static class Frames
{
    /// <summary>
    /// Game seconds run by Until.
    /// </summary>
    public static float Played { get; private set; }

    /// <summary>
    /// Runs frames of _step game seconds until _done holds or _seconds of real time pass; true when it holds.
    /// </summary>
    public static bool Until(Func<bool> _done, double _seconds = 10, float _step = 0.05f)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!_done())
        {
            if (clock.Elapsed.TotalSeconds > _seconds)
            {
                return false;
            }
            EngineHost.RunFrame(_step);
            Played += _step;
            Thread.Sleep(2);
        }
        return true;
    }

    public static Shell NewShell()
    {
        return new GameObject("shell").AddComponent<Shell>();
    }
}

/// <summary>
/// The main scene as the example builds it, against the test's game server, with the console captured.
/// </summary>
public static class Scene
{
    private static readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Forgets the last scene as a new process would (engine, kept services, loaded rooms and avatars, sign-in),
    /// registers the art and the constants with _baseURL, and builds the scene with the components named in _extras.
    /// </summary>
    public static void Start(string _baseURL, params string[] _extras)
    {
        if (Console.Out != log)
        {
            Console.SetOut(log);
        }
        log.GetStringBuilder().Clear();
        CallaVio.ATV.Zone.Avatar.ATVAvatarMgr.Clean();
        CallaVio.ATV.Zone.Room.ATVRoomMgr.Clean();
        EngineHost.Reset();
        ((System.Collections.IDictionary)typeof(ATVServiceManager).GetField("services", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(ATVServiceManager.Instance)).Clear();
        CallaVio.UniCAE.Social.CAESocial.Logout();
        CallaVio.UniCAE.Social.CAESocial.account = default(CallaVio.UniCAE.Social.CAESocialAccount);
        SceneBuilder.RegisterArt();
        string constants = File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "constants.json"));
        EngineHost.RegisterResource("constants", new TextAsset(constants.Replace("http://127.0.0.1:8400/", _baseURL)));
        SceneBuilder.Build(_extras);
    }

    /// <summary>
    /// Starts the scene and waits for home: the first page of new shows, the channels and the profile.
    /// </summary>
    public static void StartHome(string _baseURL)
    {
        Start(_baseURL);
        Assert.True(Frames.Until(() => Cells("GUI/UIRoot/PScreen/Home/NewPage/List/Table").Count == 10
            && Cells("GUI/UIRoot/PScreen/Home/ChannelsPage/List/Table").Count == 3 && Log.Contains("Update user profile")));
    }

    public static string Log
    {
        get { return log.ToString(); }
    }

    public static GameObject Find(string _path)
    {
        return SceneBuilder.Find(_path);
    }

    public static bool Shown(string _path)
    {
        GameObject go = Find(_path);
        return go != null && go.activeInHierarchy;
    }

    public static string Text(string _path)
    {
        return Find(_path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Clicks a shown object, then runs one frame, or frames until _done holds.
    /// </summary>
    public static void Tap(string _path, Func<bool> _done = null)
    {
        Assert.True(Shown(_path), "not shown: " + _path);
        Find(_path).SendMessage("OnClick");
        int frames = 0;
        Assert.True(Frames.Until(_done ?? (() => frames++ == 1)), "after a tap on " + _path);
    }

    /// <summary>
    /// The shown cells of a list's table, in table order.
    /// </summary>
    public static System.Collections.Generic.List<GameObject> Cells(string _table)
    {
        System.Collections.Generic.List<GameObject> cells = new System.Collections.Generic.List<GameObject>();
        foreach (Transform cell in Find(_table).transform)
        {
            if (cell.gameObject.activeSelf)
            {
                cells.Add(cell.gameObject);
            }
        }
        return cells;
    }
}

public static class Cells
{
    /// <summary>
    /// The shown cell of a list whose V3_UIData "id" is _id, or null.
    /// </summary>
    public static GameObject Of(string _table, string _id)
    {
        return Scene.Cells(_table).Find(c => c.GetComponent<V3_UIData>().Get<string>("id", null) == _id);
    }

    public static string Label(GameObject _cell, string _child)
    {
        return _cell.transform.Find(_child).GetComponent<UILabel>().text;
    }
}
