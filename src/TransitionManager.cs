/*
 * Runs a panel's timed enter or exit animation on its RectTransform and CanvasGroup and reports
 * when it ends. PlayTransition picks the list for a placement, copies it into the active list,
 * resets the clock and stores one completion callback. Update then advances the shared clock each
 * frame and asks each active Transition to apply itself, dropping those that report done. When
 * none remain the callback fires once. A new PlayTransition mid-animation replaces both the active
 * list and the pending callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(CanvasGroup))]
public class TransitionManager : MonoBehaviour
{
    /// <summary>
    /// When set, the clock uses Time.unscaledDeltaTime, so transitions keep running while
    /// Time.timeScale is zero or reduced.
    /// </summary>
    public bool m_unscaledTime;
    private bool m_bIsTransitioning;
    /// <summary>
    /// Seconds since the current PlayTransition; every Transition receives this same value and
    /// subtracts its own delay.
    /// </summary>
    private float m_activeTime;
    private List<Transition> m_activeTransitions = new List<Transition>();
    [HideInInspector]
    public TransitionCollection[] m_transitions = new TransitionCollection[2];
    private RectTransform m_transform;
    private CanvasGroup m_canvasGroup;
    private Action TransitionCompleteEvent;

    public bool IsTransitioning()
    {
        return m_bIsTransitioning;
    }

    void Awake()
    {
        m_transform = GetComponent<RectTransform>();
        m_canvasGroup = GetComponent<CanvasGroup>();
    }

    public void PlayTransition(TransitionPlacement placement, Action TransitionComplete)
    {
        if(m_transitions[(int)placement].transitions.Count > 0)
        {
            // The list is copied so removing finished entries in Update leaves the configured
            // collection intact; the Transition objects themselves are shared.
            m_activeTransitions = new List<Transition>(m_transitions[(int)placement].transitions);
            m_bIsTransitioning = true;
            m_activeTime = 0;

            TransitionCompleteEvent = TransitionComplete;
        }
        else
        {
            // With no transitions for this placement the callback runs at once, so callers still
            // get their completion.
            if (TransitionComplete != null)
            {
                TransitionComplete();
            }
            Debug.LogWarning("No Transition exists on panel: " + gameObject.name + " for placement: " + placement);
        }
    }

	// Update is called once per frame
	void Update ()
    {
	    if(m_bIsTransitioning)
        {
            if (m_unscaledTime)
            {
                m_activeTime += Time.unscaledDeltaTime;
            }
            else
            {
                m_activeTime += Time.deltaTime;
            }

            for (int i = 0; i < m_activeTransitions.Count; ++i)
            {
                if (m_activeTransitions[i].UpdateTransition(m_transform, m_canvasGroup, m_activeTime))
                {
                    m_activeTransitions.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the next entry, which shifted into slot
                    // i, from being skipped.
                    i--;
                }
            }

            if (m_activeTransitions.Count == 0)
            {
                m_bIsTransitioning = false;

                if (TransitionCompleteEvent != null)
                {
                    // Cleared before the call, so the callback runs only once and a transition it
                    // starts keeps its own callback.
                    Action transitionComplete = TransitionCompleteEvent;
                    TransitionCompleteEvent = null;
                    transitionComplete();
                }
            }
        }
	}

    [Serializable]
    public class TransitionCollection
    {
        public List<Transition> transitions = new List<Transition>();
    }
}

[Serializable]
public class Transition
{
    public enum TransitionType { Translate, Scale, Fade };

    public Tweener.Type m_easing;
    public TransitionType m_type;

    public Vector2 m_startVec2;
    public Vector2 m_endVec2;

    public float m_startValue;
    public float m_endValue;

    public Color m_startColor;
    public Color m_endColor;

    public float m_time;
    public float m_delay;

    private Vector3 currentVec3;

    //Returns true if completed
    public bool UpdateTransition(RectTransform transform, CanvasGroup canvasGroup, float time)
    {
        // While time minus m_delay is negative nothing is written, so the property keeps its
        // previous value. Past m_time the end value is written and true is returned. Otherwise the
        // value is start plus (end minus start) times the Tweener.Tween result for that elapsed
        // time over m_time. Example, Fade 0 to 1, delay 0.5, time 1: at 0.3 s nothing changes; at
        // 1.7 s, 1.2 exceeds 1, so alpha becomes 1 and the transition completes.
        switch (m_type)
        {
            case TransitionType.Translate:
                time = time - m_delay;
                if (time >= 0)
                {
                    if (time > m_time)
                    {
                        time = m_time;
                        // The Vector2 fields convert to Vector3 with z 0 when assigned to
                        // localPosition or localScale.
                        transform.localPosition = m_endVec2;
                        return true;
                    }
                    float f = Tweener.Tween(
                        m_easing,   /* Tween type    */
                        time,         /* Elapsed time  */
                        0,          /* Start value   */
                        1,          /* End value     */
                        m_time,       /* Duration      */
                        0, 0);

                    transform.localPosition = m_startVec2 + ((m_endVec2 - m_startVec2) * f);
                    return false;
                }
                return false;
            case TransitionType.Scale:
                time = time - m_delay;
                if (time >= 0)
                {
                    if (time > m_time)
                    {
                        time = m_time;
                        transform.localScale = m_endVec2;
                        return true;
                    }
                    float f = Tweener.Tween(
                        m_easing,   /* Tween type    */
                        time,         /* Elapsed time  */
                        0,          /* Start value   */
                        1,          /* End value     */
                        m_time,       /* Duration      */
                        0, 0);

                    transform.localScale = m_startVec2 + ((m_endVec2 - m_startVec2) * f);
                    return false;
                }
                return false;
            case TransitionType.Fade:
                time = time - m_delay;
                if (time >= 0)
                {
                    if (time > m_time)
                    {
                        time = m_time;
                        canvasGroup.alpha = m_endValue;
                        return true;
                    }
                    float f = Tweener.Tween(
                        m_easing,   /* Tween type    */
                        time,         /* Elapsed time  */
                        0,          /* Start value   */
                        1,          /* End value     */
                        m_time,       /* Duration      */
                        0, 0);

                    canvasGroup.alpha = m_startValue + ((m_endValue - m_startValue) * f);
                    return false;
                }
                return false;
        }
        // A type outside the three cases counts as finished at once.
        return true;
    }
}
