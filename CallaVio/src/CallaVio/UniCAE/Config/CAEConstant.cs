/*
 * Holds analytics settings parsed from a JSON text asset and hands out copies through Value. Read
 * must run before Value, because copying a null data throws.
 */
using UnityEngine;
using CallaVio.UniCAE.Analytics;
using LitJson;
using CallaVio.UniCAE.Logger;

namespace CallaVio.UniCAE.Config
{
    public static class CAEConstant
    {
        static private CAEAnalyticsSettings data = null;

        static public void Read(TextAsset _file)
        {
            Parse(_file.text);
        }

        static public CAEAnalyticsSettings Value
        {
            // The copy constructor copies each field, so callers can change the returned object
            // without touching data; app_key, though, is the same array in both.
            get {  return new CAEAnalyticsSettings(data); }
        }

        private static void Parse(string _content)
        {
            if (null == _content)
            {
                CAELog.LogWarning("CAEConstant", "Content is empty");
            }

            CAEAnalyticsSettings result = JsonMapper.ToObject<CAEAnalyticsSettings>(_content);

            // A null parse result leaves any earlier settings in place.
            if (null == result)
            {
                CAELog.LogError("CAEConstant", "Analytics's settings has error");
                return;
            }

            data = result;
        }

    } // end of CAEConstant

} // end of CallaVio.UniCAE.Config
