/*
 * Holds four upgrade clips and plays a given clip once on this object's AudioSource, only while
 * the global soundOn flag is set. Volume defaults to 1.
 */
using UnityEngine;

public class UpgradeSoundClips : MonoBehaviour
{
	public AudioClip engineUpgradeSound;
	public AudioClip bodykitUpgradeSound;
	public AudioClip boostUpgradeSound;
    public AudioClip brakesUpgradeSound;

	public void PlaySound(AudioClip sound)
    {
		PlaySound(sound, 1f);
	}
	
	public void PlaySound(AudioClip sound, float volumeScale)
    {
		if(StaticGlobalManager.soundOn)
			audio.PlayOneShot(sound, volumeScale);
	}
}
