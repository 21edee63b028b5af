// Stands in for the app's web server: answers the requests of the app's services and serves the show files and pictures in data/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

/// <summary>
/// Keeps the seed data in memory (comments and likes change it) and answers each request by its path,
/// whatever the host, so requests sent through the proxy setting are answered too.
/// </summary>
public static class Program
{
    private static readonly string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
    private static string baseURL;
    private static JsonArray categories;
    private static List<JsonObject> shows;
    private static List<JsonObject> comments;
    private static JsonObject seed;
    private static int lastCommentID;
    private static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>
    /// Port from the first argument, else GAME_SERVER_PORT, else 8400; answers until stopped.
    /// </summary>
    public static void Main(string[] _args)
    {
        string port = _args.Length > 0 ? _args[0] : (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8400");
        baseURL = "http://127.0.0.1:" + port + "/";
        seed = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "seed.json"))).AsObject();
        categories = seed["categories"].AsArray();
        shows = seed["shows"].AsArray().Select(_n => _n.AsObject()).ToList();
        comments = seed["comments"].AsArray().Select(_n => _n.AsObject()).ToList();
        lastCommentID = comments.Max(_c => (int)_c["comment_id"]);

        HttpListener listener = new HttpListener();
        // The wildcard host lets requests for other hosts (update.example, images.example) through.
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        Console.WriteLine("GameServer answering on " + baseURL);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Answer(context);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                context.Response.Abort();
            }
        }
    }

    private static void Answer(HttpListenerContext _context)
    {
        string path = _context.Request.Url.AbsolutePath.TrimStart('/');
        string body = new StreamReader(_context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        NameValueCollection form = HttpUtility.ParseQueryString(body);
        Console.WriteLine(_context.Request.HttpMethod + " " + _context.Request.Url + " " + body);

        JsonNode reply = Reply(path, form);
        if (reply != null)
        {
            Send(_context, 200, "application/json", Encoding.UTF8.GetBytes(reply.ToJsonString(plain)));
            return;
        }
        string file = Path.GetFullPath(Path.Combine(dataDir, path));
        if (file.StartsWith(dataDir + Path.DirectorySeparatorChar) && File.Exists(file))
        {
            Send(_context, 200, "application/octet-stream", File.ReadAllBytes(file));
            return;
        }
        Send(_context, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
    }

    /// <summary>
    /// The JSON reply of one service, or null when the path names none.
    /// </summary>
    private static JsonNode Reply(string _path, NameValueCollection _form)
    {
        JsonObject show = shows.Find(_s => (string)_s["show_id"] == _form["show_id"]);
        switch (_path)
        {
            case "NewShowListReqProcessor.php":
                return ShowPage(Newest(shows), _form);
            case "HotShowListReqProcessor.php":
                return ShowPage(shows.OrderByDescending(_s => (int)_s["likes_up"]).ThenByDescending(_s => (string)_s["date"]), _form);
            case "ProcessAppShowListReq.php":
                return ShowPage(Newest(shows.Where(_s => (string)_s["category_id"] == _form["category_id"])), _form);
            case "RecommendListReqProcessor.php":
                return Ok("shows", new JsonArray(seed["recommend"].AsArray().Select(_id => (JsonNode)ShowJson(shows.Find(_s => (string)_s["show_id"] == (string)_id))).ToArray()));
            case "CategoryReqProcessor.php":
                return Ok("category", new JsonArray(categories.Select(_c => (JsonNode)CategoryJson(_c.AsObject(), true)).ToArray()));
            case "ShowCommentReqProcessor.php":
                return Ok("comments", new JsonArray(Page(CommentsOf(_form["show_id"]), _form).Select(_c => (JsonNode)CommentJson(_c)).ToArray()));
            case "CommentProcess.php":
                if (show == null)
                    return Error(1);
                comments.Add(new JsonObject {
                    ["comment_id"] = ++lastCommentID, ["show_id"] = _form["show_id"], ["content"] = _form["content"],
                    ["date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ["user"] = new JsonObject { ["id"] = _form["user_id"], ["nickname"] = _form["user_nickname"], ["pict"] = _form["user_pict"] } });
                return Ok(null, null);
            case "LikeReqProcessor.php":
                if (show == null)
                    return Error(1);
                string key = _form["like"] == "1" ? "likes_up" : "likes_down";
                show[key] = (int)show[key] + 1;
                return Ok(null, null);
            case "show/forward":
                return show == null ? Error(1) : Ok(null, null);
            case "show/detail":
                if (show == null)
                    return Error(1);
                JsonObject detail = Ok("show", ShowJson(show));
                detail["data"]["comments"] = new JsonArray(CommentsOf((string)show["show_id"]).Select(_c => (JsonNode)CommentJson(_c)).ToArray());
                return detail;
            case "AdsFrontPicReqProcessor.php":
                JsonObject front = seed["front_ad"].DeepClone().AsObject();
                front["x1"] = URL((string)front["x1"]);
                return new JsonObject { ["result_code"] = 0, ["data"] = front };
            case "AdsPostNativeReqProcess.php":
                JsonObject native = seed["native_ad"].DeepClone().AsObject();
                native["url"] = URL((string)native["url"]);
                return new JsonObject { ["result_code"] = 0, ["data"] = native };
            case "ProcessRecommendAfterPlay.php":
                if (show == null)
                    return Error(1);
                // Up to three other shows of the played show's category, newest first.
                IEnumerable<JsonObject> others = Newest(shows.Where(_s => _s != show && (string)_s["category_id"] == (string)show["category_id"])).Take(3);
                return Ok("shows", new JsonArray(others.Select(_s => (JsonNode)ShowJson(_s)).ToArray()));
            case "funjam":
                return seed["update"].DeepClone();
        }
        return null;
    }

    private static IEnumerable<JsonObject> Newest(IEnumerable<JsonObject> _shows)
    {
        return _shows.OrderByDescending(_s => (string)_s["date"]);
    }

    /// <summary>
    /// The items from the form's index (first item), offset (count) of them.
    /// </summary>
    private static IEnumerable<JsonObject> Page(IEnumerable<JsonObject> _items, NameValueCollection _form)
    {
        return _items.Skip(int.Parse(_form["index"] ?? "0")).Take(int.Parse(_form["offset"] ?? "0"));
    }

    private static JsonObject ShowPage(IEnumerable<JsonObject> _shows, NameValueCollection _form)
    {
        return Ok("shows", new JsonArray(Page(_shows, _form).Select(_s => (JsonNode)ShowJson(_s)).ToArray()));
    }

    /// <summary>
    /// A show's comments, newest first.
    /// </summary>
    private static IEnumerable<JsonObject> CommentsOf(string _showID)
    {
        return comments.Where(_c => (string)_c["show_id"] == _showID).OrderByDescending(_c => (int)_c["comment_id"]);
    }

    private static JsonObject ShowJson(JsonObject _show)
    {
        string pict = URL((string)_show["pict"]);
        FileInfo file = new FileInfo(Path.Combine(dataDir, (string)_show["url"]));
        return new JsonObject {
            ["show_id"] = (string)_show["show_id"], ["name"] = (string)_show["name"],
            ["category"] = CategoryJson(categories.First(_c => (string)_c["category_id"] == (string)_show["category_id"]).AsObject(), false),
            ["pict"] = new JsonArray("x3:" + pict), ["url"] = new JsonArray(URL((string)_show["url"])),
            ["comments"] = CommentsOf((string)_show["show_id"]).Count(),
            ["likes_up"] = (int)_show["likes_up"], ["likes_down"] = (int)_show["likes_down"],
            ["scene_id"] = (int)_show["scene_id"], ["presenter_id"] = (int)_show["presenter_id"],
            ["share_pict"] = pict, ["date"] = (string)_show["date"],
            ["show_size"] = file.Exists ? file.Length : 0, ["show_duration"] = (int)_show["show_duration"] };
    }

    /// <summary>
    /// A category with its place in the list; the category list also gives its show count and picture.
    /// </summary>
    private static JsonObject CategoryJson(JsonObject _category, bool _full)
    {
        string id = (string)_category["category_id"];
        JsonObject json = new JsonObject {
            ["category_id"] = id, ["name"] = (string)_category["name"],
            ["index"] = categories.IndexOf(_category), ["color"] = (string)_category["color"] };
        if (_full)
        {
            json["count"] = shows.Count(_s => (string)_s["category_id"] == id);
            json["pic_url"] = URL((string)_category["pic_url"]);
        }
        return json;
    }

    private static JsonObject CommentJson(JsonObject _comment)
    {
        JsonObject user = _comment["user"].AsObject();
        return new JsonObject {
            ["comment_id"] = (int)_comment["comment_id"], ["content"] = (string)_comment["content"], ["date"] = (string)_comment["date"],
            ["user"] = new JsonObject { ["id"] = (string)user["id"], ["nickname"] = (string)user["nickname"], ["pict"] = URL((string)user["pict"]) } };
    }

    /// <summary>
    /// A seed path made into a URL of this server; full URLs and empty values stay as they are.
    /// </summary>
    private static string URL(string _path)
    {
        if (string.IsNullOrEmpty(_path) || _path.StartsWith("http"))
            return _path;
        return baseURL + _path;
    }

    private static JsonObject Ok(string _key, JsonNode _value)
    {
        JsonObject data = new JsonObject();
        if (_key != null)
            data[_key] = _value;
        return new JsonObject { ["result_code"] = 0, ["data"] = data };
    }

    private static JsonObject Error(int _code)
    {
        return new JsonObject { ["result_code"] = _code };
    }

    private static void Send(HttpListenerContext _context, int _status, string _type, byte[] _bytes)
    {
        _context.Response.StatusCode = _status;
        _context.Response.ContentType = _type;
        _context.Response.ContentLength64 = _bytes.Length;
        _context.Response.OutputStream.Write(_bytes, 0, _bytes.Length);
        _context.Response.Close();
    }
}
