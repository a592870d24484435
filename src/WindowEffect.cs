/*
 * Gives the object a random orientation and plays a named sound at its position when spawned, and
 * another when despawned, through the scene's AudioEffectPlayer; without one, both calls stay
 * silent.
 */
using UnityEngine;

public class WindowEffect : MonoBehaviour
{
	private AudioEffectPlayer m_AudioEffectPlayer;

	[SerializeField]
	private string m_SpawnSound;

	[SerializeField]
	private string m_BreakSound;

	private void Awake()
	{
		m_AudioEffectPlayer = FindObjectOfType<AudioEffectPlayer>();
	}

	public void Spawn()
	{
		transform.rotation = Random.rotation;

		if(m_AudioEffectPlayer != null)
		{
			m_AudioEffectPlayer.PlayEffect(m_SpawnSound, transform.position);
		}
	}

	public void Despawn()
	{
		if(m_AudioEffectPlayer != null)
		{
			m_AudioEffectPlayer.PlayEffect(m_BreakSound, transform.position);
		}
	}
}
