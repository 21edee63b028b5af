// Stand-in for the Unity engine (UnityEngine), web requests: WWW and WWWForm over HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// One request (GET, or POST of a form; file:// reads the disk), run on a background task;
    /// its results show once isDone.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        static HttpClient client = new HttpClient();

        string url;
        byte[] data;
        string failure;
        volatile float loaded;
        volatile bool done;

        public WWW(string _url) : this(_url, null)
        {
        }

        public WWW(string _url, WWWForm _form)
        {
            url = _url;
            Task.Run(() => Fetch(_form));
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>
        /// Share of the body received, 0..1.
        /// </summary>
        public float progress
        {
            get { return loaded; }
        }

        /// <summary>
        /// Null on success; the HTTP status or the exception message otherwise.
        /// </summary>
        public string error
        {
            get { return done ? failure : null; }
        }

        public byte[] bytes
        {
            get { return done ? data : null; }
        }

        public string text
        {
            get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>
        /// Always null: the stand-in cannot read asset bundles.
        /// </summary>
        public AssetBundle assetBundle
        {
            get { return null; }
        }

        public AudioClip audioClip
        {
            get { return GetAudioClip(true, false); }
        }

        /// <summary>
        /// An empty clip: the stand-in decodes no compressed audio.
        /// </summary>
        public AudioClip GetAudioClip(bool _threeD, bool _stream)
        {
            return new AudioClip();
        }

        public AudioClip GetAudioClip(bool _threeD, bool _stream, AudioType _audioType)
        {
            return GetAudioClip(_threeD, _stream);
        }

        public void Dispose()
        {
            // Unlike Unity, whose Dispose aborts a download still in progress, this stub only
            // drops the received bytes: the background fetch keeps running, and when it finishes
            // it may fill them in again.
            data = null;
        }

        async Task Fetch(WWWForm _form)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    data = File.ReadAllBytes(url.Substring("file://".Length));
                }
                else
                {
                    HttpRequestMessage request = new HttpRequestMessage(_form == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (_form != null)
                    {
                        request.Content = new FormUrlEncodedContent(_form.fields);
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                    using (Stream body = await response.Content.ReadAsStreamAsync())
                    {
                        long total = response.Content.Headers.ContentLength ?? 0;
                        MemoryStream received = new MemoryStream();
                        byte[] buffer = new byte[16384];
                        int n;
                        while ((n = await body.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            received.Write(buffer, 0, n);
                            loaded = total > 0 ? Math.Min(1f, (float)received.Length / total) : 0f;
                        }
                        data = received.ToArray();
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            loaded = 1f;
            done = true;
        }
    }

    /// <summary>
    /// Fields of a form, sent as application/x-www-form-urlencoded.
    /// </summary>
    public sealed class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string _fieldName, string _value)
        {
            fields.Add(new KeyValuePair<string, string>(_fieldName, _value));
        }

        public void AddField(string _fieldName, int _i)
        {
            AddField(_fieldName, _i.ToString());
        }
    }
}
