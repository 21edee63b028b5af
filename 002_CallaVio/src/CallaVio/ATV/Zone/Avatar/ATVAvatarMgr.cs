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
		/// Dictionary.Add throws on a tag already in use, and the new instance has already been
		/// created by then.
		/// </summary>
		public static GameObject Create(String _resource, String _tag)
		{
			GameObject character = UnityEngine.Object.Instantiate(Resources.Load(_resource), Vector3.zero, Quaternion.identity) as GameObject;
			items.Add(_tag, character);

			return character;
		}

		/// <summary>
		/// Destroys the object but leaves its tag registered, so Find still returns the destroyed
		/// object and Create with that tag still throws.
		/// </summary>
		public static void Destory(String _tag)
		{
			GameObject go = Find(_tag);
			if (null != go)
			{
				GameObject.Destroy(go);
			}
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
			if( items.ContainsKey(_tag) )
			{
				return items[_tag];
			}

			return null;
		}

		/// <summary>
		/// Copies the values before destroying them, then clears every tag.
		/// </summary>
		public static void Clean()
		{
			items.Values.ToList().ForEach((_item) =>
			{
				GameObject.Destroy(_item);
			});

			items.Clear();
		}
	}
}
