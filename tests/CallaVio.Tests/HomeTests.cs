using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CallaVio.UniCAE.Storage;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The home screen's jobs through the scene the example builds, against the game server stand-in.
/// </summary>
[Collection("App")]
public class HomeTests : IClassFixture<DataFolder>
{
    /// <summary>
    /// Paths of objects in the scene hierarchy, in the form Scene.Find takes them. A list path gets
    /// /Table appended to reach its cells.
    /// </summary>
    private const string Home = "GUI/UIRoot/PScreen/Home/", New = Home + "NewPage/List", Hot = Home + "HotPage/List",
        Ilk = "GUI/UIRoot/PScreen/Ilk/", Comments = "GUI/UIRoot/PScreen/Comments/", Settings = "GUI/UIRoot/PScreen/Settings/";
    private readonly GameServer server;
    private readonly string data;

    /// <summary>
    /// Runs before each test and points persistent data back at the class folder, undoing a test
    /// that moved it to a subfolder.
    /// </summary>
    public HomeTests(GameServer _server, DataFolder _folder)
    {
        server = _server;
        data = _folder.Path;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
    }

    private void StartHome()
    {
        Scene.StartHome(server.BaseURL);
    }

    private static int Count(string _text)
    {
        // Counts literal occurrences of _text in the current scene's log. Regex.Escape keeps
        // brackets and dots in the text from acting as pattern syntax.
        return Regex.Matches(Scene.Log, Regex.Escape(_text)).Count;
    }

    /// <summary>
    /// The first start runs online and the second offline from the same data folder. The lists
    /// saved after the first start fill the second, and the leftover history file is deleted only
    /// on the first.
    /// </summary>
    [Fact]
    public void StartsInPortraitWithListsFromServerThenFromCacheAndClearsTheCacheOnce()
    {
        // A first start: persistent data of its own.
        string data = Directory.CreateDirectory(Path.Combine(this.data, "first")).FullName;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
        Directory.CreateDirectory(Path.Combine(data, "history"));
        // A leftover file in history that the first start must delete.
        File.WriteAllText(Path.Combine(data, "history", "old.fl"), "from an older version");
        StartHome();

        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // Only the new page shows; the hot page and the landscape screen stay hidden.
        Assert.True(Scene.Shown(Home + "NewPage") && !Scene.Shown(Home + "HotPage") && !Scene.Shown("GUI/UIRoot/LScreen"));
        Assert.Equal("Ver 1.0.0", Scene.Text(Settings + "Version"));
        Assert.Contains("New version : 1.1.0", Scene.Log);
        Assert.Contains("MobclickAgent.onResume", Scene.Log);
        Assert.False(File.Exists(Path.Combine(data, "history", "old.fl")));
        // Version code 3 is stored after the first start, and the second start below leaves old.fl
        // in place.
        Assert.Equal(3, CAEKeyChain.GetInt("versioncode"));
        Assert.Equal("Cycling tour", Cells.Label(Scene.Cells(New + "/Table")[0], "Name"));
        Assert.Equal(new[] { "News", "Music", "Sport" }, Scene.Cells(Home + "ChannelsPage/List/Table").Select(c => Cells.Label(c, "name")));
        Assert.Equal(3, Scene.Cells(Home + "Recommend/Table").Count);
        // The lists are saved to history after they show, so this waits for both files before the
        // offline start reads them.
        Assert.True(Frames.Until(() => CAECache.HasFile("history", "NewShowList.fl") && CAECache.HasFile("history", "RcmdShowList.fl")));

        // Second start, offline: the lists come from the files saved above, and the cache is not cleared again.
        File.WriteAllText(Path.Combine(data, "history", "old.fl"), "kept");
        // A file: address with nothing behind it, so every request fails and the lists can only
        // come from the saved files.
        Scene.Start("file:///no-server/");
        // Ten new shows, as on the first page of the first start, and three recommended shows.
        Assert.True(Frames.Until(() => Scene.Cells(New + "/Table").Count == 10 && Scene.Cells(Home + "Recommend/Table").Count == 3));
        Assert.Equal("Concert night", Cells.Label(Scene.Cells(Home + "Recommend/Table")[1], "Name"));
        Assert.True(File.Exists(Path.Combine(data, "history", "old.fl")));
        // No hot list was saved, so the hot table stays empty offline.
        Assert.Empty(Scene.Cells(Hot + "/Table"));

        // Comments whose first page failed: More asks for the first page again.
        Scene.Tap(New + "/Table/" + Scene.Cells(New + "/Table")[0].name + "/Comments", () => Count("[CommentSubController] ERROR") == 1);
        Scene.Tap(Comments + "More", () => Count("[CommentSubController] ERROR") == 2);
    }

