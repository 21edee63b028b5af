/*
 * Tests the app's core classes without building a scene, using files in a work folder under the
 * class's data folder. Packaging, OGG decoding and the NUR cache are called directly. The list
 * services read a reply file through a file: address put into the constants, and their results are
 * gathered from OnFinish and OnFail callbacks into a list of strings. The list request and the
 * download pool only advance through Frames.Until, which runs engine frames until the test's
 * condition holds or ten seconds of real time pass. The constructor resets the engine and
 * registers the history cache domain before every test, since xUnit builds a new instance for each
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CallaVio.UniCAE.Archive;
using CallaVio.UniCAE.Audio;
using CallaVio.UniCAE.Config;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Web;
using LitJson;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The app's core without a scene: archive, OGG voice, list parsing and saving, service names, download pools, NUR cache.
/// </summary>
[Collection("App")]
public class CoreTests : IClassFixture<DataFolder>
{
    /// <summary>
    /// Work folder for this class's input and reply files. The DataFolder fixture is shared by the
    /// class, so files written here stay for later tests of the class.
    /// </summary>
    private readonly string dir;

    public CoreTests(DataFolder _folder)
    {
        // Clears the static engine state left by the previous test, since xUnit runs this
        // constructor once per test.
        EngineHost.Reset();
        dir = Directory.CreateDirectory(Path.Combine(_folder.Path, "work")).FullName;
        // The list save and load services use this domain, and so does the file written by hand in
        // ASavedListWithAMissingFieldFailsToLoad.
        CAECache.AddDomain("history");
    }

    /// <summary>
    /// Packs a file, then unpacks it three ways: file to file, path to bytes, and packed bytes to
    /// bytes. Each result must equal the input exactly. The input repeats every 251 bytes, because
    /// 7 and 251 share no factor, so i*7 % 251 runs through all 251 values before repeating. That
    /// repetition lets the packed file come out smaller, which is checked first.
    /// </summary>
    [Fact]
    public void PackageRoundTripsByteForByteThroughFileAndBytes()
    {
        // Longer than the unpacker's first buffer, so its growth is used too.
        byte[] show = Enumerable.Range(0, 120000).Select(i => (byte)(i * 7 % 251)).ToArray();
        // The input, packed and unpacked copies are kept in separate files, so the comparison
        // reads a file that the unpacker wrote.
        string asd = Path.Combine(dir, "show.asd"), packed = Path.Combine(dir, "show.asdp"), back = Path.Combine(dir, "back.asd");
        File.WriteAllBytes(asd, show);
        CAEPackage.Packaging(asd, packed);
        CAEPackage.Unpackaging(packed, back);

        Assert.True(new FileInfo(packed).Length < show.Length);
        Assert.Equal(show, File.ReadAllBytes(back));
        // The one-argument overloads return the bytes instead of writing a file: here from a path,
        // and below from the packed bytes held in memory.
        Assert.Equal(show, CAEPackage.Unpackaging(packed));
        Assert.Equal(show, CAEPackage.Unpackaging(File.ReadAllBytes(packed)));
    }

    [Fact]
    public void OggVoiceDecodesIntoAClipWithItsChannelsRateAndLength()
    {
        // tone.ogg: 0.5 s of 440 Hz left and 660 Hz right at 22050 Hz.
        byte[] ogg = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "tone.ogg"));
        AudioClip clip = new OggAudioClip().ToAudioClip("voice", ogg);

        Assert.Equal(2, clip.channels);
        Assert.Equal(22050, clip.frequency);
        // Precision 2 accepts any length that rounds to 0.50.
        Assert.Equal(0.5f, clip.length, 2);
        // The two channels interleave their samples, so the buffer needs samples times 2 floats.
        // Offset 0 reads from the start of the clip.
        float[] samples = new float[clip.samples * 2];
        clip.GetData(samples, 0);
        // A peak of at least 0.1 shows that sound was decoded rather than silence, and a peak of
        // at most 1 keeps it within the float sample range.
        Assert.InRange(samples.Max(), 0.1f, 1f);
    }

    /// <summary>
    /// Builds one show object in the form the list reply carries, with _extra appended inside the
    /// braces for fields a test adds. The name is a JSON unicode escape followed by the id, which
    /// the parse test expects as "新闻 s1". The x3 picture entry has backslash-escaped slashes, and
    /// the test expects pictURL to be that entry without its prefix or the backslashes.
    /// </summary>
    private static string ShowJson(string _id, string _extra)
    {
        return "{\"show_id\":\"" + _id + "\",\"name\":\"\\u65b0\\u95fb " + _id + "\",\"category\":{\"category_id\":\"c1\",\"name\":\"News\",\"index\":2,\"color\":\"2060c0\"},"
            + "\"pict\":[\"x1:http://p/small.jpg\",\"x3:http:\\\\/\\\\/p\\\\/" + _id + ".jpg\"],\"url\":[\"http://s/" + _id + ".asdp\"],\"likes_up\":4,"
            + "\"scene_id\":2,\"presenter_id\":1,\"share_pict\":\"http://p/s.jpg\",\"date\":\"2014-05-01 10:00:00\"" + _extra + "}";
    }

    [Fact]
    public void ListReplyIsParsedSkippingABrokenShowAndAnErrorCodeGoesToOnFail()
    {
        string settings = File.ReadAllText(Path.Combine(GameServer.Root, "CallaVio", "Resources", "constants.json"));
        CAEConstant.Read(new TextAsset(settings.Replace("http://127.0.0.1:8400/", new Uri(dir + "/").AbsoluteUri)));
        string reply = Path.Combine(dir, "NewShowListReqProcessor.php");
        // s2 has no show_size, and the assertions expect it to be dropped while s1 and s3 are
        // kept.
        File.WriteAllText(reply, "{\"result_code\":0,\"data\":{\"shows\":[" + ShowJson("s1", ",\"show_size\":900,\"show_duration\":3") + ","
            + ShowJson("s2", ",\"show_duration\":3") + "," + ShowJson("s3", ",\"show_size\":800,\"show_duration\":4") + "]}}");
        Shell shell = Frames.NewShell();
        List<string> results = new List<string>();

        ATVRequestNewListService service = new ATVRequestNewListService();
        service.OnFinish = _s => results.Add("finish");
        service.OnFail = _s => results.Add("fail " + _s.Error);
        service.Request(shell);
        // The request finishes over frames, so this runs frames until either callback has added
        // its entry.
        Assert.True(Frames.Until(() => results.Count > 0));

        Assert.Equal("finish", results[0]);
        ATVShow[] shows = service.Model.ListAll();
        Assert.Equal(new[] { "s1", "s3" }, shows.Select(s => s.id));
        // Indexes are renumbered in list order after the skip, so s3 gets 1 rather than 2.
        Assert.Equal(new[] { 0, 1 }, shows.Select(s => s.index));
        Assert.Equal("新闻 s1", shows[0].name);
        Assert.Equal("http://p/s1.jpg", shows[0].pictURL);
        Assert.Equal("http://s/s1.asdp", shows[0].downloadurl);
        // comments is missing from the reply and comes out as 0. The other values come from
        // ShowJson: likes_up 4, scene_id 2, presenter_id 1, and s1's show_size 900 and
        // show_duration 3.
        Assert.Equal(new[] { 4, 0, 2, 1, 900, 3 }, new[] { shows[0].likesup, shows[0].comments, shows[0].sceneID, shows[0].characterID, shows[0].size, shows[0].duration });
        // The category is held apart from the show and is looked up by show id.
        Assert.Equal("News", service.Model.FindExternal("s3").category.name);

        // With a non-zero result_code, a fresh service reads the rewritten file and reports only a
        // failure, whose Error carries the code.
        File.WriteAllText(reply, "{\"result_code\":3}");
        results.Clear();
        service = new ATVRequestNewListService();
        service.OnFinish = _s => results.Add("finish");
        service.OnFail = _s => results.Add("fail " + _s.Error);
        service.Request(shell);
        Assert.True(Frames.Until(() => results.Count > 0));
        Assert.Equal(new[] { "fail Error Code : 3" }, results);
    }

    /// <summary>
    /// ATVServiceManager.Instance is shared by every test, so the name is destroyed again at the
    /// end to leave it free.
    /// </summary>
    [Fact]
    public void ASecondServiceOfANameIsRefusedUntilTheFirstIsDestroyed()
    {
        ATVServiceManager manager = ATVServiceManager.Instance;
        ATVRequestLikeShowService first = manager.Create<ATVRequestLikeShowService>("core-like");

        Assert.Equal("core-like", first.Name);
        // While the name is taken, Create returns null rather than the existing service.
        Assert.Null(manager.Create<ATVRequestLikeShowService>("core-like"));
        manager.Destory("core-like");
        Assert.NotNull(manager.Create<ATVRequestLikeShowService>("core-like"));
        manager.Destory("core-like");
    }

    /// <summary>
    /// Builds a model in which every field follows from the position i, so Model(n) equals the
    /// first n shows of any larger model, categories included. For i = 4 this gives sceneID 1,
    /// uploadtime 2014-05-05, likesdown 1, size 4000, duration 5, and category c1 with index 1.
    /// </summary>
    private static ATVShowModel Model(int _count)
    {
        ATVShowModel model = new ATVShowModel();
        for (int i = 0; i < _count; i++)
        {
            string id = "show" + i;
            model.Add(new ATVShow { id = id, index = i, name = "Show " + i, pictURL = "http://p/" + i + ".jpg", sharePictUrl = "http://p/s.jpg",
                sceneID = 1 + i % 2, characterID = 2, uploadtime = "2014-05-0" + (1 + i % 9), downloadurl = "http://s/" + i + ".asdp",
                description = "d" + i, comments = i, likesup = 10 + i, likesdown = i % 3, size = 1000 * i, duration = i + 1 });
            model.AddExternal(id, new ATVShowModel.External { category = new ATVCategory { id = "c" + i % 3, index = i % 3, name = "Cat", color = "c04020" } });
        }
        return model;
    }

    /// <summary>
    /// Serializes the shows and then each show's category, with the categories joined by commas.
    /// Two models therefore compare equal only when their shows, order and categories all match.
    /// </summary>
    private static string Json(ATVShowModel _model)
    {
        return JsonMapper.ToJson(_model.ListAll()) + string.Join(",", _model.ListAll().Select(s => JsonMapper.ToJson(_model.FindExternal(s.id).category)));
    }

    /// <summary>
    /// Each save service writes its model and the matching load service reads it back. A null shell
    /// is passed, and the assertions follow Request with no frames run in between.
    /// </summary>
    [Fact]
    public void SavedNewRecommendAndCachedListsLoadBackEqual()
    {
        ATVShowModel model = Model(12);
        List<string> results = new List<string>();
        ATVSaveNewShowListService saveNew = new ATVSaveNewShowListService { Model = model, OnFail = _s => results.Add("fail") };
        saveNew.Request(null);
        ATVSaveRecommendListService saveRcmd = new ATVSaveRecommendListService { Model = Model(3), OnFail = _s => results.Add("fail") };
        saveRcmd.Request(null);
        ATVSaveShowCacheService saveCache = new ATVSaveShowCacheService { Model = Model(2), OnFail = _s => results.Add("fail") };
        saveCache.Request(null);

        ATVLoadNewListService loadNew = new ATVLoadNewListService { OnFail = _s => results.Add("fail") };
        loadNew.Request(null);
        ATVLoadRecommendListService loadRcmd = new ATVLoadRecommendListService { OnFail = _s => results.Add("fail") };
        // Asked as a service manager would, through the interface.
        ((ATVIService)loadRcmd).Request(null);
        ATVLoadShowCacheService loadCache = new ATVLoadShowCacheService { OnFail = _s => results.Add("fail") };
        loadCache.Request(null);

        Assert.Empty(results);
        // The new list keeps its first 11 shows.
        Assert.Equal(Json(Model(11)), Json(loadNew.Model));
        Assert.Equal(Json(Model(3)), Json(loadRcmd.Model));
        // The cache is compared on its shows only, without categories.
        Assert.Equal(JsonMapper.ToJson(Model(2).ListAll()), JsonMapper.ToJson(loadCache.Model.ListAll()));
    }

    /// <summary>
    /// Writes a new-list file by hand under the name the new-list services use. It has an id and a
    /// name but no numeric fields, and loading it must call OnFail and never OnFinish.
    /// </summary>
    [Fact]
    public void ASavedListWithAMissingFieldFailsToLoad()
    {
        CAECache.SaveFile("history", "NewShowList.fl", Encoding.UTF8.GetBytes("[{\"id\":\"s1\",\"name\":\"no numbers\"}]"));
        List<string> results = new List<string>();
        ATVLoadNewListService load = new ATVLoadNewListService { OnFail = _s => results.Add("fail"), OnFinish = _s => results.Add("finish") };
        load.Request(null);
        Assert.Equal(new[] { "fail" }, results);
    }

    [Fact]
    public void APoolRunsNoMoreThanItsChannelsAndHighBeforeLow()
    {
        // The pool's downloads run as coroutines on this shell object.
        CAEDownloaderMgr.monoObj = Frames.NewShell();
        // Two channels means at most two downloads run at once.
        CAEDownloaderMgr.CreatePool("core", 2);
        CAEDownloaderPool pool = CAEDownloaderMgr.FindPool("core");
        List<string> started = new List<string>();
        List<float> progress = new List<float>();
        int running = 0, most = 0, finished = 0;
        foreach (string name in new[] { "a", "b", "c", "d" })
        {
            File.WriteAllText(Path.Combine(dir, name), name);
            // Only d is HIGH, and all four tasks are queued before any frame runs.
            CAEDownloader d = pool.AddTask("file://" + Path.Combine(dir, name), name == "d" ? CAEDownloader.Priority.HIGH : CAEDownloader.Priority.LOW);
            // Falls back to the loop's name while _d.text is still null. Each iteration's lambda
            // captures its own name.
            d.OnStart = _d => { started.Add(_d.text ?? name); most = Math.Max(most, ++running); };
            // Each file holds its own name as text, so the finished text must equal it.
            d.OnFinish = _d => { running--; finished++; progress.Add(_d.progress); Assert.Equal(name, _d.text); };
        }
        Assert.True(Frames.Until(() => finished == 4));

        // a and b take both channels as soon as frames run. When a channel frees, d goes before c,
        // because c was queued earlier but is LOW.
        Assert.Equal(2, most);
        Assert.Equal(new[] { "a", "b", "d", "c" }, started);
        // Nothing stays RUNNING after all four have finished.
        Assert.Empty(pool.List(CAEDownloader.Status.RUNNING));
        // Progress is a share, 1 once done, as the list cells' sliders take it.
        Assert.Equal(new[] { 1f, 1f, 1f, 1f }, progress);

        // A download cancelled while its request runs ends there, without an error.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured to check that the cancel prints no exception.
        Console.SetOut(output);
        try
        {
            CAEDownloader cancelled = pool.AddTask("file://" + Path.Combine(dir, "a"), CAEDownloader.Priority.LOW);
            // Waits until the request has started, so the cancel arrives while it is running.
            Assert.True(Frames.Until(() => cancelled.state == CAEDownloader.Status.RUNNING));
            cancelled.Cancel();
            // Runs frames for 0.2 s of real time. The condition never holds, so the false return
            // is ignored.
            Frames.Until(() => false, 0.2);
            // A cancelled download is left in PAUSE.
            Assert.Equal(CAEDownloader.Status.PAUSE, cancelled.state);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Exception", output.ToString());
    }

    /// <summary>
    /// The cache has room for two files. Loading a marks it as used, so saving c evicts b, the one
    /// not read since it was saved.
    /// </summary>
    [Fact]
    public void NurEvictsTheFileNotUsedRecentlyPastMaxCount()
    {
        CAECache.AddDomain("nur");
        ((CacheStrategyNUR)CAECache.UseStrategy("nur", CAECache.Strategy.NUR)).maxCount = 2;
        CAECache.SaveFile("nur", "a", new byte[] { 1 });
        CAECache.SaveFile("nur", "b", new byte[] { 2 });
        CAECache.LoadFile("nur", "a", _bytes => Assert.Equal(new byte[] { 1 }, _bytes));
        CAECache.SaveFile("nur", "c", new byte[] { 3 });

        Assert.True(CAECache.HasFile("nur", "a"));
        Assert.False(CAECache.HasFile("nur", "b"));
        Assert.True(CAECache.HasFile("nur", "c"));
    }
}
