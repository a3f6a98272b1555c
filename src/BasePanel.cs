/*
 * Shows and hides one UI panel as a member of a PanelGroup, playing its TransitionManager's
 * BringIn or Dismiss animation while holding a UIManager input lock. Public BringIn(), Dismiss()
 * and Toggle() go through the group, which decides which panel is active and calls back into
 * BringIn(true) or Dismiss(true). When the animation ends, the matching CompleteEvent method
 * releases the lock and raises BringInComplete or DismissComplete. Awake must have cached the
 * canvas and transition manager, and SetParentGroup must have run, before any show or hide call.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(TransitionManager))]
[RequireComponent(typeof(Canvas))]
public class BasePanel : MonoBehaviour
{
    protected int m_queueID;
    protected static int PanelsQueued = 0;

    protected PanelGroup m_parentGroup;
    protected int m_panelIndex;

    public bool m_startActive;
    protected bool m_bActive;
    public bool m_hideInactive = true;
    public Action BringInComplete;
    public Action DismissComplete;

    [HideInInspector]
    public Canvas m_canvas;
    private TransitionManager m_transitionManager;

    // Use this for initialization
    public virtual void Awake()
    {
        m_transitionManager = GetComponent<TransitionManager>();
        m_canvas = GetComponent<Canvas>();
    }

    public virtual PanelGroup GetParentGroup()
    {
        if(m_parentGroup != null)
        {
            return m_parentGroup;
        }
        Debug.LogError(gameObject.name + " has not been assigned to a panel group");
        return null;
    }

    public virtual int GetGroupIndex()
    {
        return m_panelIndex;
    }

    /// <summary>
    /// PanelManager.Start calls this once per panel in index order, so only the first panel flagged
    /// m_startActive claims the group's active slot. A later flagged panel only logs a warning and
    /// stays inactive, with its canvas left as it was. Panels that do not start active have their
    /// canvas disabled when m_hideInactive is set.
    /// </summary>
    public virtual void SetParentGroup(PanelGroup parent, int index)
    {
        m_parentGroup = parent;
        m_panelIndex = index;
        if (m_startActive)
        {
            if(m_parentGroup.m_activePanelIndex >= 0)
            {
                Debug.LogWarning("Multiple panels in same group set to start active, Group ID: " + m_parentGroup.m_groupID);
            }
            else
            {
                m_parentGroup.m_activePanelIndex = index;
                m_bActive = true;
                if (m_hideInactive)
                {
                    m_canvas.enabled = true;
                }
            }
        }
        else
        {
            if (m_hideInactive)
            {
                m_canvas.enabled = false;
            }
        }
    }

    public void BringIn()
    {
        m_parentGroup.ShowPanel(this);
    }

    /// <summary>
    /// With false, the call goes through the group, so the previously active panel is dismissed
    /// first; the group then calls back with true. The canvas is enabled before the animation
    /// starts so the BringIn is visible.
    /// </summary>
    public virtual void BringIn(bool calledByManager)
    {
        if(!calledByManager)
        {
            BringIn();
            return;
        }

        if(m_hideInactive)
        {
            m_canvas.enabled = true;
        }

        m_bActive = true;

        //Lock input until panel has finished transitioning in; an interrupted transition's lock
        //carries over, as its callback, which unlocks, is replaced and never runs
        if (!m_transitionManager.IsTransitioning())
        {
            UIManager.Instance.LockInput();
        }

        //Play animation, then call activate for button functionality
        m_transitionManager.PlayTransition(TransitionPlacement.BringIn, () =>
        {
            BringInCompleteEvent();
        });
    }

    public virtual void BringInCompleteEvent()
    {
        UIManager.Instance.UnlockInput();
        if(BringInComplete != null)
        {
            BringInComplete();
        }
    }

    public virtual void Dismiss(bool calledByManager)
    {
        if(!calledByManager)
        {
            m_parentGroup.HidePanel(this);
            return;
        }

        //Lock input until panel has finished transitioning out, unless an interrupted transition's
        //lock carries over
        if (!m_transitionManager.IsTransitioning())
        {
            UIManager.Instance.LockInput();
        }

        //Play animation, then call deactivate for button functionality
        m_transitionManager.PlayTransition(TransitionPlacement.Dismiss, () =>
        {
            DismissCompleteEvent();
        });
    }

    /// <summary>
    /// The panel stays active and visible until the Dismiss animation ends. Only then is m_bActive
    /// cleared and the canvas hidden, after DismissComplete has run.
    /// </summary>
    public virtual void DismissCompleteEvent()
    {
        UIManager.Instance.UnlockInput();
        if(DismissComplete != null)
        {
            DismissComplete();
        }

        m_bActive = false;

        if(m_hideInactive)
        {
            m_canvas.enabled = false;
        }
    }

    public virtual void Dismiss()
    {
        Dismiss(false);
    }

    public void Toggle()
    {
        if(m_parentGroup != null)
        {
            m_parentGroup.TogglePanel(this);
        }
        else
        {
            Debug.LogWarning("Panel has no parent group " + name);
        }
    }

    public bool IsTransitioning()
    {
        return m_transitionManager.IsTransitioning();
    }

    public bool IsActive()
    {
        return m_bActive;
    }
}
