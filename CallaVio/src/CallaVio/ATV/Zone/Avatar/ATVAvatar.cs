/*
 * Holds the model and animation helpers of an avatar; Init must run before model or anim are read.
 */
using UnityEngine;

namespace CallaVio.ATV.Zone.Avatar
{
	public class ATVAvatar : MonoBehaviour 
	{
		public ATVAvatarModel model { get; private set; }
		public ATVAvatarAnim anim { get; private set; }

		public void Init()
		{
			model = new ATVAvatarModel();
			anim = new ATVAvatarAnim();

			model.Parse(this.gameObject);
			anim.Parse(this.gameObject);
		}
	}
}
