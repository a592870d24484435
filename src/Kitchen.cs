/*
 * Marks where the tray is returned. While the delivery manager is Returning, it shows the return
 * visuals and reports arrival once the tray comes within the docking radius. It also gives other
 * code the tray slot and the item spawn area, and moves a funnel between two set heights. Editor
 * gizmos draw these points and the docking radius.
 */
using UnityEngine;

public class Kitchen : MonoBehaviour
{
    //Private
    [SerializeField] private Transform m_TrayPosition;
    [SerializeField] private Transform m_FunnelPositionHigh;
    [SerializeField] private Transform m_FunnelPositionLow;
    [SerializeField] private Transform m_ItemSpawnStartPosition;
    [SerializeField] private Vector2 m_MinMaxXZ;
    [SerializeField] private float m_TrayDockingDistance;
    [SerializeField] private GameObject m_Funnel;
    [SerializeField] private GameObject m_ReturnVisuals;
    private DeliveryItemManager m_DeliveryItemManager;
    private TrayController m_TrayController;

	private void Start ()
    {
        m_DeliveryItemManager = FindObjectOfType<DeliveryItemManager>();
        m_TrayController = FindObjectOfType<TrayController>();
    }

	private void Update ()
    {
        if (m_TrayController != null && m_DeliveryItemManager != null)
        {
            // ReachKitchen is called on every frame that the tray is in range while the state
            // stays Returning.
            if (m_DeliveryItemManager.GetState() == DeliveryItemManager.State.Returning)
            {
                if (Vector3.Distance(m_TrayController.transform.position, this.transform.position) < m_TrayDockingDistance)
                {
                    m_DeliveryItemManager.ReachKitchen();
                }
            }
        }

        // The visuals follow the state every frame, so they switch off as soon as the state leaves
        // Returning.
        if (m_ReturnVisuals != null && m_DeliveryItemManager != null)
        {
            if (m_DeliveryItemManager.GetState() == DeliveryItemManager.State.Returning)
            {
                m_ReturnVisuals.SetActive(true);
            }
            else
            {
                m_ReturnVisuals.SetActive(false);
            }
        }
	}

    public Transform GetTrayTransform()
    {
        return m_TrayPosition;
    }

    public Vector3 GetSpawnStart()
    {
        return m_ItemSpawnStartPosition.position;
    }

    /// <summary>
    /// The gizmo draws this as a box twice its x and y size around the spawn start, so the two
    /// values act as half-extents along x and z.
    /// </summary>
    public Vector2 GetSpawnBounds()
    {
        return m_MinMaxXZ;
    }

    public void SetFunnelHeightFactor(float a_Factor)
    {
        // The factor is clamped, so 0 puts the funnel at the low point, 1 at the high point and
        // 0.5 halfway between, while 1.7 is treated as 1.
        a_Factor = Mathf.Clamp(a_Factor, 0.0f, 1.0f);
        m_Funnel.transform.position = m_FunnelPositionLow.position + (m_FunnelPositionHigh.position - m_FunnelPositionLow.position) * a_Factor;
    }

    private void OnDrawGizmos()
    {
        Color lRegisterGizmoColour = Gizmos.color;
        if (m_TrayPosition != null)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawSphere(m_TrayPosition.position, 0.05f);
            Gizmos.DrawWireCube(m_TrayPosition.position + Vector3.up * 0.1f, transform.rotation * new Vector3(0.95f, 0.15f, 0.45f));
        }

        if (m_FunnelPositionHigh != null && m_FunnelPositionLow != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(m_FunnelPositionHigh.position, 0.05f);
            Gizmos.DrawSphere(m_FunnelPositionLow.position, 0.05f);
        }

        if (m_ItemSpawnStartPosition != null)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(m_ItemSpawnStartPosition.position, transform.rotation * (new Vector3(m_MinMaxXZ.x * 2.0f, 0.5f, m_MinMaxXZ.y * 2.0f)));
        }
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(this.transform.position, m_TrayDockingDistance);
        // Restores the colour read at the start so other gizmo drawing is not affected.
        Gizmos.color = lRegisterGizmoColour;
    }
}
