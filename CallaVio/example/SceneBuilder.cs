using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using CallaVio.UniCAE.Logger;

/// <summary>
/// The main scene as the Unity scene held it: the app's objects with their inspector values, the
/// GUI's screens with their buttons, one cell prefab per list, and the blank placeholder art that
/// the zone loads as resources.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Scene (room) and presenter (avatar) ids of the server stand-in's seed data.
    /// </summary>
    public static readonly uint[] SceneIDs = { 1, 2 };
    public static readonly uint[] PresenterIDs = { 1, 2 };

    private static readonly string[] expressions = { "Blink", "Brow Lowerer", "Jaw Lowerer",
        "Lip Corner Depressor Happy", "Lip Corner Depressor Sad", "Lip Stretcher Joker",
        "Lip Stretcher Kiss", "Outer Brow Raiser", "Upper Lip Raiser" };

    private static List<GameObject> roots;
    private static GameObject guiEvent;
    private static GameObject appearance;

    #region Resources
    /// <summary>
    /// Registers the constants file ("constants"), the share text ("share"), the zone's camera
    /// (tagged MainCamera) and lights, one room R&lt;n&gt; per scene id and one avatar C&lt;n&gt; per presenter
    /// id.
    /// </summary>
    public static void RegisterArt()
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        EngineHost.RegisterResource("constants", new TextAsset(File.ReadAllText(Path.Combine(folder, "constants.json"))));
        EngineHost.RegisterResource("share", new TextAsset(File.ReadAllText(Path.Combine(folder, "share.txt"))));

        GameObject camera = new GameObject("ZoneCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.localPosition = new Vector3(0f, 3f, -3f);
        EngineHost.RegisterResource("ZoneCamera", camera);
        EngineHost.RegisterResource("ZoneLight", new GameObject("ZoneLight"));
        EngineHost.RegisterResource("ZoneLight_Horrible", new GameObject("ZoneLight_Horrible"));

        foreach (uint id in SceneIDs)
        {
            GameObject room = new GameObject("R" + id);
            GameObject screen = Chain(room, "root", "screen");
            screen.AddComponent<Renderer>().sharedMaterial = new Material { name = "tv", mainTexture = new Texture2D(4, 4) };
            EngineHost.RegisterResource(room.name, room);
        }
        foreach (uint id in PresenterIDs)
        {
            EngineHost.RegisterResource("C" + id, Avatar(id));
        }
    }

    /// <summary>
    /// Names of the comment animations: ATVZone plays "c" + (presenter + 1) + "r" + (scene + 1)
    /// + "-good" or "-bad", e.g. "c2r3-good" for presenter 1 in scene 2.
    /// </summary>
    public static List<string> ClipNames(uint _presenterID)
    {
        List<string> names = new List<string>();
        foreach (uint scene in SceneIDs)
        {
            names.Add("c" + (_presenterID + 1) + "r" + (scene + 1) + "-good");
            names.Add("c" + (_presenterID + 1) + "r" + (scene + 1) + "-bad");
        }
        return names;
    }

    /// <summary>
    /// The bones ATVAvatarModel looks up, two finger chains of four joints under each hand, and the
    /// face: "Neutral Face" with its eyes, and each expression with a mesh of the same size.
    /// </summary>
    private static GameObject Avatar(uint _id)
    {
        GameObject avatar = new GameObject("C" + _id);
        GameObject root = Chain(avatar, "root");
        Animation animation = root.AddComponent<Animation>();
        foreach (string clip in ClipNames(_id))
        {
            animation.AddClip(new AnimationClip(), clip);
        }

        GameObject hip = Chain(root, "HIP_CENTER");
        GameObject shoulders = Chain(hip, "SPINE", "CHEST", "SHOULDER_CENTER");
        foreach (string side in new string[] { "LEFT", "RIGHT" })
        {
            Chain(hip, "HIP_" + side, "KNEE_" + side, "ANKLE_" + side, "FOOT_" + side);
            GameObject hand = Chain(shoulders, "SHOULDER_" + side, "ELBOW_" + side, "WRIST_" + side, "HAND_" + side);
            Chain(hand, "THUMB1", "THUMB2", "THUMB3", "THUMB4");
            Chain(hand, "INDEX1", "INDEX2", "INDEX3", "INDEX4");
        }

        GameObject head = Chain(shoulders, "HEAD");
        GameObject face = Chain(head, "Neutral Face");
        FaceMesh(face, 0f);
        Chain(face, "eye-left");
        Chain(face, "eye-right");
        for (int i = 0; i < expressions.Length; i++)
        {
            FaceMesh(Chain(head, expressions[i]), 0.01f * (i + 1));
        }
        return avatar;
    }

    /// <summary>
    /// A three-vertex mesh, moved forward by _shift.
    /// </summary>
    private static void FaceMesh(GameObject _go, float _shift)
    {
        Mesh mesh = new Mesh();
        mesh.name = _go.name;
        mesh.vertices = new Vector3[] { new Vector3(-0.1f, 0f, _shift), new Vector3(0.1f, 0f, _shift), new Vector3(0f, 0.1f, _shift) };
        Vector3 back = new Vector3(0f, 0f, -1f);
        mesh.normals = new Vector3[] { back, back, back };
        _go.AddComponent<MeshFilter>().sharedMesh = mesh;
    }
    #endregion

    #region Scene
    /// <summary>
    /// Creates the scene (inactive while its inspector values are set, then woken in this order:
    /// services, App, Zone, GUI) with one GameObject more per name in _extras holding the component
    /// of that name; returns the roots.
    /// </summary>
    public static GameObject[] Build(params string[] _extras)
    {
        roots = new List<GameObject>();
        TextAsset constants = Resources.Load("constants") as TextAsset;

        CAELogObj log = Root("CAELogObj").AddComponent<CAELogObj>();
        log.level = CAELog.LogLevel.ALL;
        log.logType = CAELogObj.LogType.CONSOLE;
        Root("CAECacheObj").AddComponent<CAECacheObj>().domains = new string[] { "history", "show" };
        CAECacheNURObj nur = Root("CAECacheNURObj").AddComponent<CAECacheNURObj>();
        nur.domains = new string[] { "webimage" };
        nur.maxCount = new int[] { 200 };
        CAEDownloaderObj downloader = Root("CAEDownloaderObj").AddComponent<CAEDownloaderObj>();
        downloader.pools = new string[] { "show", "webimage" };
        downloader.channels = new int[] { 1, 4 };
        Root("CAESocialObj").AddComponent<CAESocialObj>();
        Root("CAEAnalyticsObj").AddComponent<CAEAnalyticsObj>().setting = constants;
        AudioCenter audio = Root("AudioCenter").AddComponent<AudioCenter>();
        List<AudioClip> clips = new List<AudioClip>();
        foreach (uint id in PresenterIDs)
        {
            clips.AddRange(ClipNames(id).ConvertAll(_name => AudioClip.Create(_name, 4410, 1, 44100, false, false)));
        }
        audio.clips = clips.ToArray();

        // The status manager and input come first: their Start runs before App starts the home.
        GameObject app = Root("App");
        app.AddComponent<ATVShowCacheStatusMgr>();
        app.AddComponent<ATVInput>();
        CAEConstantObj constantObj = app.AddComponent<CAEConstantObj>();
        constantObj.TestingConfig = constants;
        constantObj.ActiveIndex = 1;
        app.AddComponent<ZoneMessageCenter>();
        App appScript = app.AddComponent<App>();
        appScript.caeConstantObj = constantObj;

        GameObject zone = Root("Zone");
        zone.AddComponent<AudioSource>();
        zone.AddComponent<ATVZone>();

        guiEvent = Root("GUI");
        guiEvent.AddComponent<V3_GUIEvent>();
        appearance = Chain(guiEvent, "UIRoot");
        appearance.AddComponent<UIRoot>().manualHeight = 960;
        V3_GuiAppearance ui = appearance.AddComponent<V3_GuiAppearance>();
        BuildPortrait(ui);
        appScript.VersionLabel = Label(ui.activitySettings, "Version", string.Empty);
        BuildLandscape(ui);
        ui.msgScreen = Chain(appearance, "Notify");
        ui.notifyCleanCache = Label(ui.msgScreen, "CleanCache", "Clean the offline cache?").gameObject;
        Tap(Chain(ui.notifyCleanCache, "Yes"), "CleanCache", "HideNotify");
        Tap(Chain(ui.notifyCleanCache, "No"), "HideNotify");
        ui.notifyQuit = Label(ui.msgScreen, "Quit", "Quit CallaVio?").gameObject;
        Tap(Chain(ui.notifyQuit, "No"), "HideNotify");

        foreach (string name in _extras)
        {
            Type type = typeof(App).Assembly.GetType(name);
            if (null == type || !typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                throw new ArgumentException("No component named " + name);
            }
            GameObject go = Root(name);
            object script = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.FieldType == typeof(WebImage))
                {
                    field.SetValue(script, Image(go, field.Name));
                }
            }
        }

        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
        return roots.ToArray();
    }

    /// <summary>
    /// The GameObject at a hierarchy path whose first name is a root's, e.g.
    /// "GUI/UIRoot/PScreen/Home/Tabs/Hot"; null when there is none.
    /// </summary>
    public static GameObject Find(string _path)
    {
        string[] parts = _path.Split(new char[] { '/' }, 2);
        foreach (GameObject root in EngineHost.Roots)
        {
            Transform found = root.name != parts[0] ? null : (parts.Length == 1 ? root.transform : root.transform.Find(parts[1]));
            if (null != found)
            {
                return found.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Home (recommend panel, new/hot/channels pages and their tabs), ilk, cache, comments and
    /// settings activities.
    /// </summary>
    private static void BuildPortrait(V3_GuiAppearance _ui)
    {
        _ui.pScreen = Chain(appearance, "PScreen");
        Transform showCell = ShowCell();

        _ui.activityHome = Chain(_ui.pScreen, "Home");
        GameObject tabs = Chain(_ui.activityHome, "Tabs");
        Tap(Chain(tabs, "New"), "ShowNewPage");
        Tap(Chain(tabs, "Hot"), "ShowHotPage");
        Tap(Chain(tabs, "Channels"), "ShowChannelsPage");
        Tap(Chain(_ui.activityHome, "Cache"), "CacheRefresh", "ShowCacheActivity");
        Tap(Chain(_ui.activityHome, "Settings"), "ShowSettingsActivity");
        GameObject recommend = Chain(_ui.activityHome, "Recommend");
        _ui.recommendPanel = recommend.AddComponent<V3_RecommendPanel>();
        _ui.recommendPanel.table = Chain(recommend, "Table").AddComponent<UITable>();
        GameObject recommendCell = Template("RecommendCell");
        PromotionCell(recommendCell, "PlayShow");
        _ui.recommendPanel.cellPrefab = Prefab(recommendCell);
        _ui.newShowPage = Chain(_ui.activityHome, "NewPage");
        _ui.newShowPanel = ShowList(_ui.newShowPage, showCell, "RefreshLatestNew", "RefreshEarlyNew");
        _ui.hotShowPage = Chain(_ui.activityHome, "HotPage");
        _ui.hotShowPanel = ShowList(_ui.hotShowPage, showCell, "RefreshLatestHot", "RefreshEarlyHot");
        _ui.channelsPage = Chain(_ui.activityHome, "ChannelsPage");
        GameObject channels = Chain(_ui.channelsPage, "List");
        _ui.channelPanel = channels.AddComponent<V3_ChannelListPanel>();
        _ui.channelPanel.table = Chain(channels, "Table").AddComponent<UITable>();
        GameObject channelCell = Template("ChannelCell");
        channelCell.AddComponent<V3_UIData>();
        Tap(channelCell, "IlkRefresh", "ShowIlkActivity");
        Label(channelCell, "name", string.Empty);
        Label(channelCell, "count", string.Empty);
        Image(channelCell, "pict");
        _ui.channelPanel.cellPrefab = Prefab(channelCell);

        _ui.activityIlk = Chain(_ui.pScreen, "Ilk");
        _ui.ilkTitle = Label(_ui.activityIlk, "Title", string.Empty);
        _ui.ilkPanel = ShowList(_ui.activityIlk, showCell, "RefreshLatestIlk", "RefreshEarlyIlk");
        _ui.ilkPanel.gameObject.AddComponent<V3_UIData>();
        Tap(Chain(_ui.activityIlk, "Back"), "ShowPreviousActivity");

        _ui.activityCache = Chain(_ui.pScreen, "Cache");
        GameObject cache = Chain(_ui.activityCache, "List");
        _ui.cachePanel = cache.AddComponent<V3_CacheListPanel>();
        _ui.cachePanel.cellPrefab = showCell;
        _ui.cachePanel.table = Chain(cache, "Table").AddComponent<UITable>();
        Tap(Chain(_ui.activityCache, "Clean"), "NotifyCleanCache");
        Tap(Chain(_ui.activityCache, "Back"), "ShowPreviousActivity");

        _ui.activityComments = Chain(_ui.pScreen, "Comments");
        _ui.activityComments.AddComponent<V3_UIData>();
        GameObject comments = Chain(_ui.activityComments, "List");
        _ui.commentsPanel = comments.AddComponent<V3_CommentsListPanel>();
        _ui.commentsPanel.table = Chain(comments, "Table").AddComponent<UITable>();
        _ui.commentsPanel.showName = Label(_ui.activityComments, "ShowName", string.Empty);
        _ui.commentsPanel.totle = Label(_ui.activityComments, "Total", string.Empty);
        _ui.commentsPanel.input = Chain(_ui.activityComments, "Input").AddComponent<UIInput>();
        GameObject commentCell = Template("CommentCell");
        Label(commentCell, "nickname", string.Empty);
        Label(commentCell, "content", string.Empty);
        Label(commentCell, "time", string.Empty);
        Image(commentCell, "pict");
        _ui.commentsPanel.cellPrefab = Prefab(commentCell);
        Tap(Chain(_ui.activityComments, "More"), "RefreshEarlyComments");
        Tap(Chain(_ui.activityComments, "Submit"), "SubmitComment");
        Tap(Chain(_ui.activityComments, "Back"), "ShowPreviousActivity");

        _ui.activitySettings = Chain(_ui.pScreen, "Settings");
        GameObject profile = Chain(_ui.activitySettings, "Profile");
        _ui.userProfilePanel = profile.AddComponent<V3_UserProfilePanel>();
        _ui.userProfilePanel.userPict = Image(profile, "Pict");
        _ui.userProfilePanel.nickname = Label(profile, "Nickname", "Not logged in");
        _ui.userProfilePanel.loginBtn = Tap(Chain(profile, "Login"), "Login");
        _ui.userProfilePanel.logoutBtn = Tap(Chain(profile, "Logout"), "Logout");
        Tap(Chain(_ui.activitySettings, "Back"), "ShowPreviousActivity");
    }

    /// <summary>
    /// Front-ads activity with its picture; zone activity with the TV picture, the subtitle, the
    /// HUD with its buttons and promotion cells, and the comment page.
    /// </summary>
    private static void BuildLandscape(V3_GuiAppearance _ui)
    {
        _ui.lScreen = Chain(appearance, "LScreen");
        _ui.activityFrontAds = Chain(_ui.lScreen, "FrontAds");
        _ui.frontAdsImage = Image(_ui.activityFrontAds, "Image");

        GameObject zone = Chain(_ui.lScreen, "Zone");
        _ui.activityZone = zone.AddComponent<V3_ZoneActivity>();
        Chain(zone, "TVTexture").AddComponent<UITexture>();
        Tap(Chain(zone, "Picture"), "ZonePause");
        _ui.subtitle = Label(zone, "Subtitle", string.Empty);
        _ui.zoneHUDPanel = Chain(zone, "HUD");
        Tap(Chain(_ui.zoneHUDPanel, "Back"), "ZoneBack");
        Tap(Chain(_ui.zoneHUDPanel, "Play"), "ZonePlay");
        Tap(Chain(_ui.zoneHUDPanel, "AutoPlay"), "ZoneAutoPlay");
        Tap(Chain(_ui.zoneHUDPanel, "Like"), "Like");
        Tap(Chain(_ui.zoneHUDPanel, "UnLike"), "UnLike");
        Tap(Chain(_ui.zoneHUDPanel, "Share"), "Share");
        Tap(Chain(_ui.zoneHUDPanel, "Comment"), "ZoneOpenComment");
        GameObject promotions = Chain(_ui.zoneHUDPanel, "Promotions");
        _ui.activityZone.promotionCell = new V3_PromotionCell[3];
        for (int i = 0; i < 3; i++)
        {
            _ui.activityZone.promotionCell[i] = PromotionCell(Chain(promotions, "Cell" + i), "ZonePlayPromotion");
        }
        _ui.activityZone.commentPage = Chain(zone, "CommentPage");
        _ui.activityZone.input = Chain(_ui.activityZone.commentPage, "Input").AddComponent<UIInput>();
        Tap(Chain(_ui.activityZone.commentPage, "Submit"), "ZoneSubmitComment");
        Tap(Chain(_ui.activityZone.commentPage, "Close"), "ZoneCloseComment");
    }

    /// <summary>
    /// A show list: the panel, its dragging and pull-to-refresh, and a table of cells.
    /// </summary>
    private static V3_ShowListPanel ShowList(GameObject _page, Transform _cellPrefab, string _pullDown, string _pullUp)
    {
        GameObject go = Chain(_page, "List");
        go.AddComponent<UIPanel>();
        go.AddComponent<UIDraggablePanel>();
        go.AddComponent<UIPullRefresh>();
        V3_ShowListPanel panel = go.AddComponent<V3_ShowListPanel>();
        panel.offset = 300f;
        panel.cellPrefab = _cellPrefab;
        panel.table = Chain(go, "Table").AddComponent<UITable>();
        panel.pullDownRefreshEvent = _pullDown;
        panel.pullUpRefreshEvent = _pullUp;
        return panel;
    }

    /// <summary>
    /// The show cell prefab: a tap plays the show; Like, UnLike, Comments and Category are buttons.
    /// </summary>
    private static Transform ShowCell()
    {
        GameObject go = Template("ShowCell");
        go.AddComponent<V3_UIData>();
        Tap(go, "PlayShow");
        V3_ShowCell cell = go.AddComponent<V3_ShowCell>();
        cell.webImage = Image(go, "Pict");
        cell.showName = Label(go, "Name", string.Empty);
        cell.uploadTime = Label(go, "Date", string.Empty);
        cell.size = Label(go, "Size", string.Empty);
        cell.duration = Label(go, "Duration", string.Empty);
        cell.like = Label(Tap(Chain(go, "Like"), "Like"), null, string.Empty);
        cell.unlike = Label(Tap(Chain(go, "UnLike"), "UnLike"), null, string.Empty);
        cell.comments = Label(Tap(Chain(go, "Comments"), "RefreshLatestComments", "ShowCommentsActivity"), null, string.Empty);
        cell.categoryName = Label(Tap(Chain(go, "Category"), "IlkRefresh", "ShowIlkActivity"), null, string.Empty);
        cell.categotyPict = Chain(go, "CategoryPict").AddComponent<UISprite>();
        cell.cacheDone = Chain(go, "CacheDone").AddComponent<UISprite>();
        cell.cacheWait = Chain(go, "CacheWait").AddComponent<UISprite>();
        cell.progress = Chain(go, "Progress").AddComponent<UISlider>();
        // The download badges are hidden until a show list shows the cell's cache state.
        cell.cacheDone.gameObject.SetActive(false);
        cell.cacheWait.gameObject.SetActive(false);
        cell.progress.gameObject.SetActive(false);
        return Prefab(go);
    }

    /// <summary>
    /// A show's name and picture whose tap sends _message with the cell's data.
    /// </summary>
    private static V3_PromotionCell PromotionCell(GameObject _go, string _message)
    {
        _go.AddComponent<V3_UIData>();
        Tap(_go, _message);
        V3_PromotionCell cell = _go.AddComponent<V3_PromotionCell>();
        cell.nameLabel = Label(_go, "Name", string.Empty);
        cell.webImage = Image(_go, "Pict");
        return cell;
    }
    #endregion

    #region Helpers
    /// <summary>
    /// A root of the scene, inactive until Build has set it up.
    /// </summary>
    private static GameObject Root(string _name)
    {
        GameObject go = Template(_name);
        roots.Add(go);
        return go;
    }

    private static GameObject Template(string _name)
    {
        GameObject go = new GameObject(_name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Makes the template a prefab (a resource under "prefabs/") that the panels copy.
    /// </summary>
    private static Transform Prefab(GameObject _template)
    {
        EngineHost.RegisterResource("prefabs/" + _template.name, _template);
        _template.SetActive(true);
        return _template.transform;
    }

    /// <summary>
    /// A chain of children, each under the one before; returns the last.
    /// </summary>
    private static GameObject Chain(GameObject _parent, params string[] _names)
    {
        foreach (string name in _names)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = _parent.transform;
            _parent = go;
        }
        return _parent;
    }

    /// <summary>
    /// A label on a new child named _name, or on _parent itself when _name is null.
    /// </summary>
    private static UILabel Label(GameObject _parent, string _name, string _text)
    {
        UILabel label = (null == _name ? _parent : Chain(_parent, _name)).AddComponent<UILabel>();
        label.text = _text;
        return label;
    }

    private static WebImage Image(GameObject _parent, string _name)
    {
        GameObject go = Chain(_parent, _name);
        go.AddComponent<UITexture>();
        return go.AddComponent<WebImage>();
    }

    /// <summary>
    /// One UIButtonMessage per message, aimed at V3_GUIEvent when it has a method of that name,
    /// otherwise at V3_GuiAppearance; a click sends them in this order.
    /// </summary>
    private static GameObject Tap(GameObject _go, params string[] _messages)
    {
        foreach (string message in _messages)
        {
            UIButtonMessage button = _go.AddComponent<UIButtonMessage>();
            button.target = null != typeof(V3_GUIEvent).GetMethod(message) ? guiEvent : appearance;
            button.functionName = message;
        }
        return _go;
    }
    #endregion
}
