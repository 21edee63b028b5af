/*
 * Registers itself as the shared AudioCenter in Start and plays clips by name.
 */
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Util;

using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioCenter : MonoBehaviour
{
	public AudioClip[] clips;
	// Use this for initialization
	void Start () {
		CAEMono<AudioCenter>.Obj = this;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The first clip whose name matches plays at full volume; an unknown name does nothing.
	/// </summary>
	public void PlayClip ( string _name )
    {
		for ( int i=0; i<clips.Length; ++i)
		{
			if( clips[i].name == _name )
			{
				audio.clip = clips[i];
				audio.volume = 1;
				audio.Play();
				break;
			}
		}
    }
}
