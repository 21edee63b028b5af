using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CallaVio.UniCAE.Storage
{
    /// <summary>
    /// Not-used-recently strategy: keeps at most maxCount files in its domain and gives back the
    /// ones used least recently for eviction.
    /// </summary>
    public class CacheStrategyNUR : ICacheStrategy
    {
        public int maxCount;

        /// <summary>
        /// File names from least to most recently used.
        /// </summary>
        private List<string> used = new List<string>();
        private string domainPath;

        /// <summary>
        /// The files already in the domain count as used in the order they were written.
        /// </summary>
        public void AttachDomain(string _domainPath)
        {
            domainPath = _domainPath;
            used = new DirectoryInfo(_domainPath).GetFiles()
                .OrderBy(_file => _file.LastWriteTimeUtc).Select(_file => _file.Name).ToList();
        }

        /// <summary>
        /// Marks _filename as just used and returns the names past maxCount, dropping them.
        /// </summary>
        public string[] AccessFile(string _domainpath, string _filename)
        {
            used.Remove(_filename);
            used.Add(_filename);

            int over = used.Count - maxCount;
            if (over <= 0)
            {
                return new string[0];
            }

            string[] evicted = used.GetRange(0, over).ToArray();
            used.RemoveRange(0, over);
            return evicted;
        }

        /// <summary>
        /// Forgets the files that are no longer in the domain.
        /// </summary>
        public void Flush()
        {
            used.RemoveAll(_name => !File.Exists(Path.Combine(domainPath, _name)));
        }
    }
}
