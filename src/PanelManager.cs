/*
 * Holds every PanelGroup. In Start it tells each panel its group and index, then shows the
 * background of any group that ended up with a start-active panel. PanelGroup keeps one active
 * index per group, with -1 for none, and routes show, hide and toggle requests, so ShowPanel hides
 * the group's current panel before bringing in another.
 */
using UnityEngine;
using System;

public class PanelManager : MonoBehaviour
{
    public static PanelManager Instance;
    public PanelGroup[] m_panelGroups;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        //Set it so panels know what group they are in
        foreach (PanelGroup group in m_panelGroups)
        {
            for (int i = 0; i < group.m_panels.Length; ++i)
            {
                group.m_panels[i].SetParentGroup(group, i);
            }

            if(group.m_background != null && group.m_activePanelIndex >= 0)
            {
                group.m_background.Show();
            }
        }
	}

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.P))
        {
            MoveToNextPanel("Fullscreen");
        }
    }

    /// <summary>
    /// An unknown id gives a null group, and the NextPanel call then throws NullReferenceException.
    /// </summary>
    public void MoveToNextPanel(string groupID)
    {
        PanelGroup group = GetPanelGroup(groupID);

        //Move to next panel in group
        group.NextPanel();
    }

    public PanelGroup GetPanelGroup(string id)
    {
        foreach(PanelGroup group in m_panelGroups)
        {
            if(group.m_groupID == id)
            {
                return group;
            }
        }
        return null;
    }

    public PanelGroup GetGroupContainingPanel(BasePanel panel)
    {
        foreach(PanelGroup group in m_panelGroups)
        {
            foreach(BasePanel p in group.m_panels)
            {
                if(p == panel)
                {
                    return group;
                }
            }
        }
        return null;
    }
}

[Serializable]
public class PanelGroup
{
    public string m_groupID;
    public int m_activePanelIndex = -1;
    public BasePanel[] m_panels;
    public PanelBackground m_background;

    public bool IsPanelActive()
    {
        return m_activePanelIndex >= 0;
    }

    /// <summary>
    /// From -1 (none active) this shows index 0, and past the end it wraps: with 3 panels and index
    /// 2 active, 3 becomes 0.
    /// </summary>
    public void NextPanel()
    {
        int nextPanel = m_activePanelIndex + 1;
        if (nextPanel >= m_panels.Length)
        {
            nextPanel = 0;
        }
        ShowPanel(m_panels[nextPanel]);
    }

    public void TogglePanel(BasePanel panel)
    {
        if (panel.GetParentGroup() != this)
        {
            return;
        }
        Debugger.Print("Toggling Panel " + panel.gameObject.name);
        if (panel.GetGroupIndex() == m_activePanelIndex)
        {
            HidePanel(panel);
        }
        else
        {
            ShowPanel(panel);
        }
    }

    public void ShowPanel(BasePanel panel)
    {
        Debugger.Print(m_activePanelIndex);

        // Switching panels runs the background's Hide then Show, so its count goes 1, 0, 1 and it
        // starts Dismiss and then at once BringIn. The new BringIn replaces the Dismiss and its
        // canvas-disabling callback in the TransitionManager, so the backdrop stays visible.
        if (m_activePanelIndex >= 0)
        {
            if (m_activePanelIndex != panel.GetGroupIndex())
            {
                HidePanel(m_panels[m_activePanelIndex]);
            }
            else
            {
                return;
            }
        }

        panel.BringIn(true);
        if (m_background != null)
        {
            m_background.Show();
        }
        m_activePanelIndex = panel.GetGroupIndex();
    }

    /// <summary>
    /// Does nothing unless the panel is the active one, so hiding an already hidden panel neither
    /// replays Dismiss nor lowers the background count.
    /// </summary>
    public void HidePanel(BasePanel panel)
    {
        if (m_activePanelIndex == panel.GetGroupIndex())
        {
            panel.Dismiss(true);
            if (m_background != null)
            {
                m_background.Hide();
            }
            m_activePanelIndex = -1;
        }
    }
}
