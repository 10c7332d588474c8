/*
 * Owns a static AudioSource for background music, captured in Start. ChangeMusic plays or stops it
 * from the saved Music setting, and the options window's change event re-runs that while this is
 * enabled.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class Music : StaticScript {
	
	public bool playingMusic;
	public static AudioSource audioSourceStatic;

    void OnEnable()
    {
        OptionsWindow.changeOfMusic += ChangeMusic;
    }

	void OnDisable(){
        OptionsWindow.changeOfMusic -= ChangeMusic;
    }

	public static void ChangeMusic(){
		ChangeMusic(PlayerPrefs.GetInt(PlayerPrefsStrings.Music,1) == 1/*if true*/);	
	}
	
	public static void ChangeMusic(bool enabled){
		// Music plays only when requested and the saved setting is 1, with a missing key counting
		// as on; a source already playing is left alone.
		if(enabled && PlayerPrefs.GetInt(PlayerPrefsStrings.Music,1) == 1/*if true*/){
			if(audioSourceStatic != null && !audioSourceStatic.isPlaying){
				audioSourceStatic.Play();
			}
		}else{
			if(audioSourceStatic != null){
				audioSourceStatic.Stop();
			}
		}
	}
	
	void Start () {
		audioSourceStatic = audio;
		ChangeMusic();
	}
	void Update () {
		playingMusic = audioSourceStatic.isPlaying;		
	}
}
