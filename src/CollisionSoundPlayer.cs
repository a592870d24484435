/*
 * Plays a configured sound effect at the first contact point whenever this object starts
 * colliding, resolving the effect once at startup.
 */
using UnityEngine;
using System;

public class CollisionSoundPlayer : MonoBehaviour
{
	AudioEffectPlayer			m_AudioEffectPlayer = null;

	[SerializeField]
	String						m_CollisionSoundEffect;
	AudioEffect				m_AudioEffect = null;

	void Start()
	{
		m_AudioEffectPlayer = GameObject.FindObjectOfType<AudioEffectPlayer>();
		// The lookup happens only here, so changing the effect name afterwards does not change
		// which sound plays.
		m_AudioEffect = m_AudioEffectPlayer.GetEffect(m_CollisionSoundEffect);
	}

	void OnCollisionEnter(Collision a_Other)
	{
		if (m_AudioEffect != null)
		{
			m_AudioEffectPlayer.PlayEffect(m_AudioEffect, a_Other.contacts[0].point);
		}
	}
}
