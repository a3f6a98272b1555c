using UnityEngine;

/// <summary>
/// The kinds of gift; the wrapping machine of lane n wraps kind n.
/// </summary>
public enum GiftType
{
    Teddy,
    Doll,
    Robot,
    RaceCar
}

/// <summary>
/// A gift falling in one lane; when it lands the player catches it, or it hits the floor and is
/// gone.
/// </summary>
public class Gift : MonoBehaviour
{
    public GiftType m_type;
    public int m_lane;
    public float m_fallTime;
    private float m_fallTimer;

    void Update()
    {
        m_fallTimer += Time.deltaTime;
        if (m_fallTimer >= m_fallTime)
        {
            if (GameManager.Instance.m_player.CatchGift(m_lane, m_type))
            {
                Debugger.Print("Caught " + m_type + " in lane " + m_lane);
            }
            else
            {
                Debugger.Print(m_type + " hit the floor in lane " + m_lane);
            }
            Destroy(gameObject);
        }
    }
}
