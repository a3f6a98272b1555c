using UnityEngine;

/// <summary>
/// Drops gifts into the lanes: paused until Resume, then one gift of a random kind in a random lane
/// every m_spawnInterval seconds.
/// </summary>
public class GiftSpawner : MonoBehaviour
{
    public static GiftSpawner Instance;
    public float m_spawnInterval = 3.0f;
    public float m_fallTime = 2.0f;
    private bool m_paused = true;
    private float m_spawnTimer;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!m_paused)
        {
            m_spawnTimer += Time.deltaTime;
            if (m_spawnTimer >= m_spawnInterval)
            {
                m_spawnTimer = 0;
                // Each lane's machine wraps one kind, so there are as many kinds as lanes.
                ForceSpawnGift(Random.Range(0, GameManager.LaneCount), (GiftType)Random.Range(0, GameManager.LaneCount));
            }
        }
    }

    public void ForceSpawnGift(int lane, GiftType type)
    {
        Gift gift = new GameObject("Gift").AddComponent<Gift>();
        gift.m_lane = lane;
        gift.m_type = type;
        gift.m_fallTime = m_fallTime;
    }

    public void Resume()
    {
        m_paused = false;
    }
}
