using UnityEngine;

public class AudioEffectPlayer : MonoBehaviour 
{
	[SerializeField]
	private AudioEffect[] m_AudioEffects;
	[SerializeField]
	private GameObject m_AudioSourcePrefab;

	public AudioEffect GetEffect(string a_EffectName)
	{
		for (int listIndex = 0; listIndex < m_AudioEffects.Length; ++listIndex)
		{
			if (a_EffectName == m_AudioEffects[listIndex].m_Name)
			{
				return m_AudioEffects[listIndex];
			}
		}
		
		return null;
	}

	public GameObject PlayEffect(string a_EffectName, Vector3 a_Position)
	{
		return PlayEffect(GetEffect(a_EffectName), a_Position);
	}

	public GameObject PlayEffect(AudioEffect a_Effect, Vector3 a_Position)
	{
		if (m_AudioSourcePrefab == null || a_Effect == null)
		{
			return null;
		}

		GameObject audioObject = Instantiate(m_AudioSourcePrefab, a_Position, Quaternion.identity) as GameObject;
		AudioSource source = audioObject.GetComponent<AudioSource>();
		if (source == null)
		{
			Destroy(audioObject);
			return null;
		}

		//Assign properties that may or may not vary wildly (from audio effect, randomized)
		source.volume = a_Effect.GetVolume();
		source.pitch = a_Effect.GetPitch();
		source.clip = a_Effect.GetEffect();
		if (source.clip == null)
		{
			Destroy(audioObject);
			return null;
		}

		//Play, and queue to destroy after the clip is done. 
		source.Play();
		//Divide by pitch for the actual anticipated length with the given pitch -- otherwise this would destroy prematurely on a higher pitch
		//Add a small leeway, because there will almost always be a slight delay from destroy forcing a frame to play
		Destroy(audioObject, source.clip.length/source.pitch + 1.0f);

		return audioObject;
	}
}
