using System.Collections.Generic;

namespace CallaVio.UniCAE.Storage
{
    /// <summary>
    /// In-memory key-value store that hands objects from one screen to another.
    /// </summary>
    public static class CAEKVDB
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();

        public static void Set<T>(string _key, T _value)
        {
            values[_key] = _value;
        }

        /// <summary>
        /// The value under _key, or default(T) when there is none.
        /// </summary>
        public static T Get<T>(string _key)
        {
            return Get<T>(_key, default(T));
        }

        public static T Get<T>(string _key, T _default)
        {
            object value;
            return values.TryGetValue(_key, out value) ? (T)value : _default;
        }
    }
}
