using UnityEngine;
using System;

/// <summary>
/// The player in one of the lanes: catches a gift that lands there with empty hands and drops the
/// held gift on the lane's conveyor belt. Its own touch input is off until EnableInput.
/// </summary>
public class Player : MonoBehaviour
{
    //Player input
    public float minSwipeDistY = 200.0f;
    public float m_moveTime = 0.2f;

    private int m_currentLane = 1;
    private float m_moveTimer;
    private bool m_holdingGift;
    private GiftType m_heldGift;
    private bool m_inputEnabled;
    private Vector2 startPos;
    private float m_touchDur = 0;

    void Update()
    {
        if (m_moveTimer > 0)
        {
            m_moveTimer -= Time.deltaTime;
        }

        if (m_inputEnabled && Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startPos = touch.position;
                    m_touchDur = 0;
                    break;
                case TouchPhase.Ended:
                    // As in the tutorial: a vertical swipe past the threshold moves, a short touch
                    // drops the gift.
                    float swipeY = touch.position.y - startPos.y;
                    if (Math.Abs(swipeY) > minSwipeDistY)
                    {
                        if (swipeY > 0)
                        {
                            MoveUp();
                        }
                        else
                        {
                            MoveDown();
                        }
                    }
                    else if (m_touchDur < 0.35f)
                    {
                        DropGift();
                    }
                    break;
                default:
                    m_touchDur += Time.deltaTime;
                    break;
            }
        }
    }

    public void EnableInput()
    {
        m_inputEnabled = true;
    }

    public int GetCurrentLane()
    {
        return m_currentLane;
    }

    public bool IsMoving()
    {
        return m_moveTimer > 0;
    }

    public bool IsHoldingGift()
    {
        return m_holdingGift;
    }

    public void MoveUp()
    {
        MoveToLane(m_currentLane + 1);
    }

    public void MoveDown()
    {
        MoveToLane(m_currentLane - 1);
    }

    private void MoveToLane(int lane)
    {
        if (lane >= 0 && lane < GameManager.LaneCount)
        {
            m_currentLane = lane;
            m_moveTimer = m_moveTime;
        }
    }

    /// <summary>
    /// Called by a gift landing in a lane; returns whether the player caught it.
    /// </summary>
    public bool CatchGift(int lane, GiftType type)
    {
        if (lane != m_currentLane || m_holdingGift)
        {
            return false;
        }
        m_holdingGift = true;
        m_heldGift = type;
        return true;
    }

    /// <summary>
    /// Puts the held gift on this lane's belt: the lane's machine wraps it if it is that machine's
    /// kind, and the score rises; any other gift is lost.
    /// </summary>
    public void DropGift()
    {
        if (m_holdingGift)
        {
            m_holdingGift = false;
            if ((int)m_heldGift == m_currentLane)
            {
                GameManager.Instance.AddScore();
                Debugger.Print("Wrapped " + m_heldGift);
            }
            else
            {
                Debugger.Print(m_heldGift + " lost at the machine of lane " + m_currentLane);
            }
        }
    }
}
