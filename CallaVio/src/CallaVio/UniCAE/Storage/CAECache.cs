using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CallaVio.UniCAE.Storage
{
    /// <summary>
    /// File cache in domains, each a folder under Application.persistentDataPath. A domain with a
    /// strategy deletes the files that the strategy gives back after each save or load.
    /// </summary>
    public static class CAECache
    {
        public enum Strategy
        {
            NUR
        }

        private static Dictionary<string, ICacheStrategy> strategies = new Dictionary<string, ICacheStrategy>();

        public static void AddDomain(string _domain)
        {
            Directory.CreateDirectory(GetPath(_domain));
        }

        /// <summary>
        /// Gives the domain a new strategy of that kind and returns it.
        /// </summary>
        public static ICacheStrategy UseStrategy(string _domain, Strategy _strategy)
        {
            ICacheStrategy strategy = new CacheStrategyNUR();
            strategy.AttachDomain(GetPath(_domain));
            strategies[_domain] = strategy;
            return strategy;
        }

        public static bool HasFile(string _domain, string _name)
        {
            return File.Exists(Path.Combine(GetPath(_domain), _name));
        }

        /// <summary>
        /// Reads the file and hands its bytes to _onLoad before returning.
        /// </summary>
        public static void LoadFile(string _domain, string _name, Action<byte[]> _onLoad)
        {
            byte[] data = File.ReadAllBytes(Path.Combine(GetPath(_domain), _name));
            Access(_domain, _name);
            _onLoad(data);
        }

        /// <summary>
        /// Writes _data under _name, replacing the file kept there before.
        /// </summary>
        public static void SaveFile(string _domain, string _name, byte[] _data)
        {
            File.WriteAllBytes(Path.Combine(GetPath(_domain), _name), _data);
            Access(_domain, _name);
        }

        /// <summary>
        /// Deletes every file of the domain; the domain stays, empty.
        /// </summary>
        public static void ClearDomain(string _domain)
        {
            string path = GetPath(_domain);
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            Directory.CreateDirectory(path);

            ICacheStrategy strategy;
            if (strategies.TryGetValue(_domain, out strategy))
            {
                strategy.Flush();
            }
        }

        public static string GetPath(string _domain)
        {
            return Path.Combine(Application.persistentDataPath, _domain);
        }

        private static void Access(string _domain, string _name)
        {
            ICacheStrategy strategy;
            if (!strategies.TryGetValue(_domain, out strategy))
            {
                return;
            }

            string path = GetPath(_domain);
            foreach (string evicted in strategy.AccessFile(path, _name))
            {
                File.Delete(Path.Combine(path, evicted));
            }
        }
    }
}
