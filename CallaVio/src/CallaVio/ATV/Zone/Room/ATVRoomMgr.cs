using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CallaVio.UniCAE.Util;
using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Room
{
	/// <summary>
	/// Keeps room scene objects by tag, so each tag maps to at most one instance.
	/// </summary>
	public static class ATVRoomMgr 
	{
		private static Dictionary<string, GameObject> items = new Dictionary<string, GameObject>();

		public static GameObject Create(string _resource, string _tag)
		{
			// A tag in use throws before anything is created, so a tag has to be destroyed before
			// reuse.
			if (items.ContainsKey(_tag))
				throw new System.ArgumentException("Tag in use : " + _tag);
			// The loaded resource must be a GameObject, or the cast yields null and null is stored
			// under the tag.
			var item = Object.Instantiate(Resources.Load(_resource), Vector3.zero, Quaternion.identity) as GameObject;
			items.Add(_tag, item);
			return item;
		}
		
		/// <summary>
		/// Destroys the object and frees its tag for the next Create.
		/// </summary>
		public static void Destory(string _tag)
		{
			var item = ATVRoomMgr.Find(_tag);
			if(null != item) {
				Object.Destroy(item);
			}
			items.Remove(_tag);
		}

		public static void Show(string _tag)
		{
			var item = ATVRoomMgr.Find(_tag);
			if(null != item) {
				item.SetActive(true);
			}
		}

		public static void Hide(string _tag)
		{
			var item = ATVRoomMgr.Find(_tag);
			if(null != item) {
				item.SetActive(false);
			}
		}

		public static GameObject Find(string _tag)
		{
			if(items.ContainsKey(_tag)) { 
				return items[_tag];
			}
			return null;
		}

		public static void Clean()
		{
			// The values are copied to a list before destroying, then the map is cleared in one
			// step.
			ATVRoomMgr.items.Values.ToList().ForEach((GameObject _item) => {
				Object.Destroy(_item);
			});
			
			ATVRoomMgr.items.Clear();
		}
	}
}
