/*
 * Applies saved volumes on wake: music on this AudioSource, which ignores listener volume, and
 * effects on the global AudioListener.
 */
using UnityEngine;

public class Audiocontrol : MonoBehaviour {
	void Awake () {

		audio.ignoreListenerVolume = true;
		if(PlayerPrefs.HasKey("MusicVol")) 
		{ 
			audio.volume = PlayerPrefs.GetInt("MusicVol") / 100F; 		
		}
		else 
		{ 
			audio.volume = 1; 
			PlayerPrefs.SetInt("MusicVol", 100); 
		}

		
		if(PlayerPrefs.HasKey("SoundVol")) 
		{ 
			// A saved 0 to 100 maps to 0 to 0.33, so the stored default of 100 matches the 0.33
			// set below.
			AudioListener.volume = PlayerPrefs.GetInt("SoundVol") / 300F; 
		}
		else 
		{ 
			AudioListener.volume = 0.33F; 
			PlayerPrefs.SetInt("SoundVol", 100); 
		}

	}
}
