using System.Collections.Generic;
using UnityEngine;

namespace CallaVio.UniCAE.Web
{
    /// <summary>
    /// Named download pools, whose downloads run as coroutines on monoObj.
    /// </summary>
    public static class CAEDownloaderMgr
    {
        public static MonoBehaviour monoObj;

        private static Dictionary<string, CAEDownloaderPool> pools = new Dictionary<string, CAEDownloaderPool>();

        /// <summary>
        /// Creates a pool that runs at most _channels downloads at once, replacing one of that name.
        /// </summary>
        public static void CreatePool(string _name, int _channels)
        {
            pools[_name] = new CAEDownloaderPool(_channels);
        }

        /// <summary>
        /// The pool of that name, or null.
        /// </summary>
        public static CAEDownloaderPool FindPool(string _name)
        {
            CAEDownloaderPool pool;
            pools.TryGetValue(_name, out pool);
            return pool;
        }
    }

    /// <summary>
    /// Queue of downloads with a fixed number of channels. A waiting download starts when a channel
    /// is free, HIGH before NORMAL before LOW, in the order added within a priority; a finished,
    /// failed or cancelled download leaves the pool and frees its channel.
    /// </summary>
    public class CAEDownloaderPool
    {
        private int channels;
        private List<CAEDownloader> waiting = new List<CAEDownloader>();
        private List<CAEDownloader> running = new List<CAEDownloader>();

        public CAEDownloaderPool(int _channels)
        {
            channels = _channels;
        }

        public CAEDownloader AddTask(string _url, CAEDownloader.Priority _priority)
        {
            CAEDownloader downloader = new CAEDownloader(_url);
            downloader.priority = _priority;
            downloader.OnFinishInternal = OnDone;
            downloader.OnFailInternal = OnDone;
            downloader.OnCancelInternal = OnDone;
            waiting.Add(downloader);
            Next();
            return downloader;
        }

        /// <summary>
        /// The downloads of the pool in state _status.
        /// </summary>
        public List<CAEDownloader> List(CAEDownloader.Status _status)
        {
            List<CAEDownloader> result = waiting.FindAll(_downloader => _downloader.state == _status);
            result.AddRange(running.FindAll(_downloader => _downloader.state == _status));
            return result;
        }

        private void OnDone(CAEDownloader _downloader)
        {
            if (!running.Remove(_downloader))
            {
                waiting.Remove(_downloader);
            }
            Next();
        }

        private void Next()
        {
            while (running.Count < channels && waiting.Count > 0)
            {
                CAEDownloader next = waiting[0];
                foreach (CAEDownloader downloader in waiting)
                {
                    if (downloader.priority > next.priority)
                    {
                        next = downloader;
                    }
                }

                waiting.Remove(next);
                running.Add(next);
                CAEDownloaderMgr.monoObj.StartCoroutine(next.Start());
            }
        }
    }
}
