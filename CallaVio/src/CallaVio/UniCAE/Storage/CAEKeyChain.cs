/*
 * Static wrappers that pass key checks and integer reads and writes straight to Unity's
 * PlayerPrefs, keeping no state of their own.
 */
using UnityEngine;

namespace CallaVio.UniCAE.Storage
{
    /// <summary>
    /// Values kept across runs, through PlayerPrefs.
    /// </summary>
    public static class CAEKeyChain
    {
        public static bool HasKey(string _key)
        {
            return PlayerPrefs.HasKey(_key);
        }

        public static int GetInt(string _key)
        {
            // PlayerPrefs.GetInt gives 0 for a missing key, so HasKey is needed to tell a stored 0
            // from no value.
            return PlayerPrefs.GetInt(_key);
        }

        public static void SetInt(string _key, int _value)
        {
            PlayerPrefs.SetInt(_key, _value);
        }
    }
}
