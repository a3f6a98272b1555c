/*
 * Drives a three-step tutorial as a state machine polled each frame. m_tutorialStep picks the
 * lesson and m_subStep the phase within it: substep 0 sets the instruction text and step graphic,
 * and later substeps wait for the player. Step 0 spawns a gift and waits until the player holds
 * it. Step 1 turns vertical swipes into lane moves until the player rests in lane 3. Step 2 turns
 * a short tap into a gift drop and waits for a positive score. Step 3 hands control back to normal
 * play and records in PlayerPrefs that the tutorial was shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSequence : MonoBehaviour
{
    public Text m_instruction;
    /// <summary>
    /// Indexed by m_tutorialStep, so it needs an entry for each of steps 0 to 2; m_stepDisplay is
    /// indexed the same way.
    /// </summary>
    private string[] m_stepInstruction = { "Catch the presents before they hit the floor",
        "Swipe up/down to move to the matching wrapping machine",
        "Tap to place the present on the conveyer belt" };
    private int m_tutorialStep = 0;
    private int m_subStep = 0;
    private bool m_tutorialActive;

    public GameObject m_tutorialDisplay;
    private Vector2 startPos;
    private float m_touchDur = 0;

    public CanvasGroup m_hud;

    public GameObject[] m_stepDisplay;


    //Player input
    public float minSwipeDistY = 200.0f;

    /// <summary>
    /// Update does nothing until this sets m_tutorialActive.
    /// </summary>
    public void BeginTutorial()
    {
        m_tutorialActive = true;
        m_tutorialStep = 0;
        m_tutorialDisplay.SetActive(true);
    }

    void Update()
    {
        if (m_tutorialActive)
        {
            switch(m_tutorialStep)
            {
                case 0:
                    switch(m_subStep)
                    {
                        case 0:
                            m_instruction.text = m_stepInstruction[m_tutorialStep];
                            m_stepDisplay[m_tutorialStep].SetActive(true);
                            GiftSpawner.Instance.ForceSpawnGift(1, GiftType.RaceCar);
                            m_subStep++;
                            break;
                        case 1:
                            if(GameManager.Instance.m_player.IsHoldingGift())
                            {
                                // Advancing resets m_subStep to 0 so the next frame runs the new
                                // step's set-up branch.
                                m_tutorialStep++;
                                m_subStep = 0;
                            }
                            break;
                    }
                    break;
                case 1:
                    switch(m_subStep)
                    {
                        case 0:
                            m_instruction.text = m_stepInstruction[m_tutorialStep];
                            // Each set-up hides the previous step's graphic before showing its
                            // own.
                            m_stepDisplay[m_tutorialStep - 1].SetActive(false);
                            m_stepDisplay[m_tutorialStep].SetActive(true);
                            m_subStep++;
                            break;
                        case 1:
                            //Player swipe check
                            if (Input.touchCount > 0)
                            {
                                // Only the first touch is read. Began records the start point and
                                // resets the hold timer.
                                Touch touch = Input.touches[0];

                                switch (touch.phase)
                                {

                                    case TouchPhase.Began:

                                        startPos = touch.position;
                                        m_touchDur = 0;

                                        break;

                                    case TouchPhase.Ended:

                                        // Only the vertical difference counts, as an absolute
                                        // value, against the player's minSwipeDistY. Example,
                                        // threshold 200: a touch from y 300 to y 550 gives 250
                                        // with sign +1, so the player moves up.
                                        float swipeDistanceY = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
                                        if (swipeDistanceY > GameManager.Instance.m_player.minSwipeDistY)
                                        {
                                            float direction = Mathf.Sign(touch.position.y - startPos.y);
                                            if (direction > 0.0f)
                                            {
                                                GameManager.Instance.m_player.MoveUp();
                                            }
                                            else if (direction < 0.0f)
                                            {
                                                //Swipe down action
                                                GameManager.Instance.m_player.MoveDown();
                                            }
                                        }

                                        break;

                                    // Moved, Stationary and Canceled frames add to the hold time
                                    // measured from Began.
                                    default:
                                        m_touchDur += Time.deltaTime;
                                        break;
                                }
                            }
                            // Checked every frame, touch or not, so the step ends whenever the
                            // player has stopped in lane 3, however it got there.
                            if (!GameManager.Instance.m_player.IsMoving() && GameManager.Instance.m_player.GetCurrentLane() == 3)
                            {
                                m_tutorialStep++;
                                m_subStep = 0;
                            }
                            break;
                    }
                    break;
                case 2:
                    switch(m_subStep)
                    {
                        case 0:
                            m_instruction.text = m_stepInstruction[m_tutorialStep];
                            m_stepDisplay[m_tutorialStep - 1].SetActive(false);
                            m_stepDisplay[m_tutorialStep].SetActive(true);
                            m_subStep++;
                            break;
                        case 1:
                            //Player tap check
                            if (Input.touchCount > 0)
                            {
                                Touch touch = Input.touches[0];

                                switch (touch.phase)
                                {

                                    case TouchPhase.Began:

                                        startPos = touch.position;
                                        m_touchDur = 0;

                                        break;

                                    case TouchPhase.Ended:

                                        // A touch held under 0.35 s counts as a tap.
                                        if (m_touchDur < 0.35f)
                                        {
                                            //Drop gift
                                            GameManager.Instance.m_player.DropGift();
                                            // Only a tap moves on to substep 2; a longer hold
                                            // leaves the step waiting for another touch.
                                            m_subStep++;
                                        }

                                        break;

                                    default:
                                        m_touchDur += Time.deltaTime;
                                        break;
                                }
                            }
                            break;
                        case 2:
                            // Waits for GameManager's score to rise above zero before the closing
                            // step.
                            if(GameManager.Instance.GetScore() > 0)
                            {
                                m_tutorialStep++;
                                m_subStep = 0;
                            }
                            break;
                    }
                    break;
                case 3:
                    switch(m_subStep)
                    {
                        case 0:
                            // The closing step runs once, since clearing m_tutorialActive at its
                            // end stops further Update work. It saves TutorialShown as 1 and
                            // restores HUD alpha to 1.
                            m_tutorialDisplay.SetActive(false);
                            GiftSpawner.Instance.Resume();
                            GameManager.Instance.m_player.EnableInput();
                            PlayerPrefs.SetInt("TutorialShown", 1);
                            PlayerPrefs.Save();
                            m_hud.alpha = 1;
                            m_tutorialActive = false;
                            break;
                    }
                    break;
            }
        }
    }
}
