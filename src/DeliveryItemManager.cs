/*
 * Runs the delivery loop as a state machine. Reaching the kitchen clears and scores the tray's
 * items and enters FillingTray, where FixedUpdate moves the player onto the kitchen tray, spawns
 * the next item set and then hands back control as Delivering. A delivery point calling
 * ReachCustomer scores the carried items, clears them, spawns tip items and enters GivingTip,
 * which times out to Returning. Each frame Update also decides win or game over from the delivery
 * points. A static instance set in Awake lets items unregister themselves when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeliveryItemManager : MonoBehaviour 
{

	public enum State
	{
		Delivering,
		Returning,
		FillingTray,
		GivingTip
	}

	[SerializeField]
	private Kitchen m_Kitchen;
	[SerializeField]
	//Amount of time before items are spawned
	private float m_FillLockTime;
	[SerializeField]
	//Amount of wait time for items to fully spawn
	private float m_FillSpawnTime;
	[SerializeField]
	//Amount of time it takes for tray to become fully unleveled
	private float m_FillUnlockTime;
	//Amount the items should (at maximum) be spaced in x and z from each other
	[SerializeField]
	private float m_TipSpawnBounds;
	//Amount the items should be spaced in y
	[SerializeField]
	private float m_TipSpawnHeight;
	//Amount of time the player will be locked in place to look at all of the rewards
	private float m_TipTime;

	[SerializeField]
	private float m_TipWaitTime;
	[SerializeField]
	private float m_MaximumTip;
	/// <summary>
	/// Time.time at which GivingTip began, compared with m_TipWaitTime.
	/// </summary>
	private float m_StartTipTime;


    private DeliveryPoint[] m_DeliveryPoints;

	private State m_State = State.Returning;

	List<DeliveryItem> m_DeliveryItemList = new List<DeliveryItem>(); 
	[SerializeField]
	GameObject[] m_DeliverySets;
	/// <summary>
	/// Index of the next set in m_DeliverySets, wrapped before each use.
	/// </summary>
	int m_DeliverySetCounter;

	[SerializeField]
	DeliveryItem[] m_RewardItemPrefabs;

    [SerializeField]
    private string m_CashGainedSoundEffect;
    [SerializeField]
    private string m_FoodDeliveredSoundEffect;
	
	GameManager m_GameManager;
	PlayerController m_PlayerController;
	TrayController m_TrayController;   

	float m_StartFillTime;
	Vector3 m_FillStartPlayerPosition;
	Quaternion m_FillStartPlayerRotation;
	/// <summary>
	/// Elapsed fill time from the previous fixed step, used to detect the first step of the spawn
	/// phase.
	/// </summary>
	float m_PrevKitchenTime;   

    [SerializeField]
    float m_DeliveryTimeMultiplier;

	public static DeliveryItemManager g_DeliveryItemManager;
	private AudioEffectPlayer m_AudioEffectPlayer;

	void Awake()
	{
		// Set here so items can reach the manager from OnDestroy; the last instance to wake holds
		// the reference.
		g_DeliveryItemManager = this;
	}

	// Use this for initialization
	void Start() 
	{	
		m_GameManager = FindObjectOfType<GameManager>();
		m_PlayerController = FindObjectOfType<PlayerController>();
		m_TrayController = FindObjectOfType<TrayController>();

        m_DeliveryPoints = FindObjectsOfType<DeliveryPoint>();

		m_State = State.Returning;
        m_AudioEffectPlayer = FindObjectOfType<AudioEffectPlayer>();

	}

	// Update is called once per frame
	void Update() 
	{
		int itemCount = m_DeliveryItemList.Count;
		
		if (m_GameManager != null && m_GameManager.CanRunSimulation())
        {
            switch (m_State)
            {
                case State.Delivering:
                    // Losing every item while delivering, by breaking or falling, ends the game.
                    if (itemCount == 0)
                    {
                        m_GameManager.TriggerGameOver();
                    }
                    break;
                case State.Returning:
                    break;
                case State.FillingTray:
                    break;
            }

            bool gameIsWon = true;
            bool deliveryPointActive = false;
            // A point that timed out without a delivery clears gameIsWon; delivered points and
            // still-active points leave it set.
            for (int deliveryIndex = 0; deliveryIndex < m_DeliveryPoints.Length; deliveryIndex++)
            {
                //Set to win unless a delivery point is still active, or the level is already won (ie still active)
                if (m_DeliveryPoints[deliveryIndex].GetIsActive())
                {
                    deliveryPointActive = true;
                }
                else if (!m_DeliveryPoints[deliveryIndex].m_HasBeenDeliveredTo)
                {
                    gameIsWon = false;
                }
            }

            // The outcome is decided only once no point is active: with three points, two
            // delivered and one timed out gives game over, and all three delivered gives a win.
            if (!deliveryPointActive)
            {
                if (gameIsWon)
                {
                    m_GameManager.TriggerWin();
                }
                else
                {
                    m_GameManager.TriggerGameOver();
                }
            }
        }
	}

	void FixedUpdate()
	{
		if (m_GameManager != null && m_GameManager.CanRunSimulation())
        {
		switch (m_State)
		{

			case State.FillingTray:
				FillTrayFixedUpdate();
				break;
			case State.GivingTip:
				GiveTipFixedUpdate();
				break;
			}
		}
	}

	void FillTrayFixedUpdate()
	{
		if (m_Kitchen != null)
		{
			float timeElapsed = Time.time - m_StartFillTime;

			// Player position that puts the player's tray on the kitchen tray: the tray offset is
			// rotated into the kitchen tray's orientation and subtracted.
			Vector3 finalPlayerPosition = m_Kitchen.GetTrayTransform().position - m_Kitchen.GetTrayTransform().rotation * m_PlayerController.GetTrayOffset();
		
			if (timeElapsed < m_FillLockTime) 
			{
				// Fraction of the lock phase: with a lock time of 2 and 0.5 elapsed, T is 0.25,
				// the funnel sits at 0.75 and the player is a quarter of the way in.
				float T = timeElapsed / m_FillLockTime;

				m_Kitchen.SetFunnelHeightFactor(1.0f - T);
				m_PlayerController.transform.position = Vector3.Lerp(m_FillStartPlayerPosition, finalPlayerPosition, T);
				m_PlayerController.transform.rotation = Quaternion.Slerp(m_FillStartPlayerRotation, m_Kitchen.GetTrayTransform().rotation, T);
				// Keeps the tray level while the player is moved in.
				m_TrayController.ResetRotation();
			}
			else if (timeElapsed < m_FillLockTime + m_FillSpawnTime) 
			{
				//If the previous time was less than the filllock time, we just entered this state --
				//the particle timer-based spawn function wouldn't be accurate.
				if (m_PrevKitchenTime < m_FillLockTime) 
				{
					// Runs once per fill, because only the first step past the lock time sees a
					// previous elapsed time below it.
					SpawnItemSet();
				}

				//Position can stay fixed
				m_PlayerController.transform.position = finalPlayerPosition;
				m_PlayerController.transform.rotation = m_Kitchen.GetTrayTransform().rotation;
			}
			else 
			{
				// Time into the unlock phase as a fraction, rising from 0 to 1 while the funnel
				// rises back.
				float T = (timeElapsed - m_FillSpawnTime - m_FillLockTime)/m_FillUnlockTime;
							
				//This isn't super accurate, but it won't cause the actual tray to unlevel faster or slower.  
				m_Kitchen.SetFunnelHeightFactor(T);

				if (timeElapsed >= m_FillLockTime + m_FillSpawnTime + m_FillUnlockTime)
				{
					// Delivering restores control and enables the empty-tray game over check in
					// Update.
					StartDelivery();
					m_Kitchen.SetFunnelHeightFactor(1.0f);
				}
			}

			//Done after for the fill spawn time.
			m_PrevKitchenTime = timeElapsed;
		}
	}

	void GiveTipFixedUpdate()
	{
		float timeElapsed = Time.time - m_StartTipTime;

		if (timeElapsed > m_TipWaitTime)
		{
			m_State = State.Returning;
		}
	}

	public bool IsControlAllowed()
	{
		if (m_State == State.FillingTray || m_State == State.GivingTip)
		{
			return false;
		}

		return true;
	}

	public State GetState() { return m_State; }

	public void StartDelivery()
	{
		m_State = State.Delivering;
	}

    public void ReachCustomer(DeliveryPoint a_DeliveryPoint)
	{
		int deliveryScore = 0;
		if (m_DeliveryItemList != null) 
		{
			// Sums the score values of the surviving items; destroyed items compare equal to null
			// and are skipped.
			for (int k = 0; k < m_DeliveryItemList.Count; k++)
			{
				if (m_DeliveryItemList[k] != null)
				{
					deliveryScore += m_DeliveryItemList[k].m_ScoreValue;
				}
			}
		}

        //Compute time rewards
        float timeFactor = a_DeliveryPoint.GetTimeScoreFactor() * m_DeliveryTimeMultiplier;
        // The time bonus scales the base: 100 points, a factor of 0.5 and a multiplier of 2 give
        // 100 * (1 + 1) = 200.
        m_GameManager.AddScore((int)(deliveryScore * (1.0f + timeFactor)));

        m_State = State.GivingTip;
		m_StartTipTime = Time.time;

        // Without the rewards flag the food is destroyed without adding score, since it was scored
        // just above.
        ClearItems();
        m_TrayController.ResetRotation();

        float rewardFactor = a_DeliveryPoint.GetTimeScoreFactor();
        // Adding 0.5 before the int cast rounds to nearest: a factor of 0.7 with a maximum of 5
        // gives 3.5 + 0.5, so 4 tips.
        int tip = (int)(rewardFactor * m_MaximumTip + 0.5f);
        
        // Tip items go into the same list, so they ride the tray back and are scored in
        // ReachKitchen.
        AddRewardItems(tip);


        m_PlayerController.ResetVel();
	}

	public void ReachKitchen()
	{
        // The rewards flag sums the tip items' score values and plays the cash sound instead of
        // the food sound.
        ClearItems(true);
		m_State = State.FillingTray;

		m_StartFillTime = Time.time;
		m_PrevKitchenTime = Time.time;
		m_FillStartPlayerPosition = m_PlayerController.transform.position;
		m_FillStartPlayerRotation = m_PlayerController.transform.rotation;

        m_PlayerController.ResetVel();
	}

	public void RemoveItem(DeliveryItem a_Item)
	{
		m_DeliveryItemList.Remove(a_Item);
	}

	void SpawnItemSet()
	{
		// Wraps the counter so sets cycle: with 3 sets the order is 0, 1, 2, 0. An empty array
		// makes this modulo throw.
		m_DeliverySetCounter = m_DeliverySetCounter % m_DeliverySets.Length;
		GameObject newSet = GameObject.Instantiate(m_DeliverySets[m_DeliverySetCounter]) as GameObject;
		// The clone is activated so its items are live even when the template is kept inactive.
		newSet.SetActive(true);
		
		DeliveryItem[] newItems = newSet.GetComponentsInChildren<DeliveryItem>();
		for (int i = 0; i < newItems.Length; i++)
		{
			m_DeliveryItemList.Add(newItems[i]);
		}
		
		m_DeliverySetCounter ++;
	}

	void ClearItems(bool a_Rewards = false)
	{
		int rewardScore = 0;
		if (m_DeliveryItemList != null) 
		{
			if (m_DeliveryItemList.Count > 0 && m_AudioEffectPlayer != null)
			{
				if (a_Rewards)
				{
					m_AudioEffectPlayer.PlayEffect(m_CashGainedSoundEffect, transform.position);
				}
				else
				{
					m_AudioEffectPlayer.PlayEffect(m_FoodDeliveredSoundEffect, transform.position);
				}
			}

			for (int k = 0; k < m_DeliveryItemList.Count; k++)
			{
				

				if (m_DeliveryItemList[k] != null)
				{
					if (a_Rewards)
					{
						rewardScore += m_DeliveryItemList[k].m_ScoreValue;
					}

					// Destroy is deferred to the end of the frame, so the items' OnDestroy calls
					// to RemoveItem run after the Clear below and find nothing to remove.
					Destroy(m_DeliveryItemList[k].transform.gameObject);
				}
			}
		}

        // Zero unless rewards were cleared.
        m_GameManager.AddScore(rewardScore);
        m_DeliveryItemList.Clear();
    }

	//Spawn a set number of items for tip / reward
	void AddRewardItems(int a_NumberOfRewards)
	{
		for (int i = 0; i < a_NumberOfRewards; i++)
		{
			Vector3 pos = m_TrayController.GetPosition();
			// Each item gets random x and z jitter within plus or minus the bounds and rises one
			// spawn height per index, so index 2 starts two heights above the tray.
			pos.x += m_TipSpawnBounds * Random.Range(-1.0f, 1.0f);
			pos.y += m_TipSpawnHeight * i;
			pos.z += m_TipSpawnBounds * Random.Range(-1.0f, 1.0f);

			int index = Random.Range(0, m_RewardItemPrefabs.Length);
			DeliveryItem item = Instantiate(m_RewardItemPrefabs[index], pos, Random.rotation) as DeliveryItem;
			m_DeliveryItemList.Add(item);
		}
	}

	void SetReturnState()
	{
		m_State = State.Returning;
	}

	void OnGUI()
	{		
	}
}
