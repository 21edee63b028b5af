using UnityEngine;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Web;

/// <summary>
/// Shows a picture from the web on the UITexture beside it: from the "webimage" cache domain when
/// kept there, otherwise downloaded through the "webimage" pool and kept.
/// </summary>
public class WebImage : MonoBehaviour
{
    private const string DOMAIN = "webimage";

    /// <summary>
    /// The picture asked for last; a download of an earlier one is not shown when it ends.
    /// </summary>
    public string url;

    public void Request(string _url)
    {
        this.url = _url;
        // The escaped url is a file name, e.g. "http%3A%2F%2Fimages.example%2Favatar%2F50%2F0".
        string name = System.Uri.EscapeDataString(_url);
        if (CAECache.HasFile(DOMAIN, name))
        {
            CAECache.LoadFile(DOMAIN, name, (byte[] _bytes) => { this.Show(_url, _bytes); });
            return;
        }

        CAEDownloader downloader = CAEDownloaderMgr.FindPool(DOMAIN).AddTask(_url, CAEDownloader.Priority.NORMAL);
        downloader.OnFinish = (CAEDownloader _downloader) =>
        {
            CAECache.SaveFile(DOMAIN, name, _downloader.bytes);
            this.Show(_url, _downloader.bytes);
        };
        downloader.OnFail = (CAEDownloader _downloader) =>
        {
            CAELog.LogWarning(this, "Download picture fail : " + _downloader.error);
        };
    }

    public void Clear()
    {
        this.url = null;
        this.GetComponent<UITexture>().mainTexture = null;
    }

    private void Show(string _url, byte[] _bytes)
    {
        if (_url != this.url)
        {
            return;
        }
        Texture2D texture = new Texture2D(0, 0, TextureFormat.RGB24, false, false);
        texture.LoadImage(_bytes);
        this.GetComponent<UITexture>().mainTexture = texture;
    }
}
