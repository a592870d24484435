/*
 * Keeps one inactive instance per prefab and drops them from above at random intervals. Update
 * spawns once the interval since the last spawn has passed. It deactivates any active instance
 * that has fallen below the despawn height, calling Despawn first for its break sound. Spawn picks
 * a random slot and skips it if that instance is still falling.
 */
using UnityEngine;

public class WindowEffectPlayer : MonoBehaviour
{
	[SerializeField]
	private WindowEffect[] m_EffectPrefabs;
	private WindowEffect[] m_Effects;

	[SerializeField]
	private float m_FallingSpeed;

	[SerializeField]
	private float m_DespawnHeight;

	[SerializeField]
	private float m_SpawnHeight;

	[SerializeField]
	private float m_MaxLeft;

	[SerializeField]
	private float m_MaxRight;

	[SerializeField]
	private float m_MaxTimeBetweenSpawns;

	[SerializeField]
	private float m_MinTimeBetweenSpawns;

	private float m_TimeUntilSpawn;
	private float m_LastSpawnTime;

	private void Start()
	{
		m_Effects = new WindowEffect[m_EffectPrefabs.Length];

		for(int i = 0; i < m_EffectPrefabs.Length; ++i)
		{
			m_Effects[i] = Instantiate(m_EffectPrefabs[i]) as WindowEffect;
			m_Effects[i].gameObject.SetActive(false);
		}

		// With m_TimeUntilSpawn starting at 0, backdating by the maximum interval makes the first
		// Update spawn at once, provided that maximum is positive.
		m_LastSpawnTime = Time.time - m_MaxTimeBetweenSpawns;
	}

	private void Update()
	{
		if(Time.time - m_LastSpawnTime > m_TimeUntilSpawn)
		{
			Spawn();
		}
		for(int i = 0; i < m_Effects.Length; ++i)
		{
			if(m_Effects[i].gameObject.activeInHierarchy)
			{
				if(m_Effects[i].transform.position.y < transform.position.y + m_DespawnHeight)
				{
					m_Effects[i].Despawn();
					m_Effects[i].gameObject.SetActive(false);
				}
			}
		}
	}

	private void Spawn()
	{
		if(m_Effects.Length == 0)
		{
			return;
		}

		// The timestamp is reset even when the chosen slot turns out to be busy, so a busy pick
		// waits a whole new interval.
		m_LastSpawnTime = Time.time;

		int index = Random.Range(0, m_Effects.Length);
		if(m_Effects[index].gameObject.activeInHierarchy == false)
		{
			m_Effects[index].gameObject.SetActive(true);
			m_Effects[index].transform.position = GetSpawnPosition();
			m_Effects[index].transform.rotation = Random.rotation;
			m_Effects[index].rigidbody.angularVelocity =
				new Vector3(
				Random.Range(-5f, 5f),
				Random.Range(-5f, 5f),
				Random.Range(-5f, 5f));
			// A reused instance must not keep the speed it had at the end of its last fall.
			m_Effects[index].rigidbody.velocity = Vector3.zero;

			m_Effects[index].Spawn();
		}
		// Next wait falls between the min and max times.
		m_TimeUntilSpawn = Random.Range(m_MinTimeBetweenSpawns, m_MaxTimeBetweenSpawns);
	}

	private Vector3 GetSpawnPosition()
	{
		Vector3 position = Vector3.zero;
		position.y += m_SpawnHeight;
		// Horizontal offset ranges from -m_MaxLeft to m_MaxRight.
		position.x += Random.Range(-m_MaxLeft, m_MaxRight);
		// The offset turns with this object and is added to its position.
		return transform.position + transform.rotation * position;
	}

	private void OnDrawGizmos()
	{
		Color oldGizmoColor = Gizmos.color;
		Gizmos.color = Color.green;

		Vector3 spawnPos0 = transform.position + (m_SpawnHeight * Vector3.up);
		Vector3 spawnPos1 = transform.position + (m_SpawnHeight * Vector3.up);
		Vector3 leftExtent = Vector3.left * m_MaxLeft;
		Vector3 rightExtent = Vector3.right * m_MaxRight;
		Gizmos.DrawSphere(spawnPos0, 0.5f);
		Gizmos.DrawSphere(spawnPos1, 0.5f);
		Gizmos.DrawLine(spawnPos0 + leftExtent, spawnPos0 + rightExtent);
		Gizmos.DrawLine(spawnPos1 + leftExtent, spawnPos1 + rightExtent);

		Gizmos.color = oldGizmoColor;
	}
}
