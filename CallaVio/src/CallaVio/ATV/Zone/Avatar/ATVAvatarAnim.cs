/*
 * Collects the animation state names of the child called "root" and plays or stops them by name,
 * refusing any name it did not collect.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace CallaVio.ATV.Zone.Avatar
{
	public class ATVAvatarAnim
	{
		GameObject root = null;
		List<string> aniList = null;

		public ATVAvatarAnim ()
		{
			aniList = new List<string>();
		}

		public void Parse(GameObject _go)
		{
			root = _go;

			// parse animation from root
			Animation animation = root.transform.FindChild("root").animation;
			foreach (AnimationState state in animation)
			{
				string name = state.name;
				aniList.Add(name);
			}
		}

		public bool PlayAnim(string _name)
		{
			if ( aniList.Contains(_name ) )
			{
				root.transform.FindChild("root").animation.Stop();
				// Cross-fades over 0.2 seconds and stops every other clip; the Stop call just
				// before ends whatever was playing.
				root.transform.FindChild("root").animation.CrossFade(_name, 0.2f, PlayMode.StopAll);
				return true;
			}

			return false;
		}

		public void StopAnim()
		{
			root.transform.FindChild("root").animation.Stop();
		}

	}
}
