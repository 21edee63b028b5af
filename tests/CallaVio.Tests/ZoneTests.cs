/*
 * Plays cached shows end to end through the app's scene against a local game server, tapping GUI
 * paths and running frames until a condition holds. The constructor points the app's persistent
 * data at the class's DataFolder and starts the home screen at the server's address. All tests of
 * the class share that folder, so the show cache carries over between them, and Cache downloads a
 * show only when it is missing. Is reads the controller's static state, which also persists
 * between tests, so tests check that it is back to NONE on returning home. Cell gives a list
 * cell's path, and Home tells whether the app is back on the portrait home screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CallaVio.ATV.Shared;
using CallaVio.ATV.Zone;
using CallaVio.ATV.Zone.Avatar;
using CallaVio.ATV.Zone.Room;
using CallaVio.UniCAE.Archive;
using CallaVio.UniCAE.Storage;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Playing a cached show through the scene the example builds: pre-roll ad, zone, playback and the zone's controls.
/// </summary>
[Collection("App")]
public class ZoneTests : IClassFixture<DataFolder>
{
    /// <summary>
    /// GUI paths for the home tab's new-show list, the landscape zone, and the zone's HUD inside
    /// it.
    /// </summary>
    private const string New = "GUI/UIRoot/PScreen/Home/NewPage/List/Table", Zone = "GUI/UIRoot/LScreen/Zone/", Hud = Zone + "HUD/";
    private readonly GameServer server;

    public ZoneTests(GameServer _server, DataFolder _folder)
    {
        server = _server;
        // Set before StartHome, so the app started below keeps its data, the show cache included,
        // in the fixture's folder.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _folder.Path);
        Scene.StartHome(server.BaseURL);
    }

    private static string Cell(string _id)
    {
        // Cells.Of finds the cell showing this id. The cell's object name, not the id, completes
        // the path.
        return New + "/" + Cells.Of(New, _id).name;
    }

    /// <summary>
    /// Downloads the show from the new list unless it is in the offline cache already.
    /// </summary>
    private static void Cache(string _id)
    {
        if (!CAECache.HasFile("show", _id))
        {
            // The tap downloads the show. The wait ends once the cell shows its CacheDone mark.
            Scene.Tap(Cell(_id), () => Scene.Shown(Cell(_id) + "/CacheDone"));
        }
    }

    private static bool Is(ATVPlayerController.Status _state)
    {
        return ATVPlayerController.state == _state;
    }

    private static bool Home()
    {
        // All three must hold: the home tabs are shown, the landscape GUI is gone, and the screen
        // is back in portrait.
        return Scene.Shown("GUI/UIRoot/PScreen/Home/Tabs") && !Scene.Shown("GUI/UIRoot/LScreen") && Screen.orientation == ScreenOrientation.Portrait;
    }

    [Fact]
    public void ACachedShowPlaysAfterItsAdAndEndsWithTheHud()
    {
        // Reads show1.asdp straight from the server's data folder, to get the expected picture
        // bitstreams for comparing the screens.
        Dictionary<AtvFileFormat, AtvIBlock> show = new AtvProductSplitter().Split(CAEPackage.Unpackaging(Path.Combine(GameServer.Root, "stubs", "GameServer", "data", "show1.asdp")));
        AtvBlock4JPG pictures = (AtvBlock4JPG)show[AtvFileFormat.JPG];
        Cache("show000004");
        WebImage ad = Scene.Find("GUI/UIRoot/LScreen/FrontAds/Image").GetComponent<WebImage>();
        // Tapping the cell first shows the pre-roll ad. The wait ends when the ad's url is set.
        Scene.Tap(Cell("show000004"), () => ad.url != null);
        // Marks the time the ad went up, so the ad's length can be measured below.
        float adShown = Frames.Played;
        Assert.Equal(server.BaseURL + "pict/ad1.jpg", ad.url);
        // While the ad shows, the zone's TV picture and the portrait GUI stay hidden, and the
        // screen turns to landscape.
        Assert.True(Scene.Shown("GUI/UIRoot/LScreen/FrontAds") && !Scene.Shown(Zone + "TVTexture") && !Scene.Shown("GUI/UIRoot/PScreen"));
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.True(Frames.Until(() => Is(ATVPlayerController.Status.PLAYING)));

        // The ad's 3 seconds, then the zone: camera, light, room 2 and presenter 2 of show000004, every block ready.
        Assert.InRange(Frames.Played - adShown, 3f, 4.5f);
        Assert.True(Scene.Shown(Zone + "Subtitle") && !Scene.Shown("GUI/UIRoot/LScreen/FrontAds") && !Scene.Shown(Hud + "Back"));
        Assert.True(new[] { ATVRoomMgr.Find("camera"), ATVRoomMgr.Find("light"), ATVRoomMgr.Find("R2"), ATVAvatarMgr.Find("C2") }.All(go => go != null));
        // The log names the 6 blocks the show needs, and each of them logs once that it is ready.
        Assert.Contains("Need 6 Blocks for play", Scene.Log);
        Assert.Equal(6, Scene.Log.Split('\n').Count(l => l.EndsWith(" is ready")));
        Transform avatar = ATVAvatarMgr.Find("C2").transform, spine = avatar.Find("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER");
        Mesh face = spine.Find("HEAD/Neutral Face").GetComponent<MeshFilter>().mesh;
        // Captures the face's first vertex now, as the base that faceMoved compares later frames
        // with.
        Vector3 neutral = face.vertices[0];
        Material tv = ATVRoomMgr.Find("R2").transform.Find("root/screen").GetComponent<Renderer>().material;
        AudioSource voice = Scene.Find("Zone").GetComponent<AudioSource>();
        Assert.Equal("voice", voice.clip.name);
        Assert.InRange(voice.clip.length, 3f, 3.6f);

        // Each list starts with a seed value so Last() works on the first frame. A value is added
        // only when it differs from the last one kept, so the lists hold the sequence of changes.
        List<string> subtitles = new List<string> { string.Empty };
        List<byte[]> screens = new List<byte[]> { null };
        List<byte[]> news = new List<byte[]> { null };
        bool elbowTurned = false, legTurned = false, faceMoved = false, paused = false;
        float played = 0f;
        Assert.True(Frames.Until(() =>
        {
            // Adds 0.05 for each polled frame in which the show plays, so the pause adds nothing
            // to the total.
            played += Is(ATVPlayerController.Status.PLAYING) ? 0.05f : 0f;
            // On every frame the voice must play exactly when the controller reports PLAYING,
            // during the pause too.
            Assert.Equal(Is(ATVPlayerController.Status.PLAYING), voice.isPlaying);
            string text = Scene.Text(Zone + "Subtitle");
            if (text != subtitles.Last()) subtitles.Add(text);
            byte[] screen = ((Texture2D)tv.mainTexture).GetRawTextureData();
            if (screen != screens.Last()) screens.Add(screen);
            // The news picture in the zone GUI is recorded as null while it is hidden.
            byte[] picture = Scene.Shown(Zone + "TVTexture") ? ((Texture2D)Scene.Find(Zone + "TVTexture").GetComponent<UITexture>().mainTexture).GetRawTextureData() : null;
            if (picture != news.Last()) news.Add(picture);
            elbowTurned |= spine.Find("SHOULDER_LEFT/ELBOW_LEFT").localRotation != Quaternion.identity;
            legTurned |= avatar.Find("root/HIP_CENTER/HIP_LEFT").localRotation != Quaternion.identity;
            faceMoved |= face.vertices[0] != neutral;
            // Runs once, after about 1.2 s of play, in the middle of the show.
            if (!paused && played > 1.2f)
            {
                // Pause and play from the zone.
                paused = true;
                // Tapping the picture pauses playback: the state becomes PAUSE, the HUD's Play
                // button shows and the voice stops.
                Scene.Tap(Zone + "Picture");
                Assert.True(Is(ATVPlayerController.Status.PAUSE) && Scene.Shown(Hud + "Play") && !voice.isPlaying);
                Scene.Tap(Hud + "Play");
                Assert.True(Is(ATVPlayerController.Status.PLAYING) && !Scene.Shown(Hud + "Play") && voice.isPlaying);
            }
            // Polling stops once the controller reports FINISH.
            return Is(ATVPlayerController.Status.FINISH);
        }));

        // Total playing time stays close to the voice clip's 3 to 3.6 s, with the pause left out.
        Assert.InRange(played, 3.45f, 3.7f);
        Assert.Equal(new[] { "", "Hello, and welcome", "", "to the evening news.", "" }, subtitles);
        // The room screen starts blank, then shows the show's three pictures in order.
        Assert.Equal(new[] { null, pictures.items[0].Bitstream, pictures.items[1].Bitstream, pictures.items[2].Bitstream }, screens);
        // The news picture follows the camera track: the screen's picture from 1 s, none from 2.8 s.
        Assert.Equal(new[] { null, pictures.items[0].Bitstream, null }, news);
        // The elbow and face move during the show, while the left hip never turns, as the skeleton
        // rules keep the legs still.
        Assert.True(elbowTurned && faceMoved && !legTurned);
        Assert.True(Scene.Shown(Hud + "Back") && !voice.isPlaying);
        // At the end the ad image loads again and the promotions fill in. Cell2's name is the last
        // one waited for.
        Assert.True(Frames.Until(() => ad.GetComponent<UITexture>().mainTexture != null));
        Assert.True(Frames.Until(() => Scene.Text(Hud + "Promotions/Cell2/Name") == "Morning headlines"));
        Assert.Equal(new[] { "City council", "Weather today" }, new[] { Scene.Text(Hud + "Promotions/Cell0/Name"), Scene.Text(Hud + "Promotions/Cell1/Name") });

        // Back returns home, the controller goes to NONE, and presenter C2 is destroyed with the
        // zone.
        Scene.Tap(Hud + "Back", Home);
        Assert.True(Is(ATVPlayerController.Status.NONE) && ATVAvatarMgr.Find("C2") == null);
    }

    /// <summary>
    /// Taps a cached show and lets it play to its end, the HUD and the promotions shown.
    /// </summary>
    private static void PlayToEnd(string _id)
    {
        // Waits until the show plays, then until it has finished with Back shown and the first
        // promotion named.
        Scene.Tap(Cell(_id), () => Is(ATVPlayerController.Status.PLAYING));
        Assert.True(Frames.Until(() => Is(ATVPlayerController.Status.FINISH) && Scene.Shown(Hud + "Back") && Scene.Text(Hud + "Promotions/Cell0/Name") != ""));
    }

    [Fact]
    public void LikeShareCommentAndPromotionsFromTheZone()
    {
        // show000003 is cached too, so the promotion pointing to it can replay at once below.
        Cache("show000004");
        Cache("show000003");
        PlayToEnd("show000004");
        // Gets the presenter's Animation and the app's AudioCenter, to check which clip and sound
        // each button plays.
        Animation clips = ATVAvatarMgr.Find("C2").transform.Find("root").GetComponent<Animation>();
        AudioSource sound = Scene.Find("AudioCenter").GetComponent<AudioSource>();
        foreach (string button in new[] { "Like", "UnLike" })
        {
            // Counts the Like successes logged so far. Each tap waits for exactly one more.
            int sent = Scene.Log.Split('\n').Count(l => l.Contains("Request Like Success!"));
            // Presenter 2 in room 2: the clip and sound "c3r3-good" or "c3r3-bad".
            string clip = button == "Like" ? "c3r3-good" : "c3r3-bad";
            Scene.Tap(Hud + button, () => Scene.Log.Split('\n').Count(l => l.Contains("Request Like Success!")) == sent + 1);
            // The clip and the sound share one name, and the test checks both.
            Assert.True(clips.IsPlaying(clip) && sound.isPlaying && sound.clip.name == clip);
        }

        Scene.Tap(Hud + "Share");
        string share = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "share.txt"));
        // The log line carries share.txt's text formatted with the show name.
        Assert.Contains("[Share] valsadex : " + string.Format(share, "Market report"), Scene.Log);

        // Logged out, the zone's comment submit opens the login first and sends nothing.
        Scene.Tap(Hud + "Comment");
        Assert.True(Scene.Shown(Zone + "CommentPage/Input"));
        Scene.Find(Zone + "CommentPage/Input").GetComponent<UIInput>().value = "From the zone";
        // Logged out, the first submit ends with the local account signed in.
        Scene.Tap(Zone + "CommentPage/Submit", () => CallaVio.UniCAE.Social.CAESocial.account.id == "local0001");
        // That first submit sent no comment request.
        Assert.DoesNotContain("CommentProcess.php", Scene.Log);
        // The second submit, now logged in, sends the comment and closes the page, and the reply's
        // result_code is 0.
        Scene.Tap(Zone + "CommentPage/Submit", () => !Scene.Shown(Zone + "CommentPage"));
        Assert.Contains("Response[CommentProcess.php]: {\"result_code\":0", Scene.Log);

        // A cached promotion replays the zone with that show; one not cached is downloaded.
        Assert.Equal("City council", Scene.Text(Hud + "Promotions/Cell0/Name"));
        Scene.Tap(Hud + "Promotions/Cell0", () => Is(ATVPlayerController.Status.PLAYING));
        // "playshow_obj" in the key-value store holds the show now playing.
        Assert.Equal("show000003", CAEKVDB.Get<ATVShow>("playshow_obj").id);
        // The promotions refresh for show000003, naming "Market report" first.
        Assert.True(Frames.Until(() => Scene.Shown(Hud + "Back") && Scene.Text(Hud + "Promotions/Cell0/Name") == "Market report"));
        Assert.Equal("Weather today", Scene.Text(Hud + "Promotions/Cell1/Name"));
        // show000002 is not cached, so the tap downloads it. The wait ends when its file exists.
        Scene.Tap(Hud + "Promotions/Cell1", () => CAECache.HasFile("show", "show000002"));
        Assert.Equal(ATVShowCacheStatusMgr.Status.OFFLINE, CallaVio.UniCAE.Util.CAEMono<ATVShowCacheStatusMgr>.Obj.GetState("show000002"));
        // The download does not start a new show: the zone stays finished with Back shown.
        Assert.True(Is(ATVPlayerController.Status.FINISH) && Scene.Shown(Hud + "Back"));

        // A reply with more shows than cells fills the cells and leaves the rest out.
        ATVShowModel more = new ATVShowModel();
        foreach (string id in new[] { "show000005", "show000006", "show000007", "show000008" })
            more.Add(new ATVShow { id = id, name = id, pictURL = server.BaseURL + "pict/show2.jpg" });
        // UpdatePromotion gets four shows, while the HUD has three cells.
        Scene.Find("GUI/UIRoot/LScreen/Zone").GetComponent<V3_ZoneActivity>().UpdatePromotion(more);
        // The first three shows fill Cell0 to Cell2 in order, and show000008 is left out.
        Assert.Equal(new[] { "show000005", "show000006", "show000007" }, new[] { 0, 1, 2 }.Select(i => Scene.Text(Hud + "Promotions/Cell" + i + "/Name")));
    }

    [Fact]
    public void EscapeAndABrokenShowFileReturnHome()
    {
        Cache("show000004");
        Scene.Tap(Cell("show000004"), () => Is(ATVPlayerController.Status.PLAYING));
        EngineHost.PressKey(KeyCode.Escape);
        // Escape during play returns home and leaves the controller in NONE.
        Assert.True(Frames.Until(Home));
        Assert.Equal(ATVPlayerController.Status.NONE, ATVPlayerController.state);

        // Escape while the zone still loads: nothing more is loaded into it.
        Scene.Tap(Cell("show000004"), () => Scene.Shown("GUI/UIRoot/LScreen/Zone"));
        EngineHost.PressKey(KeyCode.Escape);
        Assert.True(Frames.Until(Home));
        // Runs half a second more, time for any load still under way to finish, before checking
        // that no camera or presenter was made.
        Frames.Until(() => false, 0.5);
        Assert.True(ATVRoomMgr.Find("camera") == null && ATVAvatarMgr.Find("C2") == null);
        Assert.Equal(ATVPlayerController.Status.NONE, ATVPlayerController.state);

        // A show of its own, so that the other tests of this class still find show000004 whole.
        Cache("show000006");
        // Overwrites the cached file with 13 bytes that do not form a product, so opening it
        // fails.
        File.WriteAllBytes(Path.Combine(CAECache.GetPath("show"), "show000006"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 });
        Scene.Tap(Cell("show000006"), () => Scene.Shown("GUI/UIRoot/LScreen/Zone"));
        // The failed load returns home and logs an error from the zone controller, without ever
        // playing.
        Assert.True(Frames.Until(Home));
        Assert.Contains("[ATVZoneController] ERROR - ", Scene.Log);
        Assert.False(Is(ATVPlayerController.Status.PLAYING));
    }
}
