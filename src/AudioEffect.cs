/*
 * Holds one sound effect's candidate clips with volume and pitch ranges, and picks a random clip,
 * volume and pitch for each playback.
 */
using UnityEngine;


[System.Serializable]
public class AudioEffect 
{
	//Could just make a huge struct instead-- all of these are used in specific cases
	public string m_Name;
	[SerializeField]
	private AudioClip[] m_Effects;
	[SerializeField]
	private float m_MinVolume = 1.0f; 
	[SerializeField]
	private float m_MaxVolume = 1.0f;
	[SerializeField]
	private float m_MinPitch = 1.0f; 
	[SerializeField]
	private float m_MaxPitch = 1.0f;

	public AudioEffect()
	{
		m_MinVolume = 1.0f;
		m_MaxVolume = 1.0f;
		m_MinPitch = 1.0f;
		m_MaxPitch = 1.0f;
	}

	public AudioClip GetEffect()
	{
		if (m_Effects != null && m_Effects.Length > 0)
		{
			// The int overload of Random.Range excludes its max, so the index stays within 0 to
			// Length - 1.
			int index = UnityEngine.Random.Range(0, m_Effects.Length);

			return m_Effects[index];
		}

		return null;
	}

	public float GetVolume()
	{
		float rand = UnityEngine.Random.Range(0.0f, 1.0f);
		// Picks linearly inside the range: min 0.8, max 1.2 and rand 0.5 give 1.0; equal bounds
		// always return that bound.
		return m_MinVolume + (m_MaxVolume - m_MinVolume) * rand;
	}

	public float GetPitch()
	{
		float rand = UnityEngine.Random.Range(0.0f, 1.0f);
		return m_MinPitch + (m_MaxPitch - m_MinPitch) * rand;
	}
}
