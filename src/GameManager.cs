using UnityEngine;

/// <summary>
/// Holds the player and the score, and starts the tutorial, or normal play once the tutorial has
/// been shown.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    // Each lane has its own conveyor belt and wrapping machine.
    public const int LaneCount = 4;

    public Player m_player;
    public TutorialSequence m_tutorial;
    private int m_score;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("TutorialShown", 0) == 1)
        {
            // What the tutorial's last step does for normal play.
            GiftSpawner.Instance.Resume();
            m_player.EnableInput();
            m_tutorial.m_hud.alpha = 1;
        }
        else
        {
            m_tutorial.BeginTutorial();
        }
    }

    public int GetScore()
    {
        return m_score;
    }

    public void AddScore()
    {
        m_score++;
    }
}
