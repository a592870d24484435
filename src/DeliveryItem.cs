/*
 * Food or reward item on the tray: it sets its rigidbody's center of mass from an offset, plays a
 * sound on each collision, breaks when it falls below a height, and on destroy removes itself from
 * the static delivery manager's list.
 */
using UnityEngine;

public class DeliveryItem : MonoBehaviour 
{
    private AudioEffectPlayer m_AudioEffectPlayer;
    [SerializeField]
    private string m_CollisionSoundEffect;
    [SerializeField]
    private string m_BreakSoundEffect;

	public int m_ScoreValue;

	[SerializeField]
	Vector3 m_CenterWeightOffset;

	// Use this for initialization
	void Start () 
	{
        m_AudioEffectPlayer = FindObjectOfType<AudioEffectPlayer>();

		transform.rigidbody.centerOfMass = m_CenterWeightOffset;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Break if below the tray
		if (transform.position.y < 0.5f)
		{
			Break();
		}
	}

    void OnCollisionEnter(Collision a_Other)
    {
        if (m_AudioEffectPlayer != null)
        {
            m_AudioEffectPlayer.PlayEffect(m_CollisionSoundEffect, transform.position);
        }
    }

	void Break() 
	{
        if (m_AudioEffectPlayer != null)
        {
            m_AudioEffectPlayer.PlayEffect(m_BreakSoundEffect, transform.position);
        }

		Destroy(gameObject);
	}

	void OnDestroy()
	{
		// Runs on every destroy path, including Break and the manager's ClearItems; an empty list
		// while delivering ends the game.
		DeliveryItemManager.g_DeliveryItemManager.RemoveItem(this);
	}

	void OnDrawGizmos()
	{
		if (Application.isPlaying)
		{
			Gizmos.DrawWireSphere(rigidbody.worldCenterOfMass, 0.04f);
		}
		else
		{
			// Outside play mode the offset is not yet applied to the rigidbody, so it is added
			// here to preview the configured center.
			Gizmos.DrawWireSphere(rigidbody.worldCenterOfMass + m_CenterWeightOffset, 0.04f);
		}
	}
}
