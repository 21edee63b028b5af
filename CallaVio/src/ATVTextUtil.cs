using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Logger;

public static class ATVTextUtil
{
	public static String UnicodeToString(String _text) 
	{
		if(String.IsNullOrEmpty(_text)) {
			return String.Empty;
		}

		// \w also matches non-hex letters such as g, and those make Convert.ToInt32 throw.
		MatchCollection mc = Regex.Matches(_text, @"\\u([\w]{4})");
		if(mc != null && mc.Count > 0) {
			foreach(Match m in mc) {
				String value = m.Value;
				String word = value.Substring(2);
				
				byte[] codes = new byte[2];
				int high = Convert.ToInt32(word.Substring(0, 2), 16);
				int low = Convert.ToInt32(word.Substring(2), 16);
 
				codes[0] = (byte)low;
				codes[1] = (byte)high;
				
				// Replace changes every copy of this escape at once, so later repeats of the same
				// escape are already gone.
				_text = _text.Replace(value, Encoding.Unicode.GetString(codes));
			}
		}
		
		return _text;
	}
	
	/// <summary>
	/// Expects RRGGBB hex; "ff8000" gives (1, 0.502, 0). Too-short or non-hex input logs and
	/// returns grey.
	/// </summary>
	public static Color StringToColor(String _color)
	{
		try {
			var red = _color.Substring(0, 2);
			var green = _color.Substring(2, 2); 
			var blue = _color.Substring(4, 2);
			
			var realred = Convert.ToInt32(red, 16) / 255.0f;
			var realgreen = Convert.ToInt32(green, 16) / 255.0f;
			var realblue = Convert.ToInt32(blue, 16) / 255.0f;
			
			return new Color(realred, realgreen, realblue);
		} catch(System.Exception err){
			Debug.LogException(err);
			return Color.grey;
		}
	}
}
