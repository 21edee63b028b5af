/*
 * Runs the app from a console: it builds the scene, then loops, running one frame per pass and
 * then carrying out the typed commands that have arrived. A background thread reads standard input
 * into a shared queue, which the main loop drains. A "wait" command sets a time before which no
 * further commands are taken, while frames keep running. Each frame and command goes through Do,
 * so an exception is printed and the loop carries on. The screen command prints the active
 * hierarchy as text, with each object's path and what it shows.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The app's start, doing Unity's part: builds the main scene (with the components named on the
/// command line), runs frames in real time, about 30 a second, and carries out the commands typed
/// on standard input between frames: tap PATH, type PATH TEXT, pull down|up PATH, key escape,
/// wait SECONDS, screen, quit. The end of the input quits after the last wait.
/// </summary>
public static class Program
{
    /// <summary>
    /// Shared by the reader thread, which adds lines, and the main loop, which takes them; the
    /// collection handles the locking.
    /// </summary>
    private static BlockingCollection<string> commands = new BlockingCollection<string>();
    private static Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Seconds on clock before which no command is taken. It starts at zero, so commands run as
    /// soon as they arrive.
    /// </summary>
    private static double waitUntil;

    public static void Main(string[] _args)
    {
        // Must come before Build, because Build loads the "constants" resource that this
        // registers.
        SceneBuilder.RegisterArt();
        SceneBuilder.Build(_args);
        new Thread(() =>
        {
            string line;
            // ReadLine returns null at the end of the input. CompleteAdding then lets IsCompleted
            // turn true once the queue is empty.
            while (null != (line = Console.ReadLine()))
            {
                commands.Add(line);
            }
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        double last = clock.Elapsed.TotalSeconds;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // The delta is the time since the previous pass, so the first frame gets almost zero.
            Do(() => EngineHost.RunFrame((float)(now - last)));
            last = now;
            string command;
            // The wait time is checked again before each command, so a wait stops the batch and
            // the remaining commands stay queued for a later pass.
            while (clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out command))
            {
                if (command.Trim() == "quit")
                {
                    return;
                }
                Do(() => Run(command.Trim()));
            }
            // IsCompleted is only true after the end of input with the queue empty, so the program
            // quits once the last wait has passed.
            if (clock.Elapsed.TotalSeconds >= waitUntil && commands.IsCompleted)
            {
                return;
            }
            // Sleeps for the rest of a 33 ms pass. For example, 10 ms of work gives a 23 ms sleep;
            // work over 33 ms gives no sleep.
            Thread.Sleep(Math.Max(0, 33 - (int)((clock.Elapsed.TotalSeconds - now) * 1000)));
        }
    }

    private static void Do(Action _action)
    {
        try
        {
            _action();
        }
        catch (Exception e)
        {
            Console.WriteLine("[host] " + e);
        }
    }

    private static void Run(string _command)
    {
        // The split is limited to three parts so a typed text keeps its spaces: "type A/B hello
        // world" gives "type", "A/B" and "hello world".
        string[] words = _command.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + _command);
        // For pull, the path is the third word. A missing word throws, and Do prints the
        // exception.
        GameObject go = words[0] == "tap" || words[0] == "type" ? Target(words[1]) : (words[0] == "pull" ? Target(words[2]) : null);
        switch (words[0])
        {
            // The invariant culture makes "0.5" parse the same in any locale.
            case "wait": waitUntil = clock.Elapsed.TotalSeconds + double.Parse(words[1], CultureInfo.InvariantCulture); break;
            case "key": if (words[1] == "escape") EngineHost.PressKey(KeyCode.Escape); break;
            case "screen": foreach (GameObject root in EngineHost.Roots) Print(root.transform, string.Empty); break;
            case "tap": if (null != go) go.SendMessage("OnClick"); break;
            // A type command with no text clears the input.
            case "type": if (null != go) go.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : string.Empty; break;
            // "down" pulls down; any other word pulls up.
            case "pull": if (null != go) go.GetComponent<UIDraggablePanel>().Pull(words[1] == "down"); break;
            default: Console.WriteLine("[host] unknown command"); break;
        }
    }

    /// <summary>
    /// The object at the path, or null (said on the console) when it is missing or not shown.
    /// </summary>
    private static GameObject Target(string _path)
    {
        GameObject go = SceneBuilder.Find(_path);
        if (null == go || !go.activeInHierarchy)
        {
            Console.WriteLine("[host] " + (null == go ? "no object at " : "not shown: ") + _path);
            return null;
        }
        return go;
    }

    /// <summary>
    /// The renderer's stand-in: every active object's path with what it shows.
    /// </summary>
    private static void Print(Transform _t, string _path)
    {
        // An inactive object hides its whole subtree. Ancestors need no check because the
        // recursion never goes below an inactive one.
        if (!_t.gameObject.activeSelf)
        {
            return;
        }
        // Builds paths in the form Find accepts, for example "GUI/UIRoot/PScreen".
        string path = _path + _t.name;
        GameObject go = _t.gameObject;
        string shows = string.Empty;
        UILabel label = go.GetComponent<UILabel>();
        WebImage image = go.GetComponent<WebImage>();
        UITexture texture = go.GetComponent<UITexture>();
        UISprite sprite = go.GetComponent<UISprite>();
        UISlider slider = go.GetComponent<UISlider>();
        UIInput input = go.GetComponent<UIInput>();
        Renderer renderer = go.GetComponent<Renderer>();
        MeshFilter mesh = go.GetComponent<MeshFilter>();
        AudioSource audio = go.GetComponent<AudioSource>();
        Animation animation = go.GetComponent<Animation>();
        if (null != label) shows += " label \"" + label.text + "\"";
        if (null != image) shows += " image " + image.url;
        if (null != texture) shows += " texture " + Describe(texture.mainTexture);
        if (null != sprite) shows += string.Format(CultureInfo.InvariantCulture, " sprite color ({0:0.##}, {1:0.##}, {2:0.##})", sprite.color.r, sprite.color.g, sprite.color.b);
        if (null != slider) shows += " slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
        if (null != input) shows += " input \"" + input.value + "\"";
        if (null != renderer) shows += " material texture " + Describe(renderer.sharedMaterial.mainTexture);
        if (null != mesh) shows += " mesh vertex0 " + Describe(mesh.sharedMesh.vertices[0]);
        if (null != audio && null != audio.clip) shows += " audio " + audio.clip.name + " " + audio.clip.length.ToString("0.0", CultureInfo.InvariantCulture) + "s" + (audio.isPlaying ? " playing" : " stopped");
        if (null != animation) foreach (AnimationState state in animation) if (animation.IsPlaying(state.name)) shows += " animation " + state.name;
        // Only a rotation other than identity is printed.
        if (_t.localRotation != Quaternion.identity) shows += " rotation " + Describe(_t.localRotation.eulerAngles);
        Console.WriteLine(path + shows);
        foreach (Transform child in _t)
        {
            Print(child, path + "/");
        }
    }

    private static string Describe(Texture _texture)
    {
        Texture2D texture = _texture as Texture2D;
        byte[] bytes = null == texture ? null : texture.GetRawTextureData();
        // Gives "none" for no texture, "blank" when it isn't a Texture2D or has no raw data, and
        // otherwise the byte count.
        return null == _texture ? "none" : (null == bytes ? "blank" : bytes.Length + " bytes");
    }

    private static string Describe(Vector3 _v)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", _v.x, _v.y, _v.z);
    }
}