    [Fact]
    public void APullUpWithNoListYetAsksForTheFirstPage()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateDirectory(Path.Combine(data, "empty")).FullName);
        Scene.Start("file:///no-server/");
        // Each request logs its address, and its failure names the file again.
        Assert.True(Frames.Until(() => Count("HotShowListReqProcessor.php") == 2));
        Find(New).Pull(false);
        // Each failed request adds two mentions, so a count of 4 means one more request of the new
        // list after the one made at start.
        Assert.True(Frames.Until(() => Count("NewShowListReqProcessor.php") == 4));
        Scene.Tap(Home + "Tabs/Hot");
        Find(Hot).Pull(false);
        Assert.True(Frames.Until(() => Count("HotShowListReqProcessor.php") == 4));
    }

    /// <summary>
    /// Pulls each of the new and hot lists both ways. It then opens a category from the channels
    /// page, pages and refreshes it, and finally reorders the category's model by hand.
    /// </summary>
    [Fact]
    public void PullsRefreshAndPageNewHotAndACategorysList()
    {
        StartHome();
        foreach (string list in new[] { New, Hot })
        {
            Scene.Tap(Home + (list == New ? "Tabs/New" : "Tabs/Hot"), () => Scene.Cells(list + "/Table").Count == 10);
            // The next page starts at the last show held and is appended; a pull down replaces the list with the first page.
            Find(list).Pull(false);
            // Ten cells plus three from the next page.
            Assert.True(Frames.Until(() => Scene.Cells(list + "/Table").Count == 13));
            Find(list).Pull(true);
            // The pull down drops the appended cells and shows the first ten again.
            Assert.True(Frames.Until(() => Scene.Cells(list + "/Table").Count == 10));
        }

        Scene.Tap(Home + "Tabs/Channels");
        Assert.True(Scene.Shown(Home + "ChannelsPage") && !Scene.Shown(New));
        // Clicks the second channel cell, which the title below shows is Music with four shows.
        Scene.Find(Home + "ChannelsPage/List/Table/000001").SendMessage("OnClick");
        Assert.True(Frames.Until(() => Scene.Cells(Ilk + "List/Table").Count == 4));
        // The category list covers the home tabs.
        Assert.True(Scene.Shown(Ilk + "List") && !Scene.Shown(Home + "Tabs"));
        Assert.Equal("Music", Scene.Text(Ilk + "Title"));
        // Baseline count of category list requests in the log; a single pull adds two mentions.
        int requests = Count("ProcessAppShowListReq.php");
        Find(Ilk + "List").Pull(false);
        Assert.True(Frames.Until(() => Count("ProcessAppShowListReq.php") == requests + 2));
        // A pull counts again once the list has taken the page.
        Frames.Until(() => false, 0.1);
        Find(Ilk + "List").Pull(true);
        Assert.True(Frames.Until(() => Count("ProcessAppShowListReq.php") == requests + 4));
        // Neither pull changes the four cells.
        Assert.Equal(4, Scene.Cells(Ilk + "List/Table").Count);

        // A show listed again at another place takes that place in the table.
        V3_ShowListPanel panel = Scene.Find(Ilk + "List").GetComponent<V3_ShowListPanel>();
        ATVShowModel moved = new ATVShowModel();
        ATVShow[] shows = panel.model.ListAll();
        foreach (int i in new[] { 1, 0 })
        {
            moved.Add(new ATVShow { id = shows[i].id, index = 1 - i, name = shows[i].name });
            moved.AddExternal(shows[i].id, panel.model.FindExternal(shows[i].id));
        }
        panel.model = moved;
        panel.Refresh();
        Assert.True(Frames.Until(() => Scene.Cells(Ilk + "List/Table").Count == 2));
        Assert.Equal(new[] { shows[1].id, shows[0].id }, Scene.Cells(Ilk + "List/Table").Select(c => c.GetComponent<V3_UIData>().Get<string>("id", null)));
    }

    [Fact]
    public void CommentsListMoreAndSubmitAfterTheLoginItAsksFor()
    {
        StartHome();
        // Finds the cell by its V3_UIData id rather than by its position in the table.
        GameObject cell = Cells.Of(New + "/Table", "show000012");
        Scene.Tap(New + "/Table/" + cell.name + "/Comments", () => Scene.Cells(Comments + "List/Table").Count == 1);
        Assert.True(Scene.Shown(Comments + "List") && !Scene.Shown(Home + "Tabs"));
        Assert.Equal("Cycling tour", Scene.Text(Comments + "ShowName"));
        // Total reads 1, matching the single cell.
        Assert.Equal("1", Scene.Text(Comments + "Total"));
        GameObject first = Scene.Cells(Comments + "List/Table")[0];
        Assert.Equal(new[] { "Great ride.", "Ann" }, new[] { Cells.Label(first, "content"), Cells.Label(first, "nickname") });
        // More adds a second comment-list request, after the two mentions from opening the
        // comments.
        Scene.Tap(Comments + "More", () => Count("ShowCommentReqProcessor.php") == 4);

        // Logged out: the submit opens the login, and nothing is sent.
        Scene.Find(Comments + "Input").GetComponent<UIInput>().value = "Nice ride";
        // The tap waits until the profile shows Local User, meaning the submit opened the login,
        // which signs that user in.
        Scene.Tap(Comments + "Submit", () => Scene.Text(Settings + "Profile/Nickname") == "Local User");
        // No comment was sent, and the list still holds one.
        Assert.Equal(0, Count("CommentProcess.php"));
        Assert.Single(Scene.Cells(Comments + "List/Table"));

        // Now signed in, the same text is sent. The new comment shows first and the input is
        // cleared.
        Scene.Tap(Comments + "Submit", () => Scene.Cells(Comments + "List/Table").Count == 2);
        first = Scene.Cells(Comments + "List/Table")[0];
        Assert.Equal(new[] { "Nice ride", "Local User" }, new[] { Cells.Label(first, "content"), Cells.Label(first, "nickname") });
        Assert.Equal(string.Empty, Scene.Find(Comments + "Input").GetComponent<UIInput>().value);
    }

    [Fact]
    public void LikeAndUnlikeAreCountedByTheServer()
    {
        StartHome();
        string cell = New + "/Table/" + Cells.Of(New + "/Table", "show000009").name;
        // The Like and UnLike labels hold counts, which are read before the taps.
        int up = int.Parse(Scene.Text(cell + "/Like")), down = int.Parse(Scene.Text(cell + "/UnLike"));
        // Each tap waits for its success line. The cell's labels are only checked after a refresh.
        Scene.Tap(cell + "/Like", () => Count("Request Like Success!") == 1);
        Scene.Tap(cell + "/UnLike", () => Count("Request Like Success!") == 2);
        // A pull down reloads the list, so each label should show the server's count, one higher
        // than before.
        Find(New).Pull(true);
        Assert.True(Frames.Until(() => Scene.Text(cell + "/Like") == (up + 1).ToString() && Scene.Text(cell + "/UnLike") == (down + 1).ToString()));
    }

    [Fact]
    public void LoginShowsTheProfileAndLogoutClearsIt()
    {
        StartHome();
        Scene.Tap(Home + "Settings");
        Assert.True(Scene.Shown(Settings + "Profile/Login") && !Scene.Shown(Settings + "Profile/Logout"));
        Assert.Equal("Not logged in", Scene.Text(Settings + "Profile/Nickname"));

        // The avatar is loaded into this WebImage's UITexture, and a non-null texture marks it as
        // loaded.
        WebImage pict = Scene.Find(Settings + "Profile/Pict").GetComponent<WebImage>();
        Scene.Tap(Settings + "Profile/Login", () => pict.GetComponent<UITexture>().mainTexture != null);
        Assert.Equal("Local User", Scene.Text(Settings + "Profile/Nickname"));
        Assert.Equal("http://images.example/avatar/50/0", pict.url);
        Assert.True(Scene.Shown(Settings + "Profile/Logout") && !Scene.Shown(Settings + "Profile/Login"));

        // Logout shows Login again, resets the nickname and drops the avatar texture.
        Scene.Tap(Settings + "Profile/Logout", () => Scene.Shown(Settings + "Profile/Login"));
        Assert.Equal("Not logged in", Scene.Text(Settings + "Profile/Nickname"));
        Assert.Null(pict.GetComponent<UITexture>().mainTexture);
    }

    [Fact]
    public void DownloadShowsItsBadgeThenTheCacheListsItUntilCleaned()
    {
        StartHome();
        string cell = New + "/Table/" + Cells.Of(New + "/Table", "show000007").name;
        System.Collections.Generic.List<string> badges = new System.Collections.Generic.List<string>();
        // The predicate runs on every frame. It joins the badges currently shown, records each
        // change once, and ends the wait at CacheDone, so badges holds the distinct states in
        // order.
        Scene.Tap(cell, () =>
        {
            string badge = string.Join(",", new[] { "CacheWait", "Progress", "CacheDone" }.Where(b => Scene.Shown(cell + "/" + b)));
            if (badge.Length > 0 && (badges.Count == 0 || badges.Last() != badge))
                badges.Add(badge);
            return badge == "CacheDone";
        });
        Assert.Equal(new[] { "CacheWait", "Progress", "CacheDone" }, badges);
        // The show is cached by id in the show domain, and the list of cached shows is saved to
        // history.
        Assert.True(CAECache.HasFile("show", "show000007") && CAECache.HasFile("history", "ShowCache.fl"));

        Scene.Tap(Home + "Cache", () => Scene.Cells("GUI/UIRoot/PScreen/Cache/List/Table").Count == 1);
        Assert.Equal("New album", Cells.Label(Scene.Cells("GUI/UIRoot/PScreen/Cache/List/Table")[0], "Name"));
        // Clean first asks for confirmation in a notify box.
        Scene.Tap("GUI/UIRoot/PScreen/Cache/Clean");
        Assert.True(Scene.Shown("GUI/UIRoot/Notify/CleanCache"));
        // Yes empties the cache list, closes the notify box and deletes the show file.
        Scene.Tap("GUI/UIRoot/Notify/CleanCache/Yes", () => Scene.Cells("GUI/UIRoot/PScreen/Cache/List/Table").Count == 0);
        Assert.False(Scene.Shown("GUI/UIRoot/Notify"));
        Assert.False(CAECache.HasFile("show", "show000007"));
        // The home cell loses its CacheDone badge over the following frames.
        Assert.True(Frames.Until(() => !Scene.Shown(cell + "/CacheDone")));
    }

    [Fact]
    public void EscapeWalksBackThroughTheActivitiesAndAsksToQuitOnHome()
    {
        StartHome();
        Scene.Tap(Home + "Tabs/Channels");
        // The first channel lists five shows.
        Scene.Tap(Home + "ChannelsPage/List/Table/000000", () => Scene.Cells(Ilk + "List/Table").Count == 5);
        string cell = Ilk + "List/Table/" + Scene.Cells(Ilk + "List/Table")[0].name;
        Scene.Tap(cell + "/Comments");
        Assert.True(Scene.Shown(Comments + "List"));
        // Each Escape, with one frame run, goes back one step: from comments to the category list,
        // then from the category list to the home tabs.
        foreach (string back in new[] { Ilk + "List", Home + "Tabs" })
        {
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame(0.05f);
            Assert.True(Scene.Shown(back) && !Scene.Shown(Comments + "List"));
        }
        Assert.False(Scene.Shown("GUI/UIRoot/Notify"));
        // A third Escape on home opens the quit box over the tabs. No closes it, and the tabs stay
        // shown.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame(0.05f);
        Assert.True(Scene.Shown("GUI/UIRoot/Notify/Quit") && Scene.Shown(Home + "Tabs"));
        Scene.Tap("GUI/UIRoot/Notify/Quit/No");
        Assert.False(Scene.Shown("GUI/UIRoot/Notify"));

        // The back button of an activity takes the same stack.
        Scene.Tap(Home + "Settings");
        // The Back button in settings returns to the tabs, as Escape does.
        Scene.Tap(Settings + "Back");
        Assert.True(Scene.Shown(Home + "Tabs") && !Scene.Shown(Settings + "Profile"));
    }

    [Fact]
    public void InSceneTestScriptsRunAndLogTheirReplies()
    {
        // Builds the scene with three in-scene test scripts and an Empty component added. It then
        // waits until both service replies are logged and the web image has its texture.
        Scene.Start(server.BaseURL, "Test_Service_ShowDetail", "Test_Service_Update", "Test_WebImage", "Empty");
        WebImage image = Scene.Find("Test_WebImage/webImage").GetComponent<WebImage>();
        Assert.True(Frames.Until(() => Scene.Log.Contains("[Response ShowDetail] : {\"result_code\":0") && Scene.Log.Contains("[Response Update] : {")
            && image.GetComponent<UITexture>().mainTexture != null));
        // The log is split on newlines so that Awake, Start and Update can be counted as whole
        // lines.
        string[] lines = Scene.Log.Split('\n');
        // Test_WebImage and Empty each log Awake and Start; Empty logs every Update.
        Assert.Equal(new[] { 2, 2 }, new[] { lines.Count(l => l == "Awake"), lines.Count(l => l == "Start") });
        Assert.True(lines.Contains("Update"));
    }

    /// <summary>
    /// Returns the draggable panel of a list. Pull(true) on it is a pull down, and Pull(false) a
    /// pull up.
    /// </summary>
    private static UIDraggablePanel Find(string _list)
    {
        return Scene.Find(_list).GetComponent<UIDraggablePanel>();
    }
}
