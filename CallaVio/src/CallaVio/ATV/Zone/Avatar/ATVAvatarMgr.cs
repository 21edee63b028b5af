/*
 * Keeps a static table from tag to avatar object, created at the origin from Resources, so avatars
 * can be found, shown, hidden and destroyed one by one or all together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace CallaVio.ATV.Zone.Avatar
{
	public static class ATVAvatarMgr
	{
		static Dictionary<String, GameObject> items = new Dictionary<string, GameObject>();

		/// <summary>
		/// A tag already in use throws before anything is created.
		/// </summary>
		public static GameObject Create(String _resource, String _tag)
		{
			if (items.ContainsKey(_tag))
				throw new ArgumentException("Tag in use : " + _tag);
			GameObject character = UnityEngine.Object.Instantiate(Resources.Load(_resource), Vector3.zero, Quaternion.identity) as GameObject;
			items.Add(_tag, character);

			return character;
		}

		/// <summary>
		/// Destroys the object and frees its tag for the next Create.
		/// </summary>
		public static void Destory(String _tag)
		{
			GameObject go = Find(_tag);
			if (null != go)
			{
				GameObject.Destroy(go);
			}
			// The tag is removed even when nothing is stored under it.
			items.Remove(_tag);
		}

		public static void Show(String _tag)
		{
			GameObject go = Find(_tag);
			if( null != go )
			{
				go.SetActive(true);
			}
		}

		public static void Hide(String _tag)
		{
			GameObject go = Find(_tag);
			if (null != go)
			{
				go.SetActive(false);
			}
		}

		public static GameObject Find(String _tag)
		{
			// An unknown tag gives null, which Show, Hide and Destory treat as nothing to do.
			if( items.ContainsKey(_tag) )
			{
				return items[_tag];
			}

			return null;
		}

		public static void Clean()
		{
			// ToList copies the values before destroying. Unity delays each destruction to the end
			// of the frame, while the table is cleared at once, so its tags are free again right
			// away.
			items.Values.ToList().ForEach((_item) =>
			{
				GameObject.Destroy(_item);
			});

			items.Clear();
		}
	}
}
